/*
 * Installer task that runs the mobile server MSI and then registers its certificates through the
 * shared server configurator model. Install must be called first, because it copies the package
 * parameters into the target-to-value dictionary from which DoRun reads INSTALLDIR. DoRun then
 * sets the install location on the server and client endpoints, applies certificates for the
 * server endpoint, and configures the client endpoint. It throws
 * MobileServerCertificateRegistrationException on any result other than success. The other adapter
 * methods do nothing, and CheckPrequisite returns false.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using VideoOS.Installer.Interfaces;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.Installer.ServerConfigurator;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Core.Task;

namespace VideoOS.Mobile.InstallerWizard
{
    public class MobileServerTaskInstall : MSIInstallerTask, IInstallationAdapter
    {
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
            if (installParameters != null)
            {
                // A null argument keeps whatever _parameters already holds instead of clearing it.
                _parameters = new List<IPackageParameter>(installParameters);
            }

            // ToDictionary throws on a duplicate Target value, and a null _parameters leaves the
            // dictionary null, which DoRun rejects.
            _installParameters = _parameters?.ToDictionary(x => x.Target, x => x.Value);
        }

        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
        }

        /// <summary>
        /// This explicit implementation routes the interface's DisplayName to the task's own
        /// property.
        /// </summary>
        string IInstallationAdapter.DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        private Dictionary<string, string> _installParameters;

        protected override void DoRun()
        {
            LogManager.Write("MobileServerTaskInstall::DoRun(): Configuration task installation started");
            // In plugin-only mode the MSI run is skipped and counts as done, so the certificate
            // steps below still run.
            if (!RunOnlyPlugin)
            {
                base.DoRun();
            }
            else
            {
                _result = TaskResult.Success;
            }

            // The certificate steps run after a successful MSI run (the MSI task sets Success);
            // any other result rethrows the MSI task's last error.
            if (Result == TaskResult.Success)
            {
                Message = DefaultMessage;
                NotifyObservers();
                try
                {
                    if (_installParameters == null)
                    {
                        throw new InvalidOperationException("Improper use of class, install parameters have not been set.");
                    }

                    // Both endpoints get the same INSTALLDIR value, and a missing key throws
                    // KeyNotFoundException, which is logged and rethrown below.
                    ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.MobileServerEndpointId, _installParameters["INSTALLDIR"]);
                    ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(ServerConfiguratorData.MobileServerClientEndpointId, _installParameters["INSTALLDIR"]);

                    // Certificates are applied only to the server endpoint here; the client
                    // endpoint is handled by the separate configure step that follows.
                    ApplyStatus applyStatus = ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ApplyCertificatesForEndpointsToBeInstalled(new[] { ServerConfiguratorData.MobileServerEndpointId });

                    if (applyStatus.ResultType() != RegistrationResultType.Success)
                    {
                        throw new MobileServerCertificateRegistrationException(FormattableString.Invariant($"Failed while applying certificates, error status code: {applyStatus}"));
                    }

                    RegistrationResult registrationResult =
                        ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ConfigureClientEndpointsToBeInstalled(
                            new[] { ServerConfiguratorData.MobileServerClientEndpointId }, false);

                    if (registrationResult.ResultType != RegistrationResultType.Success)
                    {
                        throw new MobileServerCertificateRegistrationException(FormattableString.Invariant($"Failed while registering client, error status code: {registrationResult}"));
                    }

                }
                catch (Exception exception)
                {
                    // The full exception text is logged and the exception is rethrown unchanged,
                    // so the task still fails.
                    LogManager.Write("An error has occured while running the MobileServerTaskInstall (InstallerWizard) plugin during installation", exception.ToString(), System.Diagnostics.TraceEventType.Error);
                    throw;
                }
            }
            else
            {
                throw LastError;
            }
        }
    }
}
