using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;

namespace VideoOS.GatewayService.InstallerPlugin
{
    /// <summary>
    /// Implement a regular Installer uninstall Task.  MUST extend MSIUninstallerTask and implement the IInstallationAdapter interface.
    /// </summary>
    public class GatewayServiceUninstallTask : MSIUninstallerTask, IInstallationAdapter
    {
        private IServerConfigurator _configurator;
        private IServerConfiguratorFactory _configuratorFactory;
        private ILogger _log;

        /// <summary>
        /// Delegate for the base DoRun() method call.
        /// </summary>
        public delegate void DoRunBase();

        /// <summary>
        /// Delegate for testing, hook to base() method call, DoRun()
        /// </summary>
        public DoRunBase BaseDoRun { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GatewayServiceUninstallTask()
            : base(null)
        {
            // The test constructor leaves BaseDoRun unset, so tests must assign it before DoRun
            // runs.
            BaseDoRun = new DoRunBase(base.DoRun);
            _configuratorFactory = new ServerConfiguratorFactory();
            _log = LogManager.InnerLog;
        }

        /// <summary>
        /// Uninstallation constructor for testing purpose.
        /// </summary>
        /// <param name="serverConfiguratorFactory"></param>
        /// <param name="log"></param>
        public GatewayServiceUninstallTask(IServerConfiguratorFactory serverConfiguratorFactory, ILogger log)
        {
            _configuratorFactory = serverConfiguratorFactory;
            _log = log;
        }

        /// <summary>
        /// Optional method of the IInstallationAdapter interface that can be used to verify prerequisites for the installation.
        /// </summary>
        /// <param name="fileName">Usually a file in the Packages folder of the installation media which must be found and pass tests for task to proceed.</param>
        /// <param name="installParameters"></param>
        /// <returns></returns>
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            // Always reports the prerequisite as not met.
            return false;
        }

        /// <summary>
        /// Method to verify parameters are present before uninstallation can proceed.  
        /// </summary>
        /// <param name="installParameters">Parameters gathered by Installer in the course of defined Wizard progress, or read from the InstallInfo file</param>
        public void Initialize(List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// Method to do any cleanup of operations done in the Initialize method in the event of aborting an uninstallation.
        /// </summary>
        /// <param name="installParameters"></param>
        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// Method to install a package file.  Typically you would prepare parameters the Installer should send to the .msi (for example)
        /// found in the Package folder of the installation media
        /// </summary>
        /// <param name="fileName">Usually a file in the Packages folder of the installation media which must be found and pass tests for task to proceed.</param>
        /// <param name="installParameters">Parameters gathered by Installer in the course of defined Wizard progress, or read from the InstallInfo file</param>
        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// Method to uninstall a package.  Typically you would prepare parameters Installer should send to a .msi 
        /// current found in the Package folder of the installation media
        /// </summary>
        /// <param name="fileName">Usually a file in the Packages folder of the installation media which must be found and pass tests for task to proceed.</param>
        /// <param name="installParameters">Parameters gathered by Installer in the course of defined Wizard progress, or read from the InstallInfo file</param>
        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
            if (installParameters != null)
                _parameters = new List<IPackageParameter>(installParameters);

            // The false argument selects an uninstall configurator; DoRun relies on Uninstall
            // having run first to set it.
            _configurator = _configuratorFactory.CreateServerConfigurator(installParameters, false);
        }

        protected override void DoRun()
        {
            _log.LogDebug(string.Format(CultureInfo.InvariantCulture, "DoRun(): Configuration task uninstallation started"));

            // In the case of a firewall preventing service communication, remove certificates. 
            _configurator.RemoveCertificateRegistration();

            // The package is removed before the configuration steps run, so RunUninstall must not
            // depend on installed package files.
            BaseDoRun();

            try
            {
                // The maximum is set and observers notified before subscribing, so progress
                // reports never outrun an unset maximum.
                MaximumProgress = _configurator.MaxProgress;

                Message = DefaultMessage;
                NotifyObservers();

                // Set event handler for progress
                _configurator.OnProgressChanged += _configurator_OnProgressChanged;

                _configurator.RunUninstall();
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace is kept in the wrapped exception
                // that is rethrown.
                _log.LogError(ex.Message, Array.Empty<object>());                
                throw new InstallationAdapterException(ex.Message, ex);
            }
            finally
            {
                // Unsubscribing in finally keeps the configurator from holding this task after a
                // failure.
                _configurator.OnProgressChanged -= _configurator_OnProgressChanged;
            }
        }

        private void _configurator_OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CurrentProgress = e.Progress;
            NotifyObservers();
        }


        string IInstallationAdapter.DisplayName { get => base.DisplayName; set => base.DisplayName = value; }
    }
}
