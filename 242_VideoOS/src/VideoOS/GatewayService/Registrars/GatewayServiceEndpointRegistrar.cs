using System;
using VideoOS.CertificateRegistration.Common;
using Microsoft.Extensions.Logging;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.GatewayService.Utilities;
using VideoOS.GatewayService.Utilities.Oem;
using System.Linq;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace VideoOS.GatewayService.Registrars
{
    /// <summary>
    /// Registrar for Endpoint setup at ApiGateway
    /// </summary>
    public class GatewayServiceEndpointRegistrar : ServerEndpointRegistrarBase
    {
        internal IRegistryHelper RegistryHelper { get; set; }
        internal ILogger LogComponent { get; set; }
        internal IIisHelperWrapper IisHelper { get; set; }
        internal ISslHelperWrapper SslHelper { get; set; }
        private readonly IGatewayServiceOemResource _oemResources;
        private const string GatewayServiceApplicationName = "API";
        private const string DefaultWebSiteId = "1";

        /// <summary>
        /// Parameterless constructor to be used by console executable
        /// </summary>
        public GatewayServiceEndpointRegistrar()
        {
            _oemResources = new GatewayServiceOemResource();
            RegistryHelper = new RegistryHelper(_oemResources);
            LogComponent = new ILoggerWrapper(base.Logger);
            IisHelper = new IisHelperWrapper(LogComponent);
            SslHelper = new SslHelperWrapper();
        }

        /// <summary>
        /// Constructor for unit testing.
        /// </summary>
        /// <param name="registryHelper">RegistryHelper, that provides the sever endpoint and the website ID necessary for certificate registration.</param>
        /// <param name="logComponent">Logger for logging.</param>
        /// <param name="iisHelper">Helper for IIS related operations.</param>
        /// <param name="sslHelper">Helper for SSL related requests.</param>
        public GatewayServiceEndpointRegistrar(IRegistryHelper registryHelper, ILogger logComponent, IIisHelperWrapper iisHelper, ISslHelperWrapper sslHelper)
        {
            RegistryHelper = registryHelper;
            LogComponent = logComponent;
            IisHelper = iisHelper;
            SslHelper = sslHelper;
        }

        private string GetConfiguredWebsiteId()
        {
            return RegistryHelper.ReadKey(RegistryKeys.WebsiteId);
        }

        /// <summary>
        /// Apply the changes to the current configuration. The certificate is bound to the website in IIS and SSL is enabled or disabled for the API application.
        /// </summary>
        /// <param name="encryptionEnabled">If encryption is enabled or not</param>
        /// <param name="thumbprint">Certificate thumbprint</param>
        /// <returns>Status of the configuration change operation</returns>
        protected override Status ModifyConfiguration(bool encryptionEnabled, string thumbprint)
        {
            // The website id comes from the registry and is used as is for IIS and SSL calls in
            // both branches.
            var websiteId = GetConfiguredWebsiteId();

            if (encryptionEnabled)
            {
                try
                {
                    // Only a non-default site without an https binding is refused; site "1" goes
                    // on and gets a binding created if needed.
                    if (!IisHelper.CheckSecureBindings(websiteId) && !string.Equals(websiteId, DefaultWebSiteId))
                    {
                        var iisWebSites = IisHelper.GetIisWebsites(LogComponent);
                        // Single throws if the id is not numeric or matches no site or several;
                        // the catch below turns that into the same failure status.
                        var webSite = iisWebSites.Single(item => item.Id == long.Parse(websiteId));

                        // Custom message informs the user how to secure the communication (configure the HTTPS port in IIS).
                        return LoggedStatus(Status.ErrorStatus(StatusCode.SetCertificateForGatewayServiceFailedError), $"Setting certificate for API Gateway failed. If you want to secure the communication, configure the HTTPS port on {webSite.Name} website.");
                    }

                    // The binding must exist before SSL is enabled on the API application.
                    IisHelper.CreateCertificateAndHttpsBindingIfNeeded(websiteId, thumbprint, true);
                    SslHelper.EnableSsl(websiteId, GatewayServiceApplicationName);
                    return LoggedStatus(Status.SuccessStatus(), "Setting certificate for API Gateway done.");
                }
                catch (Exception e)
                {
                    return LoggedErrorStatus(e, StatusCode.SetCertificateForGatewayServiceFailedError, "Setting certificate for API Gateway failed.");
                }
            }
           
            try
            {
                // With encryption off SSL is actively disabled rather than left alone, so
                // switching encryption off undoes an earlier enable.
                SslHelper.DisableSsl(websiteId, GatewayServiceApplicationName);
            }
            catch (Exception e)
            {
                return LoggedErrorStatus(e, StatusCode.SetCertificateForGatewayServiceFailedError, "Disabling SSL for API Gateway failed.");
            }

            // Success here still means SSL was disabled; only the certificate binding was skipped.
            return LoggedStatus(Status.SuccessStatus(), "Setting certificate for API Gateway skipped - encryption is not enabled.");
        }
    }
}
