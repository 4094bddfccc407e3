using System;
using System.Collections.Generic;
using VideoOS.Mobile.ReverseProxy;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Mobile.Server.Service.ApiGateway
{
    /// <summary>
    /// Finds the REST API gateway through the management server's well-known information (as the platform's REST
    /// clients do) every few minutes, from the first use on; the proxy forwards to its scheme, host and port.
    /// </summary>
    internal class ApiGatewayDiscovery : IDiscoveryServiceConfiguration
    {
        private static ServiceDiscovery _instance;

        public static ServiceDiscovery Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ServiceDiscovery(new ApiGatewayDiscovery(), FindApiGatewayOnline);
                    _instance.Start();
                }
                return _instance;
            }
        }

        public IEnumerable<Uri> Uris
        {
            get
            {
                var managementServer = InternalConfig.Instance.ManagementServer;
                yield return new UriBuilder(managementServer.Address.Scheme, managementServer.Address.IP, managementServer.Address.Port).Uri;
            }
        }

        public TimeSpan WaitForResponseTimeoutMs { get; } = TimeSpan.FromSeconds(15);

        public TimeSpan UpdateFrequencyMs { get; } = TimeSpan.FromMinutes(5);

        private static Uri FindApiGatewayOnline(IEnumerable<Uri> addresses, TimeSpan responseTimeout)
        {
            foreach (var address in addresses)
            {
                var apiGateway = WellKnownInformation.GetApiGatewayUri(address);
                if (apiGateway != null)
                    return new Uri(apiGateway.GetLeftPart(UriPartial.Authority));
            }
            return null;
        }
    }
}
