/*
 * Wraps UdpClient as a multicast client bound to one local address and joined to one group on a
 * chosen adapter. The factory parses address strings into endpoints and builds a client. The
 * constructor binds the socket and joins the group. After that, Send without an address goes to
 * the stored group, and EndReceive reports the sender as text. Close through the interface shuts
 * the underlying UdpClient.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace VideoOS.Mobile.Portable.Net
{
    public class MulticastClientImplementer : UdpClient, global::VideoOS.Mobile.Portable.Net.IMulticastClient
    {
        public MulticastClientImplementer(IPEndPoint localEndPoint, System.Net.IPAddress multicastaddress, int networkAdapterIndex) 
            : base(localEndPoint.AddressFamily)
        {
            // Keeps the group as the portable address type; any family other than IPv6 is recorded
            // as InterNetwork.
            MulticastAddress = new VideoOS.Mobile.Portable.Net.IPAddress() {Address = multicastaddress.ToString(), AddressFamily = (multicastaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6) ? global::VideoOS.Mobile.Portable.Net.AddressFamily.InterNetworkV6 : global::VideoOS.Mobile.Portable.Net.AddressFamily.InterNetwork  };
            // Shared address use is allowed, so other sockets may bind the same local endpoint.
            ExclusiveAddressUse = false;
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
            ExclusiveAddressUse = false;
            Client.Bind(localEndPoint);
            // Families other than IPv4 and IPv6 bind without joining any group.
            switch (localEndPoint.AddressFamily)
            {
                case System.Net.Sockets.AddressFamily.InterNetwork:
                    JoinMulticastGroup(multicastaddress, localEndPoint.Address);
                    // Outgoing IPv4 multicast goes through the adapter with this index, passed in
                    // network byte order.
                    Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface,
                        System.Net.IPAddress.HostToNetworkOrder(networkAdapterIndex));
                    break;
                case System.Net.Sockets.AddressFamily.InterNetworkV6:
                    var multicastOption = new IPv6MulticastOption(multicastaddress);
                    // IPv6 joins by adapter index rather than by local address.
                    JoinMulticastGroup(networkAdapterIndex, multicastOption.Group);
                    break;
            }
        }

        #region Overrides of UdpClient

        /// <summary>
        /// Hides the base method so it returns nothing; the result arrives only through the
        /// callback.
        /// </summary>
        public new void BeginReceive(AsyncCallback requestCallback, object state)
        {
            base.BeginReceive(requestCallback, state);
        }

        /// <summary>
        /// Sends to the stored multicast group, so callers give only the port.
        /// </summary>
        public void Send(byte[] data, int length, int port)
        {
            base.Send(data, length, MulticastAddress.Address, port);
        }

        public new void Send(byte[] data, int length, string ipAddress, int port)
        {
            base.Send(data, length, ipAddress, port);
        }

        /// <summary>
        /// Converts the sender endpoint to its address-and-port text; remote becomes null if no
        /// endpoint was set.
        /// </summary>
        public byte[] EndReceive(IAsyncResult result, ref string remote)
        {
            System.Net.IPEndPoint ep = null;
            var result2 = base.EndReceive(result, ref ep);
            remote = ep?.ToString();
            return result2;
        }

        #region Overrides of UdpClient
        public new short Ttl
        {
            get { return base.Ttl; }
            set { base.Ttl = value; }
        }
        #endregion

        #endregion

        #region Implementation of IMulticastClient

        /// <summary>
        /// Null when the socket has no IP endpoint, otherwise the bound address without its port.
        /// </summary>
        public string LocalAddress
        {
            get
            {
                string localIp = null;
                if (Client.LocalEndPoint is IPEndPoint endPoint)
                {
                    localIp = endPoint.Address.ToString();
                }
                return localIp;
            }
        }

        public global::VideoOS.Mobile.Portable.Net.IPAddress MulticastAddress { get;}

        void IMulticastClient.Close()
        {
           Close();
        }

#endregion
    }

    public class MulticastClientFactory : IMulticastClientFactory
    {
        public IMulticastClient CreateMulticastClient(string ipAddress, string multicastAddress, int index)
        {
            return CreateMulticastClient(ipAddress, 0, multicastAddress, index);
        }

        /// <summary>
        /// Parse throws FormatException for malformed strings, so bad input fails before any socket
        /// exists.
        /// </summary>
        public IMulticastClient CreateMulticastClient(string ipAddress, int port, string multicastAddress, int index)
        {
            var localEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(ipAddress), port);
            var multicastIpAddress = System.Net.IPAddress.Parse(multicastAddress);

            return new MulticastClientImplementer(localEndPoint, multicastIpAddress, index);
        }

        public static IMulticastClientFactory Instance { get; } = new MulticastClientFactory();
    }
}
