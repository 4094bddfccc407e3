// Stand-in for MdnsProvider, the native mDNS resolver that VideoOS.WebRTC calls for ".local" host
// names in browser ICE candidates. Resolves through the operating system's name service (which
// answers ".local" names where an mDNS resolver is installed) and returns the first IPv4 address
// as text, or an empty string.
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace MdnsProvider
{
    public class NativeMdnsResolver
    {
        public string ResolveMdns(string hostName)
        {
            try
            {
                var address = Dns.GetHostAddresses(hostName).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                return address?.ToString() ?? string.Empty;
            }
            catch (SocketException)
            {
                return string.Empty;
            }
        }
    }
}
