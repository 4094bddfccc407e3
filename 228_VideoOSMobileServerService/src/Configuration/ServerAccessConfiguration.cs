using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// The addresses clients reach the server at: its own IPv4 addresses on its HTTP and HTTPS ports (automatic),
    /// unless the administrator disabled them, and the internet address the administrator predefined, where enabled.
    /// </summary>
    internal class ServerAccessConfiguration
    {
        private const string UrlFormat = "{0}://{1}:{2}/";
        private readonly INetworkInterface _networkInterfaces = new NetworkInterfacesImplementer();

        public static ServerAccessConfiguration Instance { get; } = new ServerAccessConfiguration();

        /// <summary>
        /// The internet access settings of the server's configuration item (the Access* properties the admin plug-in writes).
        /// </summary>
        public InternetAccessConfig InternetAccess { get; } = new InternetAccessConfig();

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            InternetAccess.InitFromConfig(settings);
        }

        /// <summary>
        /// The server's endpoints, each once; with secureOnly only the HTTPS ones.
        /// </summary>
        public List<ServerEndpoint> BuildUriList(bool secureOnly)
        {
            var config = InternalConfig.Config;
            var endpoints = new List<ServerEndpoint>();
            if (!InternetAccess.DisableDefaultAddress)
            {
                var addresses = _networkInterfaces.GetAllNetworkInterfaces().Select(i => i.Address)
                    .Where(a => a.AddressFamily == AddressFamily.InterNetwork && a.Address != System.Net.IPAddress.Loopback.ToString());
                foreach (var address in addresses)
                {
                    if (config.HasHttp && !secureOnly)
                        endpoints.Add(CreateEndpoint(ServerEndpointType.AutomaticUrl, Uri.UriSchemeHttp, address.Address, config.HttpMetaChannel.Address.Port));
                    if (config.HasHttpSecured)
                        endpoints.Add(CreateEndpoint(ServerEndpointType.AutomaticUrl, Uri.UriSchemeHttps, address.Address, config.HttpSecureMetaChannel.Address.Port));
                }
            }
            if (InternetAccess.Enabled && !string.IsNullOrEmpty(InternetAccess.Address) && (InternetAccess.IsHttpsPort || !secureOnly))
            {
                var scheme = InternetAccess.IsHttpsPort ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                endpoints.Add(CreateEndpoint(ServerEndpointType.PredefinedUrl, scheme, InternetAccess.Address, InternetAccess.Port));
            }
            return endpoints.Distinct(new ServerEndpointComparer()).ToList();
        }

        private static ServerEndpoint CreateEndpoint(ServerEndpointType type, string scheme, string host, int port)
        {
            return new ServerEndpoint { Type = type, ConnectionString = string.Format(CultureInfo.InvariantCulture, UrlFormat, scheme, host, port) };
        }
    }
}
