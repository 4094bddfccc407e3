using System;
using System.Globalization;
using System.Linq;
using System.Net;
using VideoOS.CertificateRegistration.Common;
using VideoOS.GatewayService.Utilities;
using VideoOS.GatewayService.Utilities.Oem;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.WebService.Common;
using VideoOS.Common.EnvironmentServices;
using ServiceInfo = VideoOS.WebService.Common.ServiceRegistrationService.ServiceInfo;
using System.IO;

namespace VideoOS.GatewayService.Registrars
{
    /// <summary>
    /// Registration registrar to replace the current registered URI to eliminate localhost entry in the URI list.
    /// The resulting gateway service URI is written to the appsettings.json file and the registry.
    /// </summary>
    public class GatewayServiceRegistrationUpdateRegistrar : ServerRegisterServiceBase
    {
        internal IRegistryHelper RegistryHelper { get; set; }
        internal IUriHelper UriHelper { get; set; }
        internal IDnsHelper DnsHelper { get; set; }
        internal IConfigFileHelper ConfigFileHelper { get; set; }
        /// <summary>
        /// The name includes the host name, e.g. "API Gateway Service(SRV01)" on host SRV01, and is
        /// computed once per process.
        /// </summary>
        private static readonly string RegisteredServiceName = string.Format(CultureInfo.InvariantCulture, "{0}({1})", "API Gateway Service", Dns.GetHostName());
        private static readonly Guid ServiceType = ServiceTypes.ServiceType_GatewayService;

        /// <summary>
        /// Default constructor.
        /// Used for console application.
        /// </summary>
        public GatewayServiceRegistrationUpdateRegistrar()
            : base(new ServiceRegistrationFactory(), new DnsService(), null, RegisteredServiceName, ServiceType, false)
        {
            RegistryHelper = new RegistryHelper(new GatewayServiceOemResource());
            UriHelper = new UriHelper(Logger);
            DnsHelper = new DnsHelper();
            ConfigFileHelper = new ConfigFileHelper(Logger);
        }

        /// <summary>
        /// Constructor for unit testing with dependency injection possibility.
        /// </summary>
        /// <param name="registryHelper">RegistryHelper to read and write to the registry.</param>
        /// <param name="uriHelper">UriHelper for common task related to request Uris.</param>
        /// <param name="serviceRegistrationFactory">ServiceRegistrationFactory to create ServiceRegistration instances.</param>
        /// <param name="dnsHelper">DnsHelper for logging some DNS informations.</param>
        /// <param name="configFileHelper">ConfigFileHelper for handling appsettings.json file.</param>
        public GatewayServiceRegistrationUpdateRegistrar(IRegistryHelper registryHelper, IUriHelper uriHelper, IServiceRegistrationFactory serviceRegistrationFactory, IDnsHelper dnsHelper,
            IConfigFileHelper configFileHelper)
            : base(serviceRegistrationFactory, new DnsService(), null, RegisteredServiceName, ServiceType, false)
        {
            RegistryHelper = registryHelper;
            UriHelper = uriHelper;
            DnsHelper = dnsHelper;
            ConfigFileHelper = configFileHelper;
        }

        /// <summary>
        /// Converts the request address from localhost to machine name.
        /// </summary>
        /// <param name="currentUri">Current URI as registered for the service</param>
        /// <param name="isSecure">Whether to use secure connection to the server or not</param>
        /// <returns>Uri with replaced domain name same as the machine name or localhost (when configuring local machine)</returns>
        protected override Uri UpdateUri(Uri currentUri, bool isSecure)
        {
            var scheme = isSecure ? "https" : "http";
            Logger.LogInfo("GatewayServiceRegistrationUpdateRegistrar.UpdateUri, getting the address from the base and updating the scheme to: " + scheme);
            // Only the host of the base result is kept; scheme, port and path come from
            // GetGatewayServiceUri using the website id.
            var updatedRequestUri = base.UpdateUri(currentUri, isSecure);
            var apiGWInstanceId = RegistryHelper.ReadKey(RegistryKeys.WebsiteId);

            return UriHelper.GetGatewayServiceUri(apiGWInstanceId, isSecure, updatedRequestUri.DnsSafeHost);
        }

