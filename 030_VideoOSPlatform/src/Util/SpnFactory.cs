/*
 * Builds a service principal name by putting a server URI's host and port into the fixed
 * "VideoOS/{host}:{port}" pattern. A host of "localhost" is first swapped for the name DNS
 * resolves for it, and that name is cached in a static field after the first lookup.
 */
using System;
using System.Globalization;
using System.Net;

namespace VideoOS.Platform.Util
{
    public static class SpnFactory
    {
        private const string SpnTemplate = "VideoOS/{0}:{1}";

        /// <summary>
        /// Resolved name for "localhost", null until the first localhost request, then reused by
        /// every later call without any locking.
        /// </summary>
        private static string _localHostFqdn;

        /// <summary>
        /// Returns service principal name by a mobile server address
        /// </summary>
        /// <param name="serverUri">servers uri (e.g. http://testserver:8080/)</param>
        /// <returns></returns>
        public static string GetSpn(Uri serverUri)
        {
            if (serverUri == null) { throw new ArgumentNullException("serverUri"); }

            var host = serverUri.Host;

            if (host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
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
