using System;
using System.Net.Security;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Asks the management server over http or https to learn whether it runs secure.
    /// </summary>
    public sealed class ManagementServerHelper : IManagementServerHelper
    {
        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);
        private readonly ILogger _logger;
        private readonly IHttpClientFactory _httpClientFactory;

        public ManagementServerHelper(ILogger logger, IHttpClientFactory httpClientFactory)
        {
            _logger = logger;
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        /// <summary>
        /// The first address that answers gives the secure state by its scheme. An https address
        /// whose certificate is not trusted here gives (true, true): secure, but not reachable for
        /// the computers that do not trust it. No answer from either address gives (null, false).
        /// </summary>
        public (bool? up, bool uun) IsSecure(Uri managementServerAddress, Uri alternativeAddress)
        {
            foreach (var address in new[] { managementServerAddress, alternativeAddress })
            {
                if (address == null) continue;
                var sslPolicyErrors = SslPolicyErrors.None;
                try
                {
                    using (var client = _httpClientFactory.Create((request, certificate, chain, errors) => (sslPolicyErrors = errors) == SslPolicyErrors.None))
                    {
                        client.Timeout = RequestTimeout;
                        using (client.GetAsync(address).GetAwaiter().GetResult())
                        {
                            return (address.Scheme == Uri.UriSchemeHttps, false);
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger?.LogInfo($"Management server did not answer at {address}: {e.Message}");
                    if (sslPolicyErrors != SslPolicyErrors.None)
                    {
                        return (true, true);
                    }
                }
            }

            return (null, false);
        }

        public void Dispose()
        {
        }
    }
}
