/*
 * Installer task that runs the DataCollector MSI and then its configuration. Install copies the
 * package parameters into a dictionary and creates the configurator. PreRun then snapshots the
 * existing appsettings.json before base.DoRun can replace it. DoRun runs the MSI unless
 * plugin-only or finalize mode applies, then calls the configurator with the hardware-manufacturer
 * flag and the snapshot. Install must be called before PreRun, because PreRun reads INSTALLDIR
 * from the dictionary it builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using Newtonsoft.Json;
using VideoOS.Installer.Common;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Utilities.Security;

namespace VideoOS.DataCollector.Plugin
{
    public class DataCollectorTaskInstall : MSIInstallerTask, IInstallationAdapter
    {
        private Dictionary<string, string> _installParameters;
        private JObject _oldAppsettingsPathToFile;
        private DataCollectorConfigurator _configurator;

        /// <summary>
        /// Opts the task into finalize mode, in which DoRun skips the MSI and runs only the
        /// configuration.
        /// </summary>
        public override bool RunInFinalizeMode
        {
            get { return true; }
        }

        /// <summary>
        /// Opts the task into hardware-manufacturer mode, in which the configurator returns without
        /// doing anything.
        /// </summary>
        public override bool RunInHardwareManufacturerMode
        {
            get { return true; }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Implementing existing interface")]
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            // Always reports false, whatever the file or parameters.
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Implementing existing interface")]
        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Implementing existing interface")]
        public void Initialize(List<IPackageParameter> installParameters)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Implementing existing interface")]
        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
            // A null argument keeps any earlier _parameters instead of clearing them.
            if (installParameters != null)
            {
                _parameters = new List<IPackageParameter>(installParameters);
            }

            // Target becomes the key. A duplicate Target throws ArgumentException, and a null
            // _parameters leaves the dictionary null.
            _installParameters = _parameters?.ToDictionary(item => item.Target, item => item.Value);

            _configurator = new DataCollectorConfigurator(_installParameters);
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "Implementing existing interface")]
        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
        }

        protected override void PreRun()
        {
            LogManager.Write($"DataCollectorTaskInstall::PreRun(): Configuration pre-run task  installation started");
            base.PreRun();

            // Read the oldJson
            var oldFileAppsettings = DataCollectorUpdater.GetAppsettingsPathToFile(_installParameters["INSTALLDIR"]);

            // The snapshot is taken only when the file exists. Read or parse errors are logged,
            // which leaves the snapshot null and skips the later merge.
            if (oldFileAppsettings != null)
            {
                try
                {
                    var newFileJsonContent = File.ReadAllText(oldFileAppsettings);
                    _oldAppsettingsPathToFile = JObject.Parse(newFileJsonContent);
                }
                catch (Exception e)
                {
                    LogManager.Write($"Exception occurred.{Environment.NewLine}Exception: {e}");
                }
            }
        }

        protected override void DoRun()
        {
            LogManager.Write($"DataCollectorTaskInstall::DoRun(): Configuration task installation started");
            var isFinalize = GlobalData.GetValueAsBoolean("FINALIZE-MODE");
            var isHWMM = GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE");

            // The MSI runs only in a normal install. In plugin-only or finalize mode, success is
            // forced so that configuration still runs.
            if (!RunOnlyPlugin && !isFinalize)
            {
                base.DoRun();
            }
            else
            {
                _result = TaskResult.Success;
            }

            if (Result == TaskResult.Success)
            {
                try
                {
                    Message = DefaultMessage;
                    NotifyObservers();
                    // The snapshot taken in PreRun is handed over here, so the merge sees the
                    // pre-upgrade values.
                    _configurator.RunInstall(isHWMM, _oldAppsettingsPathToFile);
                    LogManager.Write($"DataCollectorTaskInstall::DoRun(): Configuration task installation finished");
                }
                catch (Exception ex)
                {
                    // Every configuration failure surfaces as an InstallationAdapterException that
                    // keeps the cause as its inner exception.
                    throw new InstallationAdapterException("An error has occurred while running the DataCollector plugin during installation", ex);
                }
            }
            else
            {
                // The MSI step did not succeed, so its recorded error is rethrown and
                // configuration is skipped.
                throw LastError;
            }
        }

        #region Explicit interface implementations
        string IInstallationAdapter.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }
        #endregion
    }
}
