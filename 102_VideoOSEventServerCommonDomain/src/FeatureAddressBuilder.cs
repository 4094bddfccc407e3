using System;
using System.Net;
using Microsoft.Extensions.Logging;
using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Builds addresses for the target server.
    /// </summary>
    public class FeatureAddressBuilder : IFeatureAddressBuilder
    {
        private readonly ILogger _logger;
        private readonly ICertificateRepository _certificateRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureAddressBuilder"/> class.
        /// </summary>
        /// <param name="certificateRepository">The certificate repository.</param>
        /// <param name="logger">The logger.</param>
        public FeatureAddressBuilder(ICertificateRepository certificateRepository, ILogger logger)
        {
            _logger = logger;
            _certificateRepository = certificateRepository;
        }

        /// <summary>
        /// Gets the feature scheme based on the certificate.
        /// </summary>
        public string GetFeatureScheme()
        {
            // https when a certificate is present, otherwise http.
            if (!_certificateRepository.HasCertificate)
            {
                return Uri.UriSchemeHttp;
            }

            return Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Builds an this machine feature address using the specified port and path.
        /// Note that the scheme is determined based on the certificate.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <returns>Feature address as a <see cref="Uri"/></returns>
        public Uri BuildFeatureAddress(int port, string relativePath = "")
        {
            // Resolves "LocalHost" through DNS to the machine's full host name; on a failed lookup
            // the error is logged and hostName is null when the address is built.
            TryGetHostName("LocalHost", out var hostName);
            return BuildFeatureAddress(hostName, port, relativePath);
        }

        /// <summary>
        /// Builds an feature address using the specified hostname, port and path.
        /// Note that the scheme is determined based on the certificate.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <returns>Feature address as a <see cref="Uri"/></returns>
        public Uri BuildFeatureAddress(string hostName, int port, string relativePath = "")
        {
            var scheme = GetFeatureScheme();
            return BuildFeatureAddress(scheme, hostName, port, relativePath);
        }

        /// <summary>
        /// Builds the feature address using the specified scheme, hostname, port and path.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="port">The port.</param>
        /// <param name="relativePath">The relative path.</param>
        /// <returns>Feature address as a <see cref="Uri"/></returns>
        public Uri BuildFeatureAddress(string scheme, string hostName, int port, string relativePath = "")
        {
            return new Uri($"{scheme}://{hostName}:{port}/{relativePath}");
        }


        #region Helpers

        private bool TryGetHostName(string hostNameOrAddress, out string fullHostName)
        {
            // A null name skips DNS; any lookup exception is logged, not rethrown.
            if (hostNameOrAddress != null)
            {
                try
                {
                    fullHostName = Dns.GetHostEntry(hostNameOrAddress).HostName;
                    return true;
                }
                catch (Exception e)
                {
                    _logger.LogError($"ServerRegistration: Error getting host name: {e}");
                }
            }

            fullHostName = null;
            return false;
        }


        #endregion
    }
}
