/*
 * Keeps one multicast client for each local interface address, bound to port 1900 and joined to
 * the SSDP group, and hands every received datagram to the discovery protocol object for
 * answering. Start brings the set of clients in line with the current interfaces, and Stop removes
 * every client. Each new client sends an announce, and each removed client sends a byebye before
 * it is closed. The shared client map is guarded by one lock. Callers copy it under the lock and
 * then do the network work outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Net;

namespace VideoOS.Mobile.UPNP.DeviceDiscoveryService
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class DiscoverableService : IDiscoverableService
    {
        private const int MaxInputMsgLength = 1024;
        private readonly IDiscoveryProtocol _ssdp;
        /// <summary>
        /// Keyed by interface address string. Start/Stop and receive callbacks can run on different
        /// threads, so it is only read or changed while holding _lockObject.
        /// </summary>
        private readonly Dictionary<string, IMulticastClient> _dictionary = new Dictionary<string, IMulticastClient>();
        private readonly object _lockObject = new object();
        private readonly INetworkInterface _iNetworkInterfaceProvider;
        private readonly IMulticastClientFactory _iMulticastClientFactory;
        /// <summary>
        /// Set once, so a second Dispose call, or the finalizer after an explicit Dispose, does not
        /// run Stop again.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Construct ssdp protocol client.
        /// </summary>
        /// <param name="iDiscoveryProtocol">Discover protocol, SSDP</param>
        /// <param name="iNetworkInterfaceProvider">Interface for providing interface IP addresses.</param>
        /// <param name="iMulticastClientFactory">Interface for making interface UdpClients.</param>
        /// <remarks>Look Start method for default values needed to start listening the multicast requests</remarks>
        public DiscoverableService(IDiscoveryProtocol iDiscoveryProtocol, INetworkInterface iNetworkInterfaceProvider = null, IMulticastClientFactory iMulticastClientFactory = null)
        {
            _ssdp = iDiscoveryProtocol;
            // Null arguments fall back to the default interface provider and client factory.
            _iNetworkInterfaceProvider = iNetworkInterfaceProvider ?? new NetworkInterfacesImplementer();
            _iMulticastClientFactory = iMulticastClientFactory ?? MulticastClientFactory.Instance;
        }

        /// <summary>
        /// External web path for device.xml. For example: http://127.0.0.1:12451/path/to/device.xml
        /// </summary>
        public string ExternalHttpPath { get; set; }
       
        /// <summary>
        /// Port number http https service is running on
        /// </summary>
        public ushort ExternalHttpPort { get; set; }
      
        /// <summary>
        /// Start accepting SSDP requests
        /// </summary>
        public void Start()
        {
            // Calling Start again also works as a refresh: addresses still present get a fresh
            // client and addresses that are gone are removed.
            UpdateNetworkAdapters();
        }

        /// <summary>
        /// Stop listening an clean up
        /// </summary>
        public void Stop()
        {
            ClearNetworkInterfaces();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Private methods

        /// <summary>
        /// Reconciles clients with interfaces. For example, with clients for A and B and current
        /// interfaces B and C: B and C are added (B's client is replaced), A stays in the snapshot,
        /// and A is removed with a byebye. An exception stops the rest of the pass and is only
        /// logged.
        /// </summary>
        private void UpdateNetworkAdapters()
        {
            try
            {
                Dictionary<string, IMulticastClient> udpClientDictionary;
                lock (_lockObject)
                {
                    // The copy lets the lock be released before any sockets are created or packets
                    // sent.
                    udpClientDictionary = new Dictionary<string, IMulticastClient>(_dictionary);
                }

                foreach (var ipAddress in _iNetworkInterfaceProvider.GetAllNetworkInterfaces())
                {
                    if (udpClientDictionary.ContainsKey(ipAddress.Address.Address))
                    {
                        udpClientDictionary.Remove(ipAddress.Address.Address);
                    }
                    AddNetworkInterface(ipAddress.Address, ipAddress.Index);
                }

                foreach (var client in udpClientDictionary)
                {
                    RemoveNetworkInterface(client.Value);
                }
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// Snapshots the clients under the lock. RemoveNetworkInterface takes the same lock itself
        /// and sends packets, so it is called outside it.
        /// </summary>
        private void ClearNetworkInterfaces()
        {
            List<IMulticastClient> list;
            lock (_lockObject)
            {
                list = new List<IMulticastClient>(_dictionary.Values);
            }

            foreach (var client in list)
            {
                RemoveNetworkInterface(client);
            }
        }

        private void AddNetworkInterface(VideoOS.Mobile.Portable.Net.IPAddress ipAddress, int index)
        {
            IMulticastClient udpClient = null;
            try
            {
                var localAddress = new IPEndPoint(System.Net.IPAddress.Parse(ipAddress.Address), 1900);

                var multicastAddress = ipAddress.AddressFamily == AddressFamily.InterNetwork
                        ? "239.255.255.250"
                        : "[FF02::C]";

                udpClient = _iMulticastClientFactory.CreateMulticastClient(ipAddress.Address, 1900, multicastAddress, index);

                udpClient.Ttl = _ssdp.PacketTtl;

                IMulticastClient oldMulticastClient = null;
                lock (_lockObject)
                {
                    if (_dictionary.ContainsKey(ipAddress.Address))
                    {
                        oldMulticastClient = _dictionary[ipAddress.Address];
                    }

                    // The new client takes the address slot under the lock. Any previous client is
                    // kept aside so it can be closed only after the new one is receiving and
                    // announced.
                    _dictionary[ipAddress.Address] = udpClient;
                }

                // Start multicast receiving
                udpClient.BeginReceive(RequestCallback, udpClient);

                // Annoonce to network also old device has existes
                SendMulticastAnnounce(udpClient, false);
                // Does nothing when no client was registered for this address before.
                CloseClient(oldMulticastClient);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so one bad interface does not abort the loop
                // in UpdateNetworkAdapters.
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        private void RequestCallback(IAsyncResult result)
        {
            try
            {
                // AsyncState is the client that was passed to BeginReceive, so each client's
                // callbacks keep working on that client.
                var client = (IMulticastClient)result.AsyncState;

                string senderString = null;
                var data = client.EndReceive(result, ref senderString);
                // Expects "address:port". The port follows the last colon, so IPv6 addresses with
                // colons (optionally in brackets) parse too. An unparsable sender leaves endPoint null.
                var separator = senderString.LastIndexOf(':');
                IPEndPoint endPoint = null;
                if (separator > 0 &&
                    System.Net.IPAddress.TryParse(senderString.Substring(0, separator).Trim('[', ']'), out var ip) &&
                    int.TryParse(senderString.Substring(separator + 1), out var port))
                {
                    endPoint = new IPEndPoint(ip, port);
                }

                // Restart receiving
                client.BeginReceive(RequestCallback, client);

                // Receiving is re-armed before processing, so the next datagram can arrive while
                // this one is handled.
                if (data != null)
                {
                    ProcessData(data, client, endPoint);
                }
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
                // Any failure, including a failed EndReceive, tries to keep the receive loop alive
                // for this client.
                RestartReceive(result.AsyncState as IMulticastClient);
            }
        }

        private void RestartReceive(IMulticastClient client)
        {
            lock (_lockObject)
            {
                // Clients that have been removed or replaced are not re-armed, which ends their
                // receive loop.
                if (client == null || !_dictionary.ContainsValue(client))
                {
                    return;
                }
            }

            try
            {
                client.BeginReceive(RequestCallback, client);
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        /// Looks the client up by value because callers hold the client, not its key. The byebye
        /// and close still happen when the client was not in the map, as with clients from
        /// UpdateNetworkAdapters' snapshot.
        /// </summary>
        private void RemoveNetworkInterface(IMulticastClient udpClient)
        {
            lock (_lockObject)
            {
                if (_dictionary.ContainsValue(udpClient))
                {
                    var deviceDiscoveryClient = _dictionary.FirstOrDefault(p => p.Value == udpClient);
                    // FirstOrDefault yields a default pair with a null key when nothing matches.
                    if (deviceDiscoveryClient.Key != null)
                    {
                        _dictionary.Remove(deviceDiscoveryClient.Key);
                    }
                }
            }

            if (udpClient != null)
            {
                try
                {
                    SendMulticastAnnounce(udpClient, true);
                    CloseClient(udpClient);
                }
                catch (Exception ex)
                {
                    Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }
        }

        private void CloseClient(IMulticastClient udpClient)
        {
            if (udpClient != null)
            {
                udpClient.Close();
                // Close runs first; Dispose is called only when the client type also implements
                // IDisposable.
                if (udpClient is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns false after logging a failure. A failed byebye therefore does not stop the
        /// client from being closed.
        /// </summary>
        private bool SendMulticastAnnounce(IMulticastClient udpClient, bool isByeBye)
        {
            try
            {
                _ssdp.AnouncePacket(udpClient, isByeBye);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
                return false;
            }
        }

        private void ProcessData(byte[] data, IMulticastClient client, IPEndPoint endPoint)
        {
            // The whole datagram is decoded as UTF-8 before the protocol parses it.
            var requestMessageString = System.Text.Encoding.UTF8.GetString(data);

            try
            {
                _ssdp.ProcessRequest(client, requestMessageString, endPoint);
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        ~DiscoverableService()
        {
            // Passes true, so Stop also runs from the finalizer and sends byebye on any clients
            // still registered.
            Dispose(true);
        }

        /// <summary>
        /// Runs Stop only when disposing is true, and only the first time.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Stop();
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
