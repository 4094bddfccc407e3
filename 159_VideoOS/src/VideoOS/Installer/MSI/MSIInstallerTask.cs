using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using VideoOS.Installer.Common;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI.Log;
using VideoOS.Installer.MSI.Properties;

namespace VideoOS.Installer.MSI
{
    /// <summary>
    /// Extends InstallerTask and adds functionality to handle MSI running tasks.
    /// </summary>
    public class MSIInstallerTask : InstallerTask
    {
        /// <summary>
        /// Normal entries are plain key/value pairs, Count marks the single entry whose key counts
        /// users of this package, and RefCount marks entries that only add a reference to another
        /// package.
        /// </summary>
        protected enum RegistryEntryActionType
        {
            Normal,
            Count,
            RefCount
        };

        /// <summary>
        /// Null is allowed; GenerateCommandLine then emits only the REBOOT switch.
        /// </summary>
        protected List<IPackageParameter> _parameters;

        #region Private fields

        private int _current;
        private int _maximum;
        /// <summary>
        /// Each progress phase reported by Windows Installer is mapped onto 50 ticks, so
        /// CurrentProgress grows by 50 per phase.
        /// </summary>
        private const int TASK_TICKS = 50;
        /// <summary>
        /// Starts at -1 because the first reset in CalculateProgress increments it to 0 before any
        /// ticks are counted.
        /// </summary>
        private int _iteration = -1;
        /// <summary>
        /// True only while Windows Installer has asked for action data messages to advance
        /// progress; each such message then adds one to _current.
        /// </summary>
        private bool _enableActionData;
        private bool _scriptInProgress;
        /// <summary>
        /// Separator written around the start banner in the setup log.
        /// </summary>
        public string _dashes = "--------------------------------";

        /// <summary>
        /// Indexes into the space-split progress message; the message has the form "1: a 2: b 3: c
        /// 4: d", so the values sit at the odd positions 1, 3, 5 and 7.
        /// </summary>
        private const Int32 FIELD1 = 1;
        private const Int32 FIELD2 = 3;
        private const Int32 FIELD3 = 5;
        private const Int32 FIELD4 = 7;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Gets or sets the product code.
        /// </summary>
        /// <value>The product code.</value>
        public string ProductCode { get; set; }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        /// <summary>
        /// We need this property when installing .Net netfx4_Full_x86_x64 package
        /// We need this file to check for problems after we install the template
        /// </summary>
        public bool RebootAfterInstall { get; set; }

        /// <summary>
        /// We need this properties when installing SQL Server Express
        /// This detects problems with files locked when they should be unlocked on demand
        /// </summary>
        public bool PendingFileNameOperations { get; set; }

