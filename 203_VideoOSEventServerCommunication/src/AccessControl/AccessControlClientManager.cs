using System;
using System.Collections.Generic;

using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// Manager to handle "caching" of the Access Control Client objects
    /// </summary>
    public class AccessControlClientManager
    {
        /// <summary>
        /// Timeout used for all requests made by the EventServer.
        /// </summary>
        private TimeSpan _defaultRequestTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Retrieve an Access Control service client for specified server Id. 
        /// </summary>
        /// <param name="serverId">The server id of the event server the client should contact.</param>
        /// <returns>A client for making WCF calls to server.</returns>
        public AccessControlClient GetClient(ServerId serverId)
        {
            // Callers without an explicit timeout share the one-minute client for that server.
            return GetClient(serverId, _defaultRequestTimeout);
        }

        /// <summary>
        /// Retrieve an Access Control service client for specified server Id. 
        /// </summary>
        /// <param name="serverId">The server id of the event server the client should contact.</param>
        /// <param name="requestTimeout">The WCF timeout value to apply to calls made with the WCF client</param>
        /// <returns>A client for making WCF calls to server.</returns>
        public AccessControlClient GetClient(ServerId serverId, TimeSpan requestTimeout)
        {
            lock (_lockObject)
            {
                Dictionary<TimeSpan, AccessControlClient> timeoutDic;
                if (!_clients.TryGetValue(serverId, out timeoutDic))
                {
                    timeoutDic = new Dictionary<TimeSpan, AccessControlClient>();
                    _clients.Add(serverId, timeoutDic);
                }

                AccessControlClient client;
                // Each distinct timeout gets its own cached client, so callers passing many
                // different timeouts grow the cache without bound until Close.
                if (!timeoutDic.TryGetValue(requestTimeout, out client))
                {
                    // Creation runs inside the lock, so a slow service lookup blocks every other
                    // caller of GetClient and Close meanwhile.
                    client = CreateAccessControlClient(serverId, requestTimeout);
                    // A null client is never cached, so the next call for the same server and
                    // timeout tries again instead of reusing a failure.
                    if (client == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }

                    timeoutDic.Add(requestTimeout, client);
                }
                
                return client;
            }
        }

        /// <summary>
        /// Close all connections
        /// </summary>
        public void Close()
        {
            lock (_lockObject)
            {
                foreach (var clientDic in _clients.Values)
                {
                    foreach (var client in clientDic.Values)
                    {
                        client.Dispose();
                    }
                }

                // Clearing after disposal makes later GetClient calls build fresh clients instead
                // of returning disposed ones.
                _clients.Clear();
            }
        }

        private AccessControlClient CreateAccessControlClient(ServerId serverId, TimeSpan requestTimeout)
        {
            VideoOS.Platform.Configuration config = VideoOS.Platform.Configuration.Instance;

            try
            {
                // Lookup registerd services for specified server Id
                List<VideoOS.Platform.Configuration.ServiceURIInfo> serviceUriInfos = config.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                // Only the first registered service and its first address are used; an empty list
                // or empty address array counts as not registered.
                if (serviceUriInfos.Count == 0 || serviceUriInfos[0].UriArray.Count == 0)
                {
                    throw new ServiceNotRegisteredException();
                }

                // The version is passed to the factory along with the address, so the client can
                // be matched to what that event server runs.
                Version version = ServerReceiver.GetEventServerVersion2(serviceUriInfos[0]);
                var client = CreateAccessControlClient(serverId, version, new Uri(serviceUriInfos[0].UriArray[0]), requestTimeout);
                return client;
            }
            catch (CommunicationDRARIVELException cmipEx)
            {
                // Lookup failures are rewrapped so callers only need to handle
                // ServiceNotRegisteredException, with the original kept as the inner exception.
                throw new ServiceNotRegisteredException("Error retrieving registered services", cmipEx);
            }
        }

        /// <summary>
        /// Creates the client for the event server found at the address; a server process with its own clients (the mobile
        /// server) overrides it.
        /// </summary>
        protected virtual AccessControlClient CreateAccessControlClient(ServerId serverId, Version eventServerVersion, Uri uri, TimeSpan requestTimeout)
        {
            return AccessControlClientFactory.Create(serverId, eventServerVersion, uri, requestTimeout);
        }

        // Cache of access control clients. ServerId -> (requestTimeout -> AccesssControlClient)
        private Dictionary<ServerId, Dictionary<TimeSpan, AccessControlClient>> _clients = new Dictionary<ServerId, Dictionary<TimeSpan, AccessControlClient>>();
        private object _lockObject = new object();
    }
}
