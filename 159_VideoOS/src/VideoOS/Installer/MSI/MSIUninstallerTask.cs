/*
 * Uninstalls an MSI product by its product code, unless a count registry entry shows that other
 * installations still reference the package. PreRun sets _doUninstall from the installation flag
 * and the registry count, and DoRun and PostRun follow that decision. When the removal is skipped,
 * DoRun only deletes this task's registry entries and reports success. Otherwise the exit code is
 * sorted into not-installed success, clean success, restart-required (which throws) and failure,
 * using the progress callbacks shared with the installer base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI.Log;
using VideoOS.Installer.MSI.Properties;

namespace VideoOS.Installer.MSI
{
    /// <summary>
    /// The MSIUninstallerTask uninstalls a package.
    /// </summary>
    public class MSIUninstallerTask : MSIInstallerTask
    {
        #region Private fields

        /// <summary>
        /// Starts true and is reassigned in PreRun; DoRun and PostRun read it, so PreRun must run
        /// first for the skip to take effect.
        /// </summary>
        private bool _doUninstall = true;
        private bool _failed;
        /// <summary>
        /// The base class's parameterless constructor leaves the inherited handler unset, so every
        /// MSI call in this class goes through this field.
        /// </summary>
        private IClMsiHandler _clMsiHandler;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Gets the number of registry entries referencing the package.
        /// </summary>
        public int RegistryCount
        {
            get
            {
                int val = 0;

                // The count is the number of values under the Count action's registry key, not a
                // stored number; e.g. a key holding 3 values gives 3.
                RegistryEntryActionHelper helper = FindCountRegistryAction();
                if (helper != null && !string.IsNullOrEmpty(helper.RegistryKeyName))
                {
                    val = CommonSettings.GetNumberOfValuesFromRegistry(helper.RegistryKeyName);
                    LogManager.Write(string.Format("There are {0} entries", val));
                }

                // With no Count action, or an empty key name, this stays 0, and PreRun then reads
                // it as "no other users".
                return val;
            }
        }

        protected override string DefaultMessage
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.Sequencer_Uninstalling, DisplayName);
            }
        }

        public bool UninstallFailed
        {
            get { return _failed; }
        }

        #endregion Public properties

        /// <summary>
        /// Initializes a new instance of the MSIUninstallerTask class.
        /// </summary>
        public MSIUninstallerTask() : this(new System.Collections.Generic.List<IPackageParameter>())
        {}

        /// <summary>
        /// Without an injected handler, a concrete ClMsiHandler is created here.
        /// </summary>
        public MSIUninstallerTask(List<IPackageParameter> parameters)
            : this(new ClMsiHandler(), parameters)
        {}

        /// <summary>
        /// Initializes a new MSIUninstallerTask instance.
        /// </summary>
        /// <param name="clMsiHandler">Interface defining methods used for heavily COM using MSI auto fixing methods.</param>
        /// <param name="parameters">If used with switches add them here.</param>
        public MSIUninstallerTask(IClMsiHandler clMsiHandler, List<IPackageParameter> parameters)
        {
            if (clMsiHandler == null)
                throw new ArgumentNullException("clMsiHandler");

            Parameters = parameters;
            _clMsiHandler = clMsiHandler;
        }

        protected override void DoRun()
        {
            _clMsiHandler.EnableLog(System.IO.Path.Combine(LogManager.GetMsiLogPath(), ReplaceInvalidCharacters(DisplayName) + "U"), true);

            LogManager.Write(_dashes);
            LogManager.Write(_dashes + "   " + LogStrings.InstallationOfThePackageStarted + "    " + _dashes);

            // A skipped run still deletes this package's entry, so the number of values under the
            // shared key drops by one for the remaining users.
            if (!_doUninstall)
            {
                LogManager.Write(string.Format("Uninstallation of {0} was skipped because it is used by other installations", DisplayName));
                ChangeRegistryEntry(true);
                _result = TaskResult.Success;
                return;
            }

            // The UI callbacks are registered only after the skip check, so a skipped run reports
            // no MSI progress.
            _clMsiHandler.SetUI(GetMsiProgress, GetMsiActionStart, GetMsiActionData);

            Message = string.Format(Resources.Sequencer_Uninstalling, DisplayName);

            LogManager.Write(string.Format(LogStrings.Sequencer_Uninstalling, DisplayName, ProductCode));
            NotifyObservers();

            string commandLine = GenerateCommandLine(false);
            string commandLineForLog = GenerateCommandLine(true);
            LogManager.Write("MSI: " + commandLineForLog);

            uint ret = _clMsiHandler.Remove(ProductCode, commandLine);

            if (ret == 1605 || ret == 87)
            {
                // The product is not installed; there is nothing to remove.
                _result = TaskResult.Success;
                LogManager.Write("Attept for uninstallation finished with error code 1605. Ignore. ");
            }
            else if (ret == 0 && !PendingFilenameExists())
            {
                LogManager.Write(string.Format(LogStrings.DoneUninstalling, DisplayName, ProductCode));
                NotifyObservers();

                ChangeRegistryEntry(true);
                _result = TaskResult.Success;
            }
            else if (ret == 3010 || ret == 1641 || (ret == 0 && PendingFilenameExists()))
            {
                // Unlike a clean removal, this path does not delete the registry entries before
                // throwing.
                NeedsReboot = true;
                LogManager.Write(string.Format(LogStrings.RestartRequired, DisplayName, ret), TraceEventType.Critical);

                _result = TaskResult.Success;    // To show in the GUI it's displayed with the "warning", while it's OK.
                throw new MSIRunException(string.Format(LogStrings.RestartRequired, DisplayName, ret));
            }
            else
            {
                // _failed is exposed through UninstallFailed; the raw exit code is logged before
                // its description.
                _failed = true;
                _result = TaskResult.Error;

                LogManager.Write(ret.ToString());
                LastError = new InvalidOperationException(MSIErrorHelper.GetDescriptionFromErrCode(ret));

                LogManager.Write(string.Format(LogStrings.UninstallingFailed, DisplayName));
            }
        }

        protected override void PostRun()
        {
            // Post-run service actions run only when the uninstall actually happened, matching
            // PreRun.
            if (_doUninstall)
            {
                base.PostRun();
            }
        }

        protected override void PreRun()
        {
            // During an installation, or with no Count action, the package is always removed.
            // Otherwise it is removed only when at most one value is left, which is this package's
            // own reference; e.g. 2 values give false and the removal is skipped.
            if (CommonSettings.IsInstallation || FindCountRegistryAction() == null)
                _doUninstall = true;
            else
            {
                _doUninstall = RegistryCount <= 1;
                // RegistryCount is read again for the log, which queries the registry a second
                // time and writes a second entry-count line.
                LogManager.Write(string.Format("{0}: DoUninstall was set to {1}. Registry count: '{2}'", DisplayName, _doUninstall, RegistryCount));
            }
            if (_doUninstall)
                base.PreRun();
        }

        private RegistryEntryActionHelper FindCountRegistryAction()
        {
            // SingleOrDefault throws if more than one Count action exists; AddRegistryCount
            // rejects a second Count action, which keeps this to at most one.
            return RegistryActions.SingleOrDefault(i => i.ActionType == RegistryEntryActionType.Count);
        }
    }
}
