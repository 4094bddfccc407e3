using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// Network utilities
    /// </summary>
    public static class NetUtils
    {
        /// <summary>
        /// Results, including false, are cached per exact host string for the process lifetime;
        /// later network changes are not seen.
        /// </summary>
        private static Dictionary<string, bool> _localIPAddressCache;
        private static object _localIPAddressCacheLock;

        static NetUtils()
        {
            _localIPAddressCache = new Dictionary<string, bool>();
            _localIPAddressCacheLock = new object();
        }

        /// <summary>
        /// Checks if a host string represents a loopback address
        /// </summary>
        /// <param name="host">A string of host(IP|HostName|FQDN) to check</param>
        /// <returns>True if interpretted as be a Loopback</returns>
        public static bool IsLocalIPAddress(string host)
        {
            bool returnValue = false;
            try
            {
                // A single lock serialises all lookups, including the DNS calls, so a slow resolve
                // blocks other callers.
                lock (_localIPAddressCacheLock)
                {
                    if (_localIPAddressCache.TryGetValue(host, out returnValue))
                    {
                        return returnValue;
                    }

                    // Get resolved IPs from DNS for 'host'
                    IPAddress[] hostIPs = Dns.GetHostAddresses(host);

                    // Get resolved IPs from DNS for the local computer, likely from the hosts file
                    IPAddress[] locIPs = Dns.GetHostAddresses(Dns.GetHostName());

                    // For each IPs of 'host' check against all IPs of the local host
                    foreach (IPAddress hostIP in hostIPs)
                    {
                        // Any loopback address (127.x, ::1) counts as local without comparing
                        // addresses.
                        if (IPAddress.IsLoopback(hostIP))
                        {
                            returnValue = true;
                            break;
                        }
                        foreach (IPAddress localIP in locIPs)
                        {
                            if (hostIP.Equals(localIP))
                            {
                                returnValue = true;
                            }
                        }

                        if (returnValue)
                        {
                            break;
                        }
                    }
                    // Reached only when DNS succeeds; a SocketException returns false without
                    // caching, so the host is retried next time.
                    _localIPAddressCache.Add(host, returnValue);
                }
            }
            catch (SocketException)
            {
            }

            return returnValue;
        }
    }
}