        /// <summary>
        /// The parameters
        /// </summary>
        public List<IPackageParameter> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        /// <summary>
        /// Localized "Installing ..." text; the uninstall subclass overrides it with the
        /// uninstalling text.
        /// </summary>
        protected virtual string DefaultMessage
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.Sequencer_Installing,
                                     DisplayName);
            }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Gets a number of service handlers added.
        /// </summary>
        /// <value>Count of ServiceHandlers added.</value>
        public int CountServiceHandlers
        {
            get
            {
                return _serviceHandlers.Count;
            }
        }

        #endregion Public methods

        /// This class contains data for registry  actions
        /// Our registry usage membes are of two types
        /// Count - registry entry whose value contains a number
        /// Normal - simple key/value
        protected class RegistryEntryActionHelper
        {
            public RegistryEntryActionType ActionType { get; }

            public string RegistryKeyName { get; }

            public string KeyName { get; }

            public string Value { get; }

            public bool AllowDeleteByValue { get; }

            public RegistryEntryActionHelper(string registryKeyName, string keyName, string value, RegistryEntryActionType actionType)
            {
                KeyName = keyName;
                RegistryKeyName = registryKeyName;
                Value = value;
                ActionType = actionType;
            }

            /// <summary>
            /// Builds a Normal entry; AllowDeleteByValue has no other setter, so it is false for
            /// Count and RefCount entries.
            /// </summary>
            public RegistryEntryActionHelper(string regKeyName, string keyName, string value, bool allowDeleteByValue)
                : this(regKeyName, keyName, value, RegistryEntryActionType.Normal)
            {
                AllowDeleteByValue = allowDeleteByValue;
            }
        }

        /// <summary>
        /// List of registry entrys
        /// </summary>
        protected List<RegistryEntryActionHelper> RegistryActions = new List<RegistryEntryActionHelper>();

        #region Private members

        private readonly List<ServiceActionHandler> _serviceHandlers = new List<ServiceActionHandler>();

        #endregion Private members

        /// <summary>
        /// Initializes a new MSIInstallerTask instance.
        /// </summary>
        public MSIInstallerTask()
        {
            _scriptInProgress = false;
            _current = 0;
            _maximum = 0;
            _iteration = -1;
            _enableActionData = false;
        }

        /// <summary>
        /// Initializes a new MSIInstallerTask instance.
        /// </summary>
        /// <param name="clMsiHandler">Interface defining methods used for heavily COM using MSI auto fixing methods.</param>
        /// <param name="targetDir">Where the installer will be run from - must be on a local drive.</param>
        /// <param name="parameters">If executable need parameters to install or uninstall add them here.</param>
        public MSIInstallerTask(IClMsiHandler clMsiHandler, string targetDir, List<IPackageParameter> parameters)
        {
            if (clMsiHandler == null)
            {
                throw new ArgumentNullException("clMsiHandler");
            }

            ClMsiHandler = clMsiHandler;

            Init(targetDir, parameters);
        }

        /// <summary>
        /// Shared by constructors so subclasses can set the parameters and target folder without
        /// passing a handler.
        /// </summary>
        protected void Init(string targetDir, List<IPackageParameter> parameters)
        {
            Parameters = parameters;
            TargetDir = targetDir;
        }

        public void AddServiceAction(ServiceActionHandler handler)
        {
            _serviceHandlers.Add(handler);
        }

        /// <summary>
        /// Generates the command line used when running the MSI.
        /// </summary>
        /// <param name="isUsedForLog">True if the result will be used for logging. False if used for installation.</param>
        /// <returns>The MSI switches used when installing.</returns>
        protected string GenerateCommandLine(bool isUsedForLog)
        {
            // Starts as null; concatenating null with a string yields the string, so the first
            // parameter begins the line.
            string commandLine = null;

            if (Parameters != null)
            {
                foreach (IPackageParameter parameter in Parameters)
                {
                    // Mask the password switch in the log.
                    if ((parameter.Target.ToUpperInvariant().Contains("PASSWORD")
                         || parameter.Target.ToUpperInvariant().Contains("SECRET")) && isUsedForLog)
                    {
                        commandLine = commandLine + parameter.Target + "=\"***\" ";
                    }
                    else
                    {
                        // Quotes inside a property value are doubled so the value cannot end the quoted string.
                        commandLine = commandLine + parameter.Target + '=' + '\"' + (parameter.Value ?? string.Empty).Replace("\"", "\"\"") + '\"' + ' ';
                    }
                }
            }

            // REBOOT=Suppress stops Windows Installer from restarting the machine on its own; a
            // needed restart comes back as exit code 3010, which DoRun turns into NeedsReboot.
            commandLine += " REBOOT=Suppress";

            return commandLine;
        }

        /// <summary>
        /// Handler for progress messages from MSI.
        /// </summary>
        /// <param name="message">Message from MSI.</param>
        protected void GetMsiProgress(string message)
        {
            Action = string.Format("MSI details: {0}", message);
            string[] pieces = message.Split(new[] { ' ' });

            if (pieces.Length > 2)
            {
                switch (int.Parse(pieces[FIELD1]))
                {
                    case 0:
                        // Nine pieces is the full four-field message; any shorter reset is
                        // ignored.
                        if (pieces.Length == 9 && int.Parse(pieces[FIELD3]) == 0)
                        {
                            MaximumProgress = 100;
                            _maximum = int.Parse(pieces[FIELD2]);
                            _current = 0;

                            if (_scriptInProgress)
                            {
                                _current = _maximum;
                                _current = 0;
                            }
                            else
                            {
                                _current = 0;
                            }

                            _scriptInProgress = int.Parse(pieces[FIELD4]) == 1;
                        }

                        break;

                    case 1:
                        // A non-zero field 3 means each following action data message moves
                        // progress by the step in field 2, besides the step added here.
                        if (int.Parse(pieces[FIELD3]) != 0)
                        {
                            _current += int.Parse(pieces[FIELD2]);
                            _enableActionData = true;
                        }
                        else
                        {
                            _enableActionData = false;
                        }

                        break;

                    case 2:
                        if (pieces.Length == 9 && int.Parse(pieces[FIELD3]) == 0 &&
                            MaximumProgress != 0)
                        {
                            _current += int.Parse(pieces[FIELD2]);
                        }

                        break;

                    default:
                        break;
                }
            }

            CalculateProgress();
        }

        /// <summary>
        /// Maps _current/_maximum onto the current 50-tick phase. For example, with _iteration 1,
        /// _current 300 and _maximum 600 the result is 50% of 50 = 25 ticks, so CurrentProgress is
        /// 50 + 25 = 75.
        /// </summary>
        private void CalculateProgress()
        {
            // A reset sets _current back to 0, so each new phase starts one block of 50 further
            // on; any later message that leaves _current at 0 also advances the block.
            if (_maximum != 0 && _current == 0)
            {
                // Reset to zero
                _iteration++;
            }

            if (_maximum != 0)
            {
                double percent = ((double)_current / (double)_maximum) * 100;
                // Above 98% the bar is shown as full, because the final counts often stop just
                // short of _maximum.
                if (percent > 98) // 99 can stay forever
                {
                    percent = 100;
                }

                int step = (int)(((double)TASK_TICKS * percent) / 100);
                if (step >= 0)
                {
                    CurrentProgress = (_iteration * TASK_TICKS) + step;
                }

                // Shows at least one tick once any work has been counted, so the bar does not look
                // stalled at zero.
                if (_current > 0 && CurrentProgress == 0)
                {
                    CurrentProgress = 1;
                }
            }

            NotifyObservers();
        }

        /// <summary>
        /// Handler for into MSI actions.
        /// </summary>
        /// <param name="action">Message</param>
        protected void GetMsiActionStart(string action)
        {
            // A new action stops per-message counting until a type 1 progress message turns it
            // back on.
            _enableActionData = false;

            Action = string.Format("MSI details: {0}", action);
            LogManager.Write(Action);
        }

        /// <summary>
        /// Handler for into MSI actions - what will be done.
        /// </summary>
        /// <param name="action">Message</param>
        protected void GetMsiActionData(string action)
        {
            // No reset has been received yet, so there is no range to count against.
            if (MaximumProgress == 0)
            {
                return;
            }

            if (_enableActionData)
            {
                _current++;
            }
        }

        /// <summary>
        /// Installs the package and sorts the exit code three ways: 0 without a pending restart is
        /// success, restart codes or 0 with a pending restart throw MSIRunException, any other code
        /// records LastError and Error. The registry entries are written only on clean success.
        /// </summary>
        protected override void DoRun()
        {
            // Create MSI log
            ClMsiHandler.EnableLog(System.IO.Path.Combine(LogManager.GetMsiLogPath(), ReplaceInvalidCharacters(DisplayName) + "I"), true);
            ClMsiHandler.SetUI(GetMsiProgress, GetMsiActionStart, GetMsiActionData);

            LogManager.Write(_dashes);
            LogManager.Write(_dashes + "   " + LogStrings.InstallationOfThePackageStarted + "    " + _dashes);

            Message = string.Format(Resources.Sequencer_Installing, DisplayName);

            LogManager.Write(string.Format(LogStrings.Installing, DisplayName, ProductCode));

            // Path to MSI
            string path = System.IO.Path.Combine(TargetDir, FileName);

            // Get command line for installation.
            string commandLine = GenerateCommandLine(false);
            string commandLineForLog = GenerateCommandLine(true);

            // We're using a command line containing the password, so ensure that it's right for the log.
            LogManager.Write(string.Format("MSI: {0}", ProductCode));
            LogManager.Write(string.Format("MSI: {0}", path));
            LogManager.Write(string.Format("MSI: {0}", commandLineForLog));

            // Sends the initial progress before Install runs, since progress callbacks arrive only
            // while it runs.
            CalculateProgress();

            // Execute the MSI
            uint ret = ClMsiHandler.Install(path, commandLine);

            if (ret == 0 && !PendingFilenameExists() && !RebootAfterInstall)
            {
                LogManager.Write(string.Format(LogStrings.DoneInstalling, DisplayName, ProductCode));
                ChangeRegistryEntry(false);

                NotifyObservers();
                _result = TaskResult.Success;
            }
            else if (ret == 3010 || ret == 1641 || (ret == 0 && (PendingFilenameExists() || RebootAfterInstall)))
            {
                NeedsReboot = true;
                LogManager.Write(string.Format(LogStrings.RestartRequired, DisplayName, ret), TraceEventType.Critical);
                // Resets the phase count so a later run starts its progress from the first block
                // again.
                _iteration = -1;
                throw new MSIRunException(string.Format(LogStrings.RestartRequired, DisplayName, ret));
            }
            else
            {
                LogManager.Write(string.Format(LogStrings.Seqencer_Error, ret), TraceEventType.Critical);

                // 1603 is the generic fatal error code, so the handler's own message is preferred
                // when it has one.
                LastError = (ret == 1603 && ClMsiHandler.CustomErrorMessage != null)
                    ? new InvalidOperationException(string.Format("{0}: {1}", DisplayName, ClMsiHandler.CustomErrorMessage))
                    : new InvalidOperationException(MSIErrorHelper.GetDescriptionFromErrCode(ret));

                LogManager.Write(LastError);

                _result = TaskResult.Error;
            }
        }

        #region Protected methods

        /// <summary>
        /// Reports true only when PendingFileNameOperations is set and the registry's
        /// PendingFileRenameOperations value exists with a non-empty first element. The value is
        /// cast to string[], so an entry of any other type throws InvalidCastException.
        /// </summary>
        protected bool PendingFilenameExists()
        {
            if (PendingFileNameOperations)
            {
                object pendingFileRenameOperations = CommonSettings.EntryExists(@"SYSTEM\CurrentControlSet\Control\Session Manager",
                    "PendingFileRenameOperations");

                if (pendingFileRenameOperations != null)  // if exists PendingFileRenameOperations in registry
                {
                    var operations = (string[])pendingFileRenameOperations;

                    if (operations.Length > 0)
                    {
                        if (!string.IsNullOrEmpty(operations[0]))
                        {
                            LogManager.Write("Reboot: PendingFileRenameOperations entry was found in the registry. Reboot required.");
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces characters that are invalid or awkward in file names with "_", so the display
        /// name can be used as the log file name; "-" is also replaced.
        /// </summary>
        protected string ReplaceInvalidCharacters(string displayName)
        {
            var regEx = new Regex("[\\~#%&*{}/:<>?|\"-]");
            return regEx.Replace(displayName, "_");
        }

        /// <summary>
        /// Runs the handlers marked as after-actions once the task body has finished.
        /// </summary>
        protected override void PostRun()
        {
            PerformServiceActoins(true);
        }

        /// <summary>
        /// Writes every registry action on install and deletes it on removal; entries with an empty
        /// key or name are skipped. A failure on one entry is logged and does not stop the others
        /// or fail the task.
        /// </summary>
        protected void ChangeRegistryEntry(bool remove)
        {
            foreach (RegistryEntryActionHelper reg in RegistryActions)
            {
                if (!string.IsNullOrEmpty(reg.RegistryKeyName) && !string.IsNullOrEmpty(reg.KeyName))
                {
                    try
                    {
                        if (remove)
                        {
                            CommonSettings.DeleteFromRegistry(reg.RegistryKeyName, reg.KeyName);
                            LogManager.Write(string.Format("{0}: Entry deleted from the registry Key= '{1}'", DisplayName, reg.KeyName));

                            // After the delete by name, entries flagged AllowDeleteByValue are
                            // also removed by matching their value.
                            if (reg.AllowDeleteByValue)
                            {
                                CommonSettings.DeleteFromRegistryByValue(reg.RegistryKeyName, reg.KeyName, reg.Value);
                                LogManager.Write(string.Format("{0}: Attempt to delete registry entry by value was called. Key= '{1}', Value= '{2}'", DisplayName, reg.KeyName, reg.Value));
                            }
                        }
                        else
                        {
                            CommonSettings.SetValueInRegistry(reg.RegistryKeyName, reg.KeyName, reg.Value);
                            LogManager.Write(string.Format("{0}: Entry '{1}'created in the registry with value '{2}'", DisplayName, reg.KeyName, reg.Value));
                        }
                    }
                    catch (Exception exp)
                    {
                        LogManager.Write("Retrieving count from the registry failed. " + exp.TypeAndMessage());
                    }
                }
            }
        }

        /// <summary>
        /// Runs only the handlers whose IsAfterAction matches the phase. Only ArgumentNullException
        /// is caught and logged; other exceptions propagate and end the run.
        /// </summary>
        private void PerformServiceActoins(bool isAfterAction)
        {
            foreach (ServiceActionHandler serviceActionHandler in _serviceHandlers)
            {
                if (isAfterAction == serviceActionHandler.IsAfterAction)
                {
                    try
                    {
                        serviceActionHandler.Perform();
                    }
                    catch (ArgumentNullException exp)
                    {
                        LogManager.Write("ArgumentNullException: " + exp.ParamName);
                        LogManager.Write(exp);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the handlers marked as before-actions ahead of the task body.
        /// </summary>
        protected override void PreRun()
        {
            PerformServiceActoins(false);
        }

        /// <summary>
        /// Add registry count action
        /// </summary>
        /// <param name="regKeyName">Registry key name</param>
        /// <param name="keyName">Registry counter entry name</param>
        /// <param name="onlyRegistryActions">If all of package only affected by registry actions</param>
        public void AddRegistryCount(string regKeyName, string keyName, bool onlyRegistryActions)
        {
            var pkgType = string.Format("{0}\\{1}", regKeyName, keyName);
            var regType = onlyRegistryActions
                          ? RegistryEntryActionType.RefCount
                          : RegistryEntryActionType.Count;

            if (regType == RegistryEntryActionType.Count
                 && RegistryActions.Exists(r => r.ActionType == RegistryEntryActionType.Count))
            {
                var msg = string.Format(CultureInfo.InvariantCulture,
                               "Failed while adding registryEnty action: {0}. Only one RegistryCount referencing the package can be defined. Multiple references to other packages is allowed - set the OnlyRegistryActions flag on the RegistryCount to indicate this.",
                               pkgType);

                LogManager.Write(msg, TraceEventType.Error);

                throw new InvalidOperationException(msg);
            }

            RegistryActions.Add(new RegistryEntryActionHelper(regKeyName, keyName, "1", regType));

            LogManager.Write(string.Format(CultureInfo.InvariantCulture,
                                           "{0}: {1} registry entry was added '{2}'", DisplayName, regType, pkgType));
        }

        /// <summary>
        /// Adds a Normal entry, which is created on install and deleted on uninstall.
        /// </summary>
        public void AddRegistryAction(string regKeyName, string keyName, string value, bool allowDeleteByValue)
        {
            RegistryActions.Add(new RegistryEntryActionHelper(regKeyName, keyName, value, allowDeleteByValue));
            LogManager.Write(string.Format("{0}: Registry action was added Key= '{1}', Value='{2}'", DisplayName, keyName, value));
        }

        #endregion Protected methods
    }
}
