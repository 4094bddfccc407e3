/*
 * Caches one client per server and request timeout, creating each on first request through the
 * derived CreateClient and returning the same object afterwards. The address is the first URI
 * registered for the event server service type on that server. All cache access happens under
 * _lock. Close disposes every cached client and empties the cache, so later requests build new
 * clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication
{
    public abstract class ClientManagerBase<T> : IClientManagerBase<T> where T : IClientBase
    {
        /// <summary>
        /// The outer key is the server and the inner key the request timeout; GetClient(s) and
        /// GetClient(s, 30 seconds) therefore yield two separate clients for s.
        /// </summary>
        private Dictionary<ServerId, Dictionary<TimeSpan, T>> _cachedClients = new Dictionary<ServerId, Dictionary<TimeSpan, T>>();
        private object _lock = new object();
        private readonly TimeSpan DEFAULT_REQUEST_TIMEOUT = TimeSpan.FromMinutes(1.0);

        /// <summary>
        /// Create the client
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="requestTimeout"></param>
        /// <param name="uri"></param>
        protected abstract T CreateClient(ServerId serverId, TimeSpan requestTimeout, Uri uri);

        /// <summary>
        /// Gets the client.
        /// </summary>
        /// <returns>TRepositoryClient.</returns>
        public T GetClient(ServerId serverId)
        {
            return GetClient(serverId, DEFAULT_REQUEST_TIMEOUT);
        }

        /// <summary>
        /// Gets the client.
        /// </summary>
        /// <returns>TRepositoryClient.</returns>
        public T GetClient(ServerId serverId, TimeSpan requestTimeout)
        {
            lock (_lock)
            {
                if (!_cachedClients.TryGetValue(serverId, out var regionClientMap))
                {
                    regionClientMap = new Dictionary<TimeSpan, T>();
                    _cachedClients.Add(serverId, regionClientMap);
                }

                // If the registration check or CreateClient throws, nothing is added to the inner
                // map, and the next call for that pair tries again.
                if (!regionClientMap.TryGetValue(requestTimeout, out var client))
                {
                    var serviceUriInfo = Configuration.Instance.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                    if (serviceUriInfo == null || serviceUriInfo.Count == 0 || serviceUriInfo[0].UriArray == null || serviceUriInfo[0].UriArray.Count == 0)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    client = CreateClient(serverId, requestTimeout, new Uri(serviceUriInfo[0].UriArray[0]));
                    regionClientMap.Add(requestTimeout, client);
                }

                return client;
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                // ToList collects all pairs before disposing, since the dictionaries are cleared
                // right after.
                _cachedClients.SelectMany(x => x.Value).ToList().ForEach(x => x.Value.Dispose());
                _cachedClients.Clear();
            }
        }
    }
}
