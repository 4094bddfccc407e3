/*
 * Supplies the candidate identity provider URLs for service discovery. They are built once in the
 * constructor from the management server's IP, port and security setting, each under the idp path.
 * The discovery timings are fixed at 15 seconds per response and an update every 5 minutes.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.ReverseProxy;
using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.IdpReverseProxy
{
    public class IdpConfiguration : IDiscoveryServiceConfiguration
    {
        private const int DefaultHttpPort = 80;
        private const int DefaultHttpsPort = 443;
        public TimeSpan WaitForResponseTimeoutMs { get; } = TimeSpan.FromSeconds(15);
        public TimeSpan UpdateFrequencyMs { get; } = TimeSpan.FromMinutes(5);
        public const string UriAlias = "idp";

        private readonly InternalConfig _configuration;
        private readonly string _fullRelativePath;
        private readonly List<Uri> _uris = new List<Uri>();

        public IdpConfiguration(InternalConfig configuration)
        {
            _fullRelativePath = UriAlias.TrimEnd('/', '\\') ?? "";
            _configuration = configuration;
            BuildUris();
        }

        /// <summary>
        /// An insecure server gets http and https on the default ports, a secured one only https,
        /// and a non-default port adds the same schemes on that port. For example, an unsecured
        /// server on port 8080 gives http:80, https:443, http:8080 and https:8080, all ending in
        /// /idp. A secured server on 443 gives only https:443.
        /// </summary>
        private void BuildUris()
        {
            if (!_configuration.ManagementServer.IsSecured)
            {
                _uris.Add(new UriBuilder(Uri.UriSchemeHttp, _configuration.ManagementServer.Address.IP, DefaultHttpPort, _fullRelativePath).Uri);   
            }

            _uris.Add(new UriBuilder(Uri.UriSchemeHttps, _configuration.ManagementServer.Address.IP, DefaultHttpsPort, _fullRelativePath).Uri);

            // Not all installations uses port 80/443 so we need to include the configured port also
            if (_configuration.ManagementServer.Address.Port != DefaultHttpPort && _configuration.ManagementServer.Address.Port != DefaultHttpsPort)
            {
                if (!_configuration.ManagementServer.IsSecured){
                    _uris.Add(new UriBuilder(Uri.UriSchemeHttp, _configuration.ManagementServer.Address.IP, _configuration.ManagementServer.Address.Port, _fullRelativePath).Uri);
                }
                _uris.Add(new UriBuilder(Uri.UriSchemeHttps, _configuration.ManagementServer.Address.IP, _configuration.ManagementServer.Address.Port, _fullRelativePath).Uri);
            }
        }
        /// <summary>
        /// The list is filled only in the constructor, so a configuration change needs a new
        /// instance.
        /// </summary>
        public IEnumerable<Uri> Uris => _uris;

        public string RelativePath => UriAlias;
    }
}
