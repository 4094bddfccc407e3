using System;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Builds loopback-safe URLs for the local REST API.
    /// </summary>
    public static class LocalRestApiUriBuilder
    {
        /// <summary>
        /// Builds a loopback-safe URL for the local REST API.
        /// </summary>
        /// <param name="scheme">The URI scheme.</param>
        /// <param name="hostName">The host name supplied by the caller.</param>
        /// <param name="port">The port.</param>
        /// <param name="path">The absolute URI path.</param>
        /// <returns>The complete URL.</returns>
        public static string Build(string scheme, string hostName, int port, string path)
        {
            // The host is swapped only for https to a loopback host, so the URL can match a
            // certificate issued to the machine name; http and other hosts pass through.
            var resolvedHostName = ResolveHost(scheme, hostName, GetLocalMachineDnsHostName);
            return new UriBuilder(scheme, resolvedHostName, port, path).ToString();
        }

        /// <summary>
        /// Resolves a host suitable for certificate validation when the caller targets a local loopback address.
        /// </summary>
        /// <param name="scheme">The URI scheme.</param>
        /// <param name="hostName">The requested host name.</param>
        /// <param name="machineHostNameProvider">Provides the machine host name.</param>
        /// <returns>The resolved host name.</returns>
        public static string ResolveHost(string scheme, string hostName, Func<string> machineHostNameProvider)
        {
            // The scheme compares case-insensitively, so "HTTPS" also qualifies.
            if (!StringComparer.OrdinalIgnoreCase.Equals(scheme, Uri.UriSchemeHttps) || !IsLoopbackHost(hostName))
            {
                return hostName;
            }

            // A null provider or a blank result falls back to Environment.MachineName.
            var machineHostName = machineHostNameProvider?.Invoke();
            if (!string.IsNullOrWhiteSpace(machineHostName))
            {
                return machineHostName;
            }

            return Environment.MachineName;
        }

        private static string GetLocalMachineDnsHostName()
        {
            try
            {
                // A DNS failure falls back to the plain machine name, so Build does not throw on a
                // SocketException.
                return Dns.GetHostEntry(Environment.MachineName).HostName;
            }
            catch (SocketException)
            {
                return Environment.MachineName;
            }
        }

        private static bool IsLoopbackHost(string hostName)
        {
            if (string.IsNullOrWhiteSpace(hostName))
            {
                return false;
            }

            if (StringComparer.OrdinalIgnoreCase.Equals(hostName, "localhost"))
            {
                return true;
            }

            return IPAddress.TryParse(hostName, out var ipAddress) && IPAddress.IsLoopback(ipAddress);
        }
    }
}
