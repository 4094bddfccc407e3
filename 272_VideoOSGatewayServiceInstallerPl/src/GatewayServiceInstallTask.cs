using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Installer.Common;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Logging;

namespace VideoOS.GatewayService.InstallerPlugin
{
    /// <summary>
    /// Implementation of a regular Installer task.  MUST implement the IInstallationAdapter interface and extend MSIInstallerTask to work properly
    /// The task is to fill out the necessary parameters to launch the main installer.
    /// </summary>
    public class GatewayServiceInstallTask : MSIInstallerTask, IInstallationAdapter
    {

        /// <summary>
        /// Set only by Install; DoRun relies on Install having run first, otherwise the
        /// configurator calls throw on null.
        /// </summary>
        private IServerConfigurator _configurator;
        private ILogger _log;
        private IServerConfiguratorFactory _configuratorFactory;

        /// <summary>
        /// Both flags let the framework schedule this task in finalize and hardware-manufacturer
        /// runs; DoRun then decides per mode what to skip.
        /// </summary>
        public override bool RunInFinalizeMode
        {
            get
            {
                return true;
            }
        }
        public override bool RunInHardwareManufacturerMode
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public GatewayServiceInstallTask()
        {
            _log = LogManager.InnerLog;
            _configuratorFactory = new ServerConfiguratorFactory();
        }

        /// <summary>
        /// Installation constructor for testing purpose
        /// </summary>
        /// <param name="log"></param>
        public GatewayServiceInstallTask(ILogger log, IServerConfiguratorFactory configuratorFactory)
        {
            _log = log;
            _configuratorFactory = configuratorFactory;
        }

        /// <summary>
        /// Optional method of the IInstallationAdapter interface that can be used to verify prerequsites for the installation.
        /// </summary>
        /// <param name="fileName">Usually a file in the Packages folder of the installation media which must be found and pass tests for task to proceed.</param>
        /// <param name="installParameters"></param>
        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            // Always reports the prerequisite as not met.
            return false;
        }

        /// <summary>
        /// Method to do any cleanup of operations done in the Initialize method in the event of aborting an installation.
        /// </summary>
        /// <param name="installParameters"></param>
        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// Method to verify parameters are present before installation can proceed.  
        /// </summary>
        /// <param name="installParameters">Parameters gathered by Installer in the course of defined Wizard progress, or read from the InstallInfo file</param>
        public void Initialize(List<IPackageParameter> installParameters)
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
            if (installParameters != null)
                _parameters = new List<IPackageParameter>(installParameters);

            // The true argument asks for an install configurator; the uninstall task passes false
            // for the same factory.
            _configurator = _configuratorFactory.CreateServerConfigurator(installParameters, true);
        }

        /// <summary>
        /// Method to uninstall a package.  Typically you would prepare parameters Installer should send to a .msi (for example) 
        /// current found in the Package folder of the installation media
        /// </summary>
        /// <param name="fileName">Usually a file in the Packages folder of the installation media which must be found and pass tests for task to proceed.</param>
        /// <param name="installParameters">Parameters gathered by Installer in the course of defined Wizard progress, or read from the InstallInfo file</param>
        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {

        }

        protected override void DoRun()
        {
            _log.LogDebug(string.Format(CultureInfo.InvariantCulture, "DoRun(): Configuration task installation started"));

            // In finalize mode, or when only the plug-in runs, the package step is skipped and
            // success is assumed so that the configuration steps still run.
            bool finalizeMode = GlobalData.GetValueAsBoolean("FINALIZE-MODE");

            bool isHardwareManufacturer = GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE");
            if (!RunOnlyPlugin && !finalizeMode)
            {
                base.DoRun();
            }
            else
            {
                _result = TaskResult.Success;
            }

            // Hardware-manufacturer mode installs the package but skips configuration, so no
            // registration with a Management Server happens there.
            if (Result == TaskResult.Success && !isHardwareManufacturer)
            {
                try
                {
                    // The maximum is set and observers notified before subscribing, so the first
                    // progress report is never above an unset maximum.
                    MaximumProgress = _configurator.MaxProgress;

                    Message = DefaultMessage;
                    NotifyObservers();

                    // Subscription is removed in finally, so a reused configurator never keeps a
                    // handler on a finished task.
                    _configurator.OnProgressChanged += _configurator_OnProgressChanged;
                    _configurator.RunInstall();

                    NeedsReboot = _configurator.RebootRequiered;
                }
                catch (Exception ex)
                {
                    _log.LogError(string.Format(CultureInfo.InvariantCulture, "An error has occurred while running ApiGatewayInstallTask plugin"), ex.StackTrace, TraceEventType.Error);
                    // Any configurator failure is rethrown as InstallationAdapterException, the
                    // type the installer framework expects from adapters.
                    throw new InstallationAdapterException(ex.Message, ex);
                }
                finally
                {
                    _configurator.OnProgressChanged -= _configurator_OnProgressChanged;
                }
            }
            // Covers a failed package step: the configuration block was skipped and the stored
            // error is raised.
            if (Result != TaskResult.Success)
            {
                throw LastError;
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
