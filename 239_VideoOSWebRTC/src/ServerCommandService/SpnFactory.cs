using System;
using System.Globalization;
using System.Net;
using System.ServiceModel;

namespace VideoOS.WebRTC.ServerCommandService
{
    /// <summary>
    /// Static factory class to create service principal names (SPNs).
    /// </summary>
    public static class SpnFactory
    {
        private const string SpnTemplate = "VideoOS/{0}:{1}";
        private static string _localHostFqdn;

        /// <summary>
        /// Get the service principal name (SPN) from the server URI.
        /// </summary>
        /// <param name="serverUri">Service URI of the system.</param>
        /// <returns>The SPN as <see cref="string"/></returns>
        public static string GetSpn(Uri serverUri)
        {
            if (serverUri == null)
            {
                throw new ArgumentNullException(nameof(serverUri));
            }

            var host = serverUri.Host;
            if(host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
                // Resolved once per process; later calls reuse the cached name.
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
