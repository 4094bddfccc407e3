/*
 * Parses address strings and builds MulticastClientImplementer sockets bound on a local address
 * for a multicast group and an adapter index.
 */
using System.Net;
using VideoOS.Mobile.Portable.Net;
using IPAddress = System.Net.IPAddress;

namespace VideoOS.Mobile.Windows.Net
{
    /// <summary>
    /// Factory class to create our implementation of a multicast client.
    /// </summary>
    public class MulticastClientFactory : IMulticastClientFactory
    {        
        /// <summary>
        /// IPAddress.Parse throws FormatException for text that is not an IP address, so bad input
        /// fails before any socket is created.
        /// </summary>
        public IMulticastClient CreateMulticastClient(string ipAddress, string multicastAddress, int index)
        {
            var localIpAddress = IPAddress.Parse(ipAddress);
            var localEndPoint = new IPEndPoint(localIpAddress, 0); // random port is chosen for that endpoint address.

            var remoteAddress = IPAddress.Parse(multicastAddress);

            return new MulticastClientImplementer(localEndPoint, remoteAddress, index);
        }

        /// <summary>
        /// Works like the other overload but binds the given local port, which several clients can
        /// share because the client enables address reuse.
        /// </summary>
        public IMulticastClient CreateMulticastClient(string ipAddress, int port, string multicastAddress, int index)
        {
            var localIpAddress = IPAddress.Parse(ipAddress);
            var localEndPoint = new IPEndPoint(localIpAddress, port);

            var remoteAddress = IPAddress.Parse(multicastAddress);
            return new MulticastClientImplementer(localEndPoint, remoteAddress,  index);
        }
    }
}
