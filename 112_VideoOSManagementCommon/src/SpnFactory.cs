using System;
using System.Globalization;
using System.Net;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Provides methods for helping to create Service Principle Names (Spn) for the endpoint identity when
    /// using Kerberos authentication.
    /// </summary>
    public static class SpnFactory
    {
        /// <summary>
        /// Example: host server.example.local with port 80 gives "VideoOS/server.example.local:80".
        /// </summary>
        private const string SpnTemplate = @"VideoOS/{0}:{1}";

        /// <summary>
        /// Cached for the life of the process after the first lookup. Concurrent first calls may
        /// each query DNS.
        /// </summary>
        private static string _localHostFqdn;

        /// <summary>
        /// Create Spn based on the server uri. 
        /// </summary>
        /// <param name="serverUri">Uri</param>
        public static string GetSpn(Uri serverUri)
        {
            if (serverUri == null)
            {
                throw new ArgumentNullException("serverUri");
            }

            string hostPartOfUri = serverUri.Host;

            // In case the machine name is specified as 'localhost' in uri then use Fqdn instead
            // else error will be thrown no kerberos AP request
            if (hostPartOfUri.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
                if (String.IsNullOrEmpty(_localHostFqdn))
                {
                    // This DNS lookup can throw a SocketException if resolution fails.
                    _localHostFqdn = Dns.GetHostEntry("localhost").HostName;
                }

                hostPartOfUri = _localHostFqdn;
            }

            // The port is always included, even when the URI uses the scheme's default port.
            return String.Format(CultureInfo.InvariantCulture, SpnFactory.SpnTemplate, hostPartOfUri, serverUri.Port);
        }
    }
}
