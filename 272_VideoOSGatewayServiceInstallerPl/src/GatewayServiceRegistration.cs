/*
 * Registers or unregisters the Gateway Service with the Management Server through a
 * service-registration proxy. Both public entry points derive secure mode from whether the
 * Management Server address uses https. They then go through TryServiceRegistration, which polls
 * for Management Server info, builds a token handler, a token cache and a proxy, and hands them to
 * RegisterService or UnregisterService through the RegistrationHandler delegate. The service
 * instance id lives in the registry and is reused across calls; the registration path also writes
 * the service URI there first. The public methods log failures and return false instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.ServiceModel;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.GatewayService.InstallerPlugin.GatewayServiceInstallerUtils;
using VideoOS.GatewayService.Utilities;
using VideoOS.Installer.Common;
using VideoOS.Installer.Logging;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.GatewayService.InstallerPlugin
{
    /// <summary>
    /// Registers and unregisters the Gateway Service with the Management Server.
    /// </summary>
    public class GatewayServiceRegistration
    {
        /// <summary>
        /// These are internal and settable so collaborators can be swapped after construction; both
        /// constructors assign all eight.
        /// </summary>
        internal IServiceRegistrationServiceProxyFactory RegistrationServiceProxyFactory { get; set; }
        internal ITokenHandlerFactory TokenHandlerFactory { get; set; }
        internal IGatewayTokenCacheFactory TokenCacheFactory { get; set; }
        internal IGatewayServerHelper ServerHelper { get; set; }
        internal IRegistryHelperFactory RegistryHelperFactory { get; set; }
        internal ILogger Log { get; set; }
        internal IUriHelper UriHelper { get; set; }
        internal IDnsHelper DnsHelper { get; set; }

        /// <summary>
        /// Upper bound on how long GetManagementServerInfo keeps polling. It is static, so
        /// assigning it through the second constructor changes it for every instance in the
        /// process.
        /// </summary>
        private static TimeSpan RetryTimeOut = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Number of RegisterService attempts that may fail with CommunicationException; the third
        /// such failure is rethrown.
        /// </summary>
        private const int MaxServiceRegistrationRetries = 3;
        /// <summary>
        /// Service type id sent with every registration call.
        /// </summary>
        private static Guid ServiceTypeGatewayService = new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80");
        /// <summary>
        /// Built once when the type is initialized as "API Gateway Service(" plus the local host
        /// name plus ")". It is used only in log text.
        /// </summary>
        private static readonly string GatewayServiceNameToLog = string.Format(CultureInfo.InvariantCulture, "{0}({1})", "API Gateway Service", Dns.GetHostName());

        /// <summary>
        /// Wires the concrete helpers. UriHelper receives the logger assigned just before it, so
        /// Log must be set first.
        /// </summary>
        public GatewayServiceRegistration()
        {
            RegistrationServiceProxyFactory = new ServiceRegistrationServiceProxyFactory();
            TokenHandlerFactory = new TokenHandlerFactory();
            TokenCacheFactory = new GatewayTokenCacheFactory();
            ServerHelper = new GatewayServerHelper();
            RegistryHelperFactory = new RegistryHelperFactory();
            Log = LogManager.InnerLog;
            UriHelper = new UriHelper(Log);
            DnsHelper = new DnsHelper();
        }

        /// <summary>
        /// Takes every collaborator from the caller, including the retry timeout; no argument is
        /// checked for null.
        /// </summary>
        public GatewayServiceRegistration(TimeSpan retryTimeOut,
                                          IServiceRegistrationServiceProxyFactory serviceRegistrationServiceProxyFactory,
                                          IGatewayTokenCacheFactory tokenCacheFactory,
                                          ITokenHandlerFactory tokenHandlerFactory,
                                          IGatewayServerHelper gatewayServerHelper,
                                          IRegistryHelperFactory registryHelperFactory,
                                          ILogger log,
                                          IUriHelper uriHelper,
                                          IDnsHelper dnsHelper)
        {
            RetryTimeOut = retryTimeOut;
            RegistrationServiceProxyFactory = serviceRegistrationServiceProxyFactory;
            TokenCacheFactory = tokenCacheFactory;
            TokenHandlerFactory = tokenHandlerFactory;
            ServerHelper = gatewayServerHelper;
            RegistryHelperFactory = registryHelperFactory;
            Log = log;
            UriHelper = uriHelper;
            DnsHelper = dnsHelper;
        }

        /// <summary>
        /// Signature shared by RegisterService and UnregisterService, so TryServiceRegistration can
        /// run either one inside the same connection setup.
        /// </summary>
        public delegate void RegistrationHandler(RegistrationParameters registrationParameters);

        /// <summary>
        /// Returns true when registration succeeds or is skipped. Returns false when anything
        /// throws, including a malformed address that UriBuilder rejects.
        /// </summary>
        public bool TryRegisterService(bool isUpgrade, bool createDatabase, string managementServerAddress, string gatewayServiceWebSiteId)
        {
            Log.LogDebug("GatewayServiceRegistration.RegisterService - START");

            try
            {
                UriBuilder uriBuilder = new UriBuilder(managementServerAddress);
                // The Gateway Service's secure mode follows the Management Server scheme: an https
                // address gives an https service URI, and any other scheme does not.
                bool isGatewayServiceSecure = uriBuilder.Scheme == Uri.UriSchemeHttps;
                // Same URI that RegisterService builds later, from the web site id, the secure
                // flag and this machine's DNS host name.
                Uri gatewayServiceUri = UriHelper.GetGatewayServiceUri(gatewayServiceWebSiteId, isGatewayServiceSecure, DnsHelper.GetDnsHostName(Environment.MachineName));

                // Writes Gateway Service URI to registry 
                try
                {
                    // A failure here only reaches the log, so registration still proceeds without
                    // the registry value.
                    RegistryHelperFactory.CreateRegistryHelper().WriteKey(RegistryKeys.ServiceUrl, gatewayServiceUri.ToString());
                    Log.LogDebug("Gateway Service URI added to registry: " + gatewayServiceUri);
                }
                catch (Exception ex)
                {
                    // The installer is started as NT AUTHORITY/SYSTEM.  That user does not by default have permission to write to HKLM.
                    // However, edge scenario.  Trying it out and capture the inevitable exception seems to be the safest way.
                    Log.LogInformation(string.Format(CultureInfo.InvariantCulture, "Failed to add Gateway Service URI to registry: {0}. Error: {1}", gatewayServiceUri, ex.Message));
                }

                if (ShouldTryServiceRegistration(isUpgrade, createDatabase))
                {
                    RegistrationHandler registrationHandler =  RegisterService; 
                    // The result is returned directly. Exceptions from inside reach the outer
                    // catch and become false.
                    return TryServiceRegistration(registrationHandler, managementServerAddress, gatewayServiceWebSiteId, isGatewayServiceSecure);
                }
                Log.LogDebug("GatewayServiceRegistration.RegisterService - service registration skipped");
                // Skipped registration counts as success.
                return true;
            }
            catch (Exception ex)
            {
                Log.LogError(string.Format(CultureInfo.InvariantCulture, "{0} service registration failed. Error: {1}. Stack trace: {2}.", GatewayServiceNameToLog, ex.Message, ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Registers on a fresh install or when a database is created. On an upgrade without a new
        /// database, it registers only when the registry holds no parseable instance id. Example:
        /// an upgrade with no database and a stored valid GUID gives false, so registration is
        /// skipped.
        /// </summary>
        private bool ShouldTryServiceRegistration(bool isUpgrade, bool createDatabase)
        {
            return !isUpgrade || createDatabase || GetServiceInstance() == Guid.Empty;
        }

        /// <summary>
        /// Passes an empty web site id, which UnregisterService does not read. Failures are logged
        /// at debug level and yield false.
        /// </summary>
        public bool TryUnregisterService(string managementServerAddress)
        {
            Log.LogDebug("GatewayServiceRegistration.UnregisterService - START");

            try
            {
                UriBuilder uriBuilder = new UriBuilder(managementServerAddress);
                bool isGatewayServiceSecure = uriBuilder.Scheme == Uri.UriSchemeHttps;
                RegistrationHandler registrationHandler = UnregisterService;
                return TryServiceRegistration(registrationHandler, managementServerAddress, "", isGatewayServiceSecure);
            }
            catch (Exception ex)
            {
                Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "{0} service unregistration failed. Error: {1}. Stack trace: {2}.", GatewayServiceNameToLog, ex.Message, ex.StackTrace));
                return false;
            }
        }

        /// <summary>
        /// Returns false only when no Management Server info is obtained. If the handler throws,
        /// the exception propagates after the using blocks dispose the proxy, then the token cache,
        /// then the token handler.
        /// </summary>
        private bool TryServiceRegistration(RegistrationHandler handler, string managementServerAddress, string gatewayServiceWebSiteId, bool isSecure)
        {
            UriBuilder managementServerUri = new UriBuilder(managementServerAddress);
            Log.LogDebug("Management Server URI: " + managementServerUri);

            ManagementServerInfo managementServerInfo = GetManagementServerInfo(managementServerUri.Uri);
            if (managementServerInfo == null)
                return false;

            // The identity provider address from the Management Server info is passed, together
            // with the process's default credentials, to the token handler.
            Log.LogDebug("Identity Server URI: " + managementServerInfo.IDPAddress.ToString());
            
            using (IGatewayIdentityServerTokenHandler tokenHandler = TokenHandlerFactory.CreateTokenHandler((NetworkCredential)CredentialCache.DefaultCredentials, managementServerInfo.IDPAddress))
            {
                using (IGatewayTokenCache tokenCache = TokenCacheFactory.CreateTokenCache(tokenHandler))
                {
                    // The proxy targets the host and port of the Management Server address and
                    // authenticates through the token cache.
                    using (IServiceRegistrationServiceProxy proxy = RegistrationServiceProxyFactory.CreateNew(managementServerUri.Host, managementServerUri.Port, isSecure, tokenCache))
                    {
                        RegistrationParameters registrationParameters = new RegistrationParameters()
                        {
                            ManagementServerAddress = managementServerUri.ToString(),
                            IsGatewayServiceSecure = isSecure,
                            GatewayServiceWebSiteId = gatewayServiceWebSiteId,
                            ServiceRegistrationProxy = proxy,
                        };
                        // The handler receives the live proxy, so all its calls must finish before
                        // this method returns and the proxy is disposed.
                        handler(registrationParameters);
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Polls once per second until TryGetManagementServerInfo succeeds or RetryTimeOut has
        /// passed. The call runs before the time check, so there is always at least one attempt,
        /// plus a last one after the deadline. With the default two minutes and fast calls, that is
        /// about 121 tries. The method returns whatever the last attempt left in the out value.
        /// </summary>
        private ManagementServerInfo GetManagementServerInfo(Uri managementServerUri)
        {
            ManagementServerInfo managementServerInfo = null;
            DateTime start = DateTime.Now;
            while (!ServerHelper.TryGetManagementServerInfo(managementServerUri, out managementServerInfo) &&
                DateTime.Now.Subtract(start) < RetryTimeOut)
            {
                Thread.Sleep(1000);
            }
            return managementServerInfo;
        }

        private void RegisterService(RegistrationParameters registrationParameters)
        {
            // Creates and stores an id if none is stored, so repeat registrations from this
            // machine reuse the same id.
            Guid serviceInstance = GetOrSetServiceInstance();
            Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "Starting service registration. Service name: {0}. Service instance ID: {1}.", GatewayServiceNameToLog, serviceInstance));

            Uri gatewayServiceUri = UriHelper.GetGatewayServiceUri(registrationParameters.GatewayServiceWebSiteId, registrationParameters.IsGatewayServiceSecure, DnsHelper.GetDnsHostName(Environment.MachineName));
            Log.LogDebug("Gateway Service URI: " + gatewayServiceUri);

            // Only CommunicationException is retried. With three allowed, attempts run at about 0,
            // 5 and 10 seconds, and the third failure is rethrown; any other exception leaves at
            // once.
            bool serviceRegistrationCompleted = false;
            int retries = 0;
            while (!serviceRegistrationCompleted)
            {
                try
                {
                    // Sends a single endpoint, the Gateway Service URI, with the host name from
                    // UriHelper and a fixed display name.
                    registrationParameters.ServiceRegistrationProxy.RegisterService(
                        ServiceTypeGatewayService,
                        serviceInstance,
                        new string[] { gatewayServiceUri.ToString() },
                        UriHelper.GetHostName(),
                        "API Gateway Service",
                        string.Empty);
                    serviceRegistrationCompleted = true;
                }
                catch (CommunicationException)
                {
                    retries++;
                    if (retries == MaxServiceRegistrationRetries)
                        throw;

                    Log.LogDebug(string.Format("Registration of {0} failed. Retrying in 5 seconds...", "API Gateway Service"));
                    Thread.Sleep(TimeSpan.FromSeconds(5));
                }
            }
            Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "{0} service registered successfully", GatewayServiceNameToLog));
            Log.LogDebug("GatewayServiceRegistration.RegisterService - END");
        }

        private void UnregisterService(RegistrationParameters registrationParameters)
        {
            // If no id is stored or it does not parse, a new one is generated and written before
            // the call.
            Guid serviceInstance = GetOrSetServiceInstance();

            Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "Starting service unregistration. Service name: {0}. Service instance ID: {1}.", GatewayServiceNameToLog, serviceInstance));

            registrationParameters.ServiceRegistrationProxy.UnregisterService(serviceInstance);
            Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "Service unregistered from Management Server. Service instance ID: {0}. Management Server URI: {1}", serviceInstance, registrationParameters.ManagementServerAddress));
            Log.LogDebug("GatewayServiceRegistration.UnregisterService - END");
        }

        /// <summary>
        /// Reads the instance id from the registry. A missing or unparseable value is replaced by a
        /// new GUID, which is written back before returning.
        /// </summary>
        private Guid GetOrSetServiceInstance()
        {
            IRegistryHelper registryHelper = RegistryHelperFactory.CreateRegistryHelper();
            if (!Guid.TryParse(registryHelper.ReadKey(RegistryKeys.ServiceInstance), out Guid serviceInstance))
            {
                serviceInstance = Guid.NewGuid();
                registryHelper.WriteKey(RegistryKeys.ServiceInstance, serviceInstance.ToString());
            }

            return serviceInstance;
        }

        /// <summary>
        /// Read-only counterpart of GetOrSetServiceInstance: it returns Guid.Empty instead of
        /// creating an id, so checking never changes the registry.
        /// </summary>
        private Guid GetServiceInstance()
        {
            if(!Guid.TryParse(RegistryHelperFactory.CreateRegistryHelper().ReadKey(RegistryKeys.ServiceInstance), out Guid serviceInstance))
            {
                return Guid.Empty;
            }
            return serviceInstance;
        }
    }
}
