/*
 * Uninstalls the log server. DoRun first removes the two server endpoints and the client endpoint
 * from the certificate configuration, then runs the MSI uninstall through the base class. Cleanup
 * errors are logged and not rethrown, so a failed removal does not stop the MSI uninstall from
 * running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.ServerConfigurator;

namespace VideoOS.Installer.LogServerPlugins
{
    public class LogServerUninstallTask : MSIUninstallerTask, IInstallationAdapter
    {
        public LogServerUninstallTask()
            : base(null)
        {
        }

        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            return false;
        }

        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        public void Initialize(List<IPackageParameter> installParameters)
        {
        }

        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
        }

        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {

        }

        protected override void DoRun()
        {
            try
            {
                // Both server removals share one try block, so if the first throws, the legacy
                // endpoint is not removed on this run.
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveServerEndpointInstalled(ServerConfiguratorData.LogServerId);
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveServerEndpointInstalled(ServerConfiguratorData.LegacyLogServerId);
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format(CultureInfo.InvariantCulture,
                    "RemoveServerEndpointInstalled(). Error occurred. {0}{1}",
                    Environment.NewLine, ex));
            }
            try
            {
                // Kept in its own try block so that a failure removing the server endpoints above
                // does not skip removing the client endpoint.
                ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.RemoveClientEndpointInstalled(ServerConfiguratorData.LogServerClientId);
            }
            catch (Exception ex)
            {
                LogManager.Write(string.Format(CultureInfo.InvariantCulture,
                    "RemoveClientEndpointInstalled(). Error occurred. {0}{1}",
                    Environment.NewLine, ex));
            }
            
            base.DoRun();
        }

        /// <summary>
        /// Forwards DisplayName to the base task, as the install task does.
        /// </summary>
        string IInstallationAdapter.DisplayName
        {
            get { return (base.DisplayName); }
            set { base.DisplayName = value; }
        }

    }

}
