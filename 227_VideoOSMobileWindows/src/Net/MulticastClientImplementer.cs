/*
 * Wraps UdpClient as the portable multicast client. The constructor binds to a local endpoint,
 * joins the group on a chosen adapter and keeps the group address for later sends. Receiving
 * follows the BeginReceive then EndReceive pattern, and the sender's endpoint is returned as text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using VideoOS.Mobile.Portable.Net;
using AddressFamily = System.Net.Sockets.AddressFamily;
using IPAddress = VideoOS.Mobile.Portable.Net.IPAddress;

namespace VideoOS.Mobile.Windows.Net
{
    /// <summary>
    /// Implementation of a multicast client using the c# UdpClient class.
    /// </summary>
    public class MulticastClientImplementer : UdpClient, IMulticastClient
    {
        private readonly IPAddress _multicastAddress;

        /// <summary>
        /// The UdpClient is created for the local endpoint's address family, so the group must be
        /// of the same family to be joined.
        /// </summary>
        public MulticastClientImplementer(IPEndPoint localEndPoint, System.Net.IPAddress multicastaddress, int networkAdapterIndex)
            : base(localEndPoint.AddressFamily)
        {
            // Stored in portable form, with any family other than IPv6 recorded as InterNetwork.
            _multicastAddress = new IPAddress
            {
                Address = multicastaddress.ToString(),
                AddressFamily = multicastaddress.AddressFamily == AddressFamily.InterNetworkV6 ? Portable.Net.AddressFamily.InterNetworkV6 : Portable.Net.AddressFamily.InterNetwork,
            };

            ExclusiveAddressUse = false;
            // Address reuse is enabled before Bind, because it must be set on an unbound socket
            // for several clients to share one local port.
            Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

            ExclusiveAddressUse = false;
            Client.Bind(localEndPoint);

            // For families other than IPv4 and IPv6, no group is joined.
            switch (localEndPoint.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                    JoinMulticastGroup(multicastaddress, localEndPoint.Address);
                    // The outgoing interface is given as the adapter index in network byte order,
                    // not as an address.
                    Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, System.Net.IPAddress.HostToNetworkOrder(networkAdapterIndex));
                    break;
                case AddressFamily.InterNetworkV6:
                    //Web Cameras
                    var ipv6MulticastOption = new IPv6MulticastOption(multicastaddress);
                    // IPv6 joins the group by adapter index instead of by local address.
                    JoinMulticastGroup(networkAdapterIndex, ipv6MulticastOption.Group);
                    break;
            }
        }

        public void BeginReceive(AsyncCallback requestCallback, object state)
        {
            base.BeginReceive(requestCallback, state);
        }

        /// <summary>
        /// Sends to the stored group address on the given port.
        /// </summary>
        public void Send(byte[] data, int length, int port)
        {
            base.Send(data, length, _multicastAddress.Address, port);
        }

        public void Send(byte[] data, int length, string ipAddress, int port)
        {
            base.Send(data, length, ipAddress, port);
        }

        /// <summary>
        /// remote receives the sender's endpoint as address:port text, or null when none was
        /// reported.
        /// </summary>
        public byte[] EndReceive(IAsyncResult result, ref string remote)
        {
            IPEndPoint remoteEp = null;
            var data = base.EndReceive(result, ref remoteEp);
            remote = remoteEp != null ? remoteEp.ToString() : null;
            return data;
        }

        public string LocalAddress
        {
            get
            {
                string localAddress = null;
                // Null when the socket has no IP endpoint.
                var localEndPoint = Client.LocalEndPoint as IPEndPoint;
                if (localEndPoint != null)
                    localAddress = localEndPoint.Address.ToString();
                return localAddress;
            }
        }

        public short Ttl
        {
            get
            {
                return base.Ttl;
            }
            set
            {
                base.Ttl = value;
            }
        }

        public IPAddress MulticastAddress
        {
            get
            {
                return _multicastAddress;
            }
        }

        void IMulticastClient.Close()
        {
            // Forwards to UdpClient.Close, which releases the socket.
            Close();
        }
    }
}
