/*
 * Applies the server configurator's certificate choice to the log server's WCF configuration. With
 * encryption enabled, the service certificate is looked up by the given thumbprint; otherwise it
 * is looked up by an issuer name equal to the self-signed certificate name. ModifyConfiguration
 * passes that pair to the config helper, which writes it into the service's .config file. It then
 * reports success or a logged error status instead of throwing.
 */
namespace VideoOS.LogServer.Registrars
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    using VideoOS.CertificateRegistration.Common;
    using VideoOS.Common.EnvironmentServices;
    using VideoOS.LogServer.Utilities.Oem;
    using VideoOS.ServerConfigurator.CertificateRegistration;
    using VideoOS.Utilities.OemResource;

    public partial class LogServerCertificateRegistrar : ServerEndpointRegistrarBase
    {
        /// <summary>
        /// Issuer name searched for when encryption is off.
        /// </summary>
        public const string SelfSignedCertificateName = "VideoOSLogServer";

        public const string ManagementServerUrlRegistryKey = "ManagementServerUrl";

        public const string ServiceImagePathRegistryKey = "ImagePath";

        private ILogServerConfigHelper _logServerConfigHelper;

        public LogServerCertificateRegistrar()
            : this(new LogServerConfigHelper(new RegistryService(), new LogServerOemResources(new ResourcesFolderLocator())))
        {
        }

        /// <summary>
        /// The throw in the first argument runs before the second argument reads
        /// LogServerOemResources, so a null helper gives ArgumentNullException rather than
        /// NullReferenceException.
        /// </summary>
        public LogServerCertificateRegistrar(ILogServerConfigHelper logServerConfigHelper)
            : this(logServerConfigHelper ?? throw new ArgumentNullException(nameof(logServerConfigHelper)), logServerConfigHelper.LogServerOemResources)
        {
        }

        /// <summary>
        /// The registrar stops and starts the log server's Windows service, named by the OEM
        /// resources, around the change of its configuration.
        /// </summary>
        private LogServerCertificateRegistrar(ILogServerConfigHelper logServerConfigHelper, ILogServerOemResources logServerOemResources)
            : base(logServerOemResources.LogServerServiceName)
        {
            _logServerConfigHelper = logServerConfigHelper;
        }

        /// <inheritdoc/>
        protected override Status ModifyConfiguration(bool encryptionEnabled, string thumbprint)
        {
            try
            {
                X509FindType findType;
                var findValue = string.Empty;
                if (encryptionEnabled)
                {
                    findType = X509FindType.FindByThumbprint;
                    findValue = thumbprint;
                }
                else
                {
                    findType = X509FindType.FindByIssuerName;
                    findValue = SelfSignedCertificateName;
                }

                _logServerConfigHelper.UpdateCertificateValues(findType, findValue);
                Logger?.LogInfo(FormattableString.Invariant($"[{nameof(LogServerCertificateRegistrar)}] Wrote certificate info to the log server app config: FindValue = {findValue}"));
                return Status.SuccessStatus();
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreadable service registry key or a config lacking the
                // expected credentials element, is logged and turned into an error status with
                // this code, so callers see no exception.
                return LoggedErrorStatus(ex, StatusCode.ErrorUpdatingPublicKeyInRegisteredServices);
            }
        }
    }
}
