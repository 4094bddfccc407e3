/*
 * Keeps one multicast client per local unicast address, keyed by the address string, and hands the
 * clients out as a snapshot list. GetClients enumerates the current interfaces and creates a
 * client for each unseen address. RemoveNetworkInterface and ClearNetworkInterfaces drop entries
 * and close their clients. The lock guards only the dictionary; client creation, closing and
 * logging run outside it.
 */
namespace VideoOS.Mobile.Portable.Net
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Log;
    using Upnp;

    public class MulticastClientProvider : IMulticastClientProvider
    {
        private readonly INetworkInterface _networkInterface;
        private readonly Func<NetworkInterfaceProperties, string> _multicastGroupProvider;

        /// <summary>
        /// Keys are address strings from NetworkInterfacesImplementer, so one adapter with several
        /// addresses gets several entries.
        /// </summary>
        private readonly Dictionary<string, IMulticastClient> _clients = new Dictionary<string, IMulticastClient>();
        private readonly object _lockObject = new object();

        public MulticastClientProvider(Func<NetworkInterfaceProperties, string> multicastGroupProvider)
        {
            _multicastGroupProvider = multicastGroupProvider;
            _networkInterface = new NetworkInterfacesImplementer();
        }

        /// <summary>
        /// New adapters are added on every call, but adapters that have gone away are never removed
        /// here. The returned list is a snapshot, so it does not change if clients are added or removed later.
        /// </summary>
        public IEnumerable<IMulticastClient> GetClients()
        {
            foreach (var item in _networkInterface.GetAllNetworkInterfaces())
            {
                if (IsNetworkInterfaceAdded(item))
                {
                    continue;
                }

                AddNetworkInterface(item);
            }

            lock (_lockObject)
            {
                return new List<IMulticastClient>(_clients.Values);
            }
        }

        public void RemoveNetworkInterface(IMulticastClient multicastClient)
        {
            lock (_lockObject)
            {
                if (_clients.ContainsValue(multicastClient))
                {
                    // When no pair matches, FirstOrDefault gives a default pair whose Key is null,
                    // which the check below skips.
                    var kvp = _clients.FirstOrDefault(p => p.Value == multicastClient);

                    if (kvp.Key != null)
                        _clients.Remove(kvp.Key);
                }
            }

            // Null arrives from AddNetworkInterface when the factory threw before a client
            // existed; closing runs outside the lock.
            if (multicastClient != null)
            {
                try
                {
                    CloseClient(multicastClient);
                }
                catch (Exception e)
                {
                    Logger.Instance.Log(LogContent.Error, $"{nameof(MulticastClientProvider)}.{nameof(RemoveNetworkInterface)}", e.Message);
                }
            }
        }

        private void CloseClient(IMulticastClient multicastClient)
        {
            multicastClient.Close();

            // Close runs first, then Dispose if the client supports it, as the implementer does
            // through UdpClient.
            if (multicastClient is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

        private bool IsNetworkInterfaceAdded(NetworkInterfaceProperties networkInterface)
        {
            var result = false;

            lock (_lockObject)
            {
                // Only presence is checked under the lock, so a second caller can reach
                // AddNetworkInterface for the same key before the first caller stores it.
                result = _clients.ContainsKey(networkInterface.Address.Address);
            }

            return result;
        }

        private void  AddNetworkInterface(NetworkInterfaceProperties networkInterface)
        {
            IMulticastClient client = null;

            try
            {
                var multicastGroup = _multicastGroupProvider(networkInterface);

                client = MulticastClientFactory.Instance.CreateMulticastClient(
                    networkInterface.Address.Address, multicastGroup, networkInterface.Index);

                // Sets the packet time-to-live to 4 before the client is stored and shared.
                client.Ttl = 4;

                lock (_lockObject)
                {
                    // If the key is already present, Add throws and the catch closes the new
                    // client, leaving the stored one in place.
                    _clients.Add(networkInterface.Address.Address, client);
                }
            }
            catch (Exception e)
            {
                RemoveNetworkInterface(client);

                Logger.Instance.Log(LogContent.Error,
                    $"{nameof(MulticastClientProvider)}.{nameof(AddNetworkInterface)}", e.Message);
            }
        }

        /// <summary>
        /// Copies the values first because each removal changes the dictionary, which cannot be
        /// altered while it is enumerated.
        /// </summary>
        public void ClearNetworkInterfaces()
        {
            List<IMulticastClient> clients;
            lock (_lockObject)
            {
                clients = new List<IMulticastClient>(_clients.Values);
            }

            foreach (var client in clients)
            {
                RemoveNetworkInterface(client);
            }
        }
    }
}
