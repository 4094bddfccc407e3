/*
 * Uninstaller task for the DataCollector. Uninstall builds the parameter dictionary and the
 * configurator, and DoRun later removes the certificate registrations before the base MSI
 * uninstall runs. Uninstall must be called before DoRun, or _configurator is null when it is
 * needed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Win32;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.MSI;

namespace VideoOS.DataCollector.Plugin
{
    public class DataCollectorTaskUninstall : MSIUninstallerTask, IInstallationAdapter
    {
        private DataCollectorConfigurator _configurator;
        private Dictionary<string, string> _installParameters;

        #region IInstallationAdapter implementation
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            return false;
        }

        public void Initialize(List<IPackageParameter> installParameters) { }

        public void Finalize(List<IPackageParameter> installParameters) { }

        public void Install(string fileName, List<IPackageParameter> installParameters) { }

        /// <summary>
        /// A null list keeps the earlier _parameters. A duplicate Target throws during
        /// ToDictionary.
        /// </summary>
        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
            if (installParameters != null) _parameters = new List<IPackageParameter>(installParameters);
            _installParameters = _parameters?.ToDictionary(item => item.Target, item => item.Value);

            _configurator = new DataCollectorConfigurator(_installParameters);
        }
        #endregion

        protected override void DoRun()
        {
            LogManager.Write($"DataCollectorTaskUninstall DoRun(): data collector task uninstallation started");

            // Certificate registrations are removed only when RegistryCount is at most 1.
            // Otherwise only the base uninstall runs, leaving the endpoints registered.
            if (RegistryCount <= 1)
            {
                _configurator.RunUninstall();
            }
            base.DoRun();
        }
        #region Explicit interface implementations
        string IInstallationAdapter.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }
        #endregion
    }
}
