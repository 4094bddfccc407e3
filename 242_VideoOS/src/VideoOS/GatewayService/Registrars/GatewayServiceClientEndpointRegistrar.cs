/*
 * Registers the API Gateway as an authorization client: the base registrar gets a parameters
 * handler tied to the gateway's appsettings.json, a file secret provider under the common
 * application data folder, and the account of the gateway's IIS app pool. PostExecute probes the
 * gateway's well-known URIs endpoint, first over http and then over https, and stops at the first
 * success status. The probe's outcome and any request errors do not change the status that base
 * PostExecute returns. Probe addresses come from the IIS bindings of the site hosting the gateway
 * app pool, with ports 80 and 443 used where no binding is found.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Microsoft.Web.Administration;
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.Crypto;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.GatewayService.Utilities;
using VideoOS.GatewayService.Utilities.Oem;
using VideoOS.ServerConfigurator.CertificateRegistration;
using UriBuilder = System.UriBuilder;

namespace VideoOS.GatewayService.Registrars
{
    /// <summary>
    /// Registrar for ClientEndpoint setup at ApiGateway
    /// </summary>
    public class GatewayServiceClientEndpointRegistrar : ClientEndpointRegistrarBase
    {
        private const string ApiGatewayAppPoolName = "VideoOS ApiGateway AppPool";
        private const int DefaultHttpPort = 80;
        private const int DefaultHttpsPort = 443;

        private readonly IIisAccountUtility _iisAccountUtility;
        private readonly Lazy<IHttpClient> _httpClient;

        /// <summary>
        /// Default constructor
        /// </summary>
        public GatewayServiceClientEndpointRegistrar()
            : this(new GatewayServiceOemResource())
        {
        }

        /// <summary>
        /// Alternative constructor with OEM resources
        /// </summary>
        /// <param name="gatewayServiceOemResource">OEM resources</param>
        public GatewayServiceClientEndpointRegistrar(IGatewayServiceOemResource gatewayServiceOemResource)
            : this(new RegistrationParametersHandler("API Gateway Service", new ConfigFileHelper(), Path.Combine(new RegistryHelper(gatewayServiceOemResource).ReadKey(RegistryKeys.DestinationFolder), "appsettings.json"), new[] { "managementserver" }),
                new FileSecretProvider(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), gatewayServiceOemResource.CompanyNameShort, gatewayServiceOemResource.ApiGatewayInstallDir), "idp.tmp", "idp.sec"),
                new IisAccountUtility(),
                new HttpClientFactory())
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parametersHandler"></param>
        /// <param name="secretProvider"></param>
        /// <param name="iisAccountUtility"></param>
        /// <param name="httpClientFactory"></param>
        public GatewayServiceClientEndpointRegistrar(IRegistrationParametersHandler parametersHandler, ISecretProvider secretProvider, IIisAccountUtility iisAccountUtility, IHttpClientFactory httpClientFactory)
            : base(parametersHandler, secretProvider, "API Gateway Service", false)
        {
            _iisAccountUtility = iisAccountUtility;
            // The factory is not called in the constructor; the client is created on the first
            // probe in PostExecute and reused for the https attempt.
            _httpClient = new Lazy<IHttpClient>(() => httpClientFactory.Create());
        }

        /// <inheritdoc />
        protected override string GetAccountUser()
        {
            // The pool name matches ApiGatewayAppPoolName, the pool that
            // GetPossibleApiGatewayAddresses searches for among the IIS sites.
            return _iisAccountUtility.GetAccountUser("VideoOS ApiGateway AppPool");
        }

        /// <inheritdoc />
        public override Status PostExecute()
        {
            foreach (var possibleApiGatewayAddress in GetPossibleApiGatewayAddresses())
            {
                try
                {
                    // Result blocks until the request completes, so request failures surface here
                    // and are caught below; a non-success code moves on to the next address.
                    if (_httpClient.Value.GetAsync(possibleApiGatewayAddress, CancellationToken.None).Result.IsSuccessStatusCode)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // Ignored
                }
            }

            // Reached whether or not any probe succeeded.
            return base.PostExecute();
        }

        /// <summary>
        /// Gets possible ApiGateway addresses
        /// </summary>
        /// <returns></returns>
        public virtual Uri[] GetPossibleApiGatewayAddresses()
        {
            // The name resolved for localhost becomes the host of both probe URIs.
            var host = Dns.GetHostEntry("localhost").HostName;
            const string path = "/api/.well-known/uris";
            using (ServerManager serverManager = new ServerManager())
            {
                Site site = null;
                // With exactly one IIS site it is used whatever its applications are; with zero
                // sites the search below yields null.
                if (serverManager.Sites.Count == 1)
                {
                    site = serverManager.Sites.First();
                }
                else
                {
                    // Picks the first site that has any application running in the gateway app
                    // pool.
                    site = serverManager.Sites.FirstOrDefault(s => s.Applications.Any(x => x.ApplicationPoolName == ApiGatewayAppPoolName));
                }
                // Only the first binding of each protocol counts; a missing site or binding leaves
                // the port null.
                int? httpPort = site?.Bindings.FirstOrDefault(x => x.Protocol == Uri.UriSchemeHttp)?.EndPoint.Port;
                int? httpsPort = site?.Bindings.FirstOrDefault(x => x.Protocol == Uri.UriSchemeHttps)?.EndPoint.Port;

                // Nothing is thrown on a missing site or binding; logging only, and the defaults
                // are applied below.
                if (site == null)
                {
                    Logger.LogError($"Unable to get the site in IIS that hosts the app pool: {ApiGatewayAppPoolName}. Reverting to default site");
                }
                else
                {
                    if (!httpPort.HasValue)
                    {
                        Logger.LogInfo($"Unable to get the http binding on site {site.Name}. Reverting to default port");
                    }
                    if (!httpsPort.HasValue)
                    {
                        Logger.LogInfo($"Unable to get the https binding on site {site.Name}. Reverting to default port");
                    }
                }

                return new[]
                {
                    new UriBuilder(Uri.UriSchemeHttp, host, httpPort ?? DefaultHttpPort, path).Uri,
                    new UriBuilder(Uri.UriSchemeHttps, host, httpsPort ?? DefaultHttpsPort, path).Uri
                };
            }
        }
    }
}
