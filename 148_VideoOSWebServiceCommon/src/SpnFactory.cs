using System;
using System.Globalization;
using System.Net;

namespace VideoOS.WebService.Common
{
    /// <summary>
    /// Static factory for generating correct Service Principal Names (SPNs) for Kerberos authentication.
    /// </summary>
    public static class SpnFactory
    {
        /// <summary>
        /// The template for service principal names in the VideoOS web services. Version 1.
        /// </summary>
        private const string SpnTemplate = "VideoOS/{0}:{1}";

        /// <summary>
        /// FQDN of localhost - not thread safe, but there is no reason to be - just cache an updated and the old one will just be overwritten due to inefficiency.
        /// </summary>
        private static string _localHostFqdn;

        /// <summary>
        /// Gets the SPN for the specified Uri.
        /// </summary>
        /// <param name="serverUri">Uri identifying the VideoOS server. See the example.</param>
        /// <returns>Service Principal Name (SPN) for the specified Uri.</returns>
        /// <example><code>string spn = SpnFactory.GetSpn(new Uri("http://localhost:7563/mobileserver/mobile.srv"));</code></example>
        public static string GetSpn(Uri serverUri)
        {
            // Fails fast on a null Uri, because Host is read from it on the next step.
            if (serverUri == null)
            {
                throw new ArgumentNullException("serverUri");
            }

            var host = serverUri.Host;
            if (host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
                // The lookup runs once and the result is cached for later calls. Two threads
                // racing here both resolve and store the same name, so last write wins with no
                // harm.
                if (string.IsNullOrEmpty(_localHostFqdn))
                {
                    _localHostFqdn = Dns.GetHostEntry("localhost").HostName;
                }

                host = _localHostFqdn;
            }

            return string.Format(CultureInfo.InvariantCulture, SpnTemplate, host, serverUri.Port);
        }
    }
}
