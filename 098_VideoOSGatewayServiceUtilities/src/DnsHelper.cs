using System.Net;

namespace VideoOS.GatewayService.Utilities
{
    public class DnsHelper : IDnsHelper
    {
        /// <summary>
        /// Resolves through DNS and can throw when the name does not resolve.
        /// </summary>
        public string GetDnsHostName(string machineName)
        {
            /* GetHostName can return any DNS name or the NetBIOS name,
             * The correct way is to use GetHostEntry(machineName).HostName */
            return Dns.GetHostEntry(machineName).HostName;
        }
    }
}