        /// <summary>
        /// Executes the service registration on the server. The update can set the Gateway service URL and/or secure flag on the service registration.
        /// </summary>
        /// <param name="serverToRegisterTo">Server to register to</param>
        /// <param name="unsecureServerToRegisterTo">Unsecure server to register to</param>
        /// <param name="identityProvider">Identity Provider address to use for registration</param>
        /// <param name="isSecure">Whether to use secure connection to the server or not</param>
        /// <param name="networkCredential">NetworkCredentials to use when connecting to the server</param>
        /// <returns>Status from the execution</returns>
        protected override Status Execute(Uri serverToRegisterTo, Uri unsecureServerToRegisterTo, Uri identityProvider, bool isSecure, NetworkCredential networkCredential)
        {
            Logger?.LogInfo(string.Format(CultureInfo.InvariantCulture, "About to register service: \"{0}\"", RegisteredServiceName));

            var registryServiceInstance = RegistryHelper.ReadKey(RegistryKeys.ServiceInstance);

            // Without an instance id there is nothing to look up or register, so the step fails
            // before contacting the server.
            if (string.IsNullOrEmpty(registryServiceInstance))
            {
                Logger?.LogError($"Registry key not found: {RegistryKeys.ServiceInstance}");
                return Status.ErrorStatus(StatusCode.GatewayServiceUpdateRegistrationFailedError);
            }

            using (var serviceRegistration = ServiceRegistrationServiceFactory.Create(serverToRegisterTo, unsecureServerToRegisterTo, identityProvider, networkCredential, Logger))
            {
                ServiceInfo serviceInfoToUpdate;
                var isServiceFound = true;
                try
                {
                    // A non-Guid registry value throws here and ends in the catch below with the
                    // failure status.
                    var serviceInstanceGuid = new Guid(registryServiceInstance);
                    // SingleOrDefault throws when more than one service of this type shares the
                    // instance id, which is also treated as failure.
                    serviceInfoToUpdate = serviceRegistration.GetServices().Where(x => x.type == ServiceType && x.instance == serviceInstanceGuid)
                       .SingleOrDefault();
                    // An unregistered instance is built locally with the same id, so the
                    // registration below creates it rather than updating.
                    if (serviceInfoToUpdate == null)
                    {
                        isServiceFound = false;
                        var apiGWInstanceId = RegistryHelper.ReadKey(RegistryKeys.WebsiteId);

                        serviceInfoToUpdate = new ServiceInfo
                        {
                            instance = serviceInstanceGuid,
                            uri = new[] { UriHelper.GetGatewayServiceUri(apiGWInstanceId, isSecure, DnsHelper.GetDnsHostName(Environment.MachineName)).ToString() },
                            name = UriHelper.GetHostName(),
                            description = "API Gateway Service"
                        };
                        Logger?.LogInfo(string.Format(CultureInfo.InvariantCulture, "Service with ServiceInstance: {0} was not found. Registering it for the first time.", registryServiceInstance));
                    }

                }
                catch (Exception e)
                {
                    Logger?.LogWarning(string.Format(CultureInfo.InvariantCulture, "Registered service update skipped. ServiceInstance: {0}", registryServiceInstance));
                    Logger?.LogError(string.Format(CultureInfo.InvariantCulture, "{0}", e.Message));
                    return Status.ErrorStatus(StatusCode.GatewayServiceUpdateRegistrationFailedError);
                }

                Logger?.LogInfo(string.Format(CultureInfo.InvariantCulture, "Updating service: \"{0}\". ServiceInstance: {1}", RegisteredServiceName, registryServiceInstance));

                // Service data is only fetched for an existing registration; a new one registers
                // with none.
                var currentServiceData = isServiceFound ? serviceRegistration.GetServiceData(serviceInfoToUpdate.instance) : null;

                var registrationParameters = new ServiceRegistrationParameters
                {
                    Uris = serviceInfoToUpdate?.uri,
                    Name = serviceInfoToUpdate?.name,
                    Description = serviceInfoToUpdate?.description,
                    ServiceData = string.IsNullOrWhiteSpace(currentServiceData) ? null : currentServiceData
                };

                // Update registration parameters.
                registrationParameters = UpdateRegistrationParameters(registrationParameters, isSecure);

                // The same call both creates and updates the entry, keyed by type and instance id.
                serviceRegistration.RegisterService(ServiceType, serviceInfoToUpdate.instance, registrationParameters.Uris, registrationParameters.Name,
                    registrationParameters.Description, registrationParameters.ServiceData);

                // Runs only after the server registration call returns; if it throws, the settings
                // file and registry are not updated.
                UpdateGatewayServiceUri(registrationParameters.MainUri);

                Logger?.LogInfo(string.Format(CultureInfo.InvariantCulture, "Service registration finished. ServiceInstance: {0}", registryServiceInstance));

                return Status.SuccessStatus();
            }
        }

        private void UpdateGatewayServiceUri(Uri gatewayServiceUri)
        {
            // appsettings.json is written first, then the registry; a failing file write leaves
            // the registry value unchanged.
            var appConfigPath = Path.Combine(RegistryHelper.ReadKey(RegistryKeys.DestinationFolder), "appsettings.json");
            ConfigFileHelper.UpdateGatewayServiceUri(appConfigPath, gatewayServiceUri);
            RegistryHelper.WriteKey(RegistryKeys.ServiceUrl, gatewayServiceUri.ToString());
        }
    }
}
