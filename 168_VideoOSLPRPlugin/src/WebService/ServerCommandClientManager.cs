/*
 * Caches one command client per LPR server, keyed by the server's instance Guid, behind a single
 * lock. When no client is cached, the Guid overload looks the server up among the current site's
 * registered LPR services, while the ServiceURIInfo overload builds the client from the given
 * entry directly. Both overloads share the cache, so whichever runs first for an instance decides
 * the URI used. Clear forgets the clients without closing them; Close closes them but keeps them
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Plugin.WebService
{
    public class ServerCommandClientManager
    {
        public ServerCommandClientWrapper GetClient(Guid serverId)
        {
            ServerCommandClientWrapper serverCommandClient;
            // The registry lookup runs while the lock is held, so other callers wait for it even
            // when their own client is already cached.
            lock (_lockObject)
            {
                if (!_serverCommandClients.TryGetValue(serverId, out serverCommandClient))
                {
                    ServiceURIInfo? eventServerServiceUriInfo = null;
                    try
                    {
                        var infoList = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(Constants.LPRServerServiceType, EnvironmentManager.Instance.CurrentSite.ServerId);
                        foreach (ServiceURIInfo info in infoList)
                        {
                            // Matches on the instance Guid and needs at least one URI; the first
                            // match wins.
                            if (info.UriArray.Count > 0 && info.Instance == serverId)
                            {
                                eventServerServiceUriInfo = info;
                                break;
                            }
                        }
                    }
                    catch (CommunicationDRARIVELException ex)
                    {
                        // Registry communication failures are reported with the
                        // EventServerCommunicationError code, and an absent server gives
                        // LPRServerNotRegistered; nothing is cached in either case.
                        throw new ServiceFaultException(ErrorCode.EventServerCommunicationError, "GetRegisteredServiceUriInfo", ex);
                    }

                    if (!eventServerServiceUriInfo.HasValue)
                    {
                        throw new ServiceFaultException(ErrorCode.LPRServerNotRegistered, "GetRegisteredServiceUriInfo", null);
                    }

                    serverCommandClient = new ServerCommandClientWrapper(new Uri(eventServerServiceUriInfo.Value.UriArray[0]));
                    _serverCommandClients.Add(serverId, serverCommandClient);
                }
            }
            return serverCommandClient;
        }

        public ServerCommandClientWrapper GetClient(ServiceURIInfo serviceInfo)
        {
            ServerCommandClientWrapper serverCommandClient;
            lock (_lockObject)
            {
                if (!_serverCommandClients.TryGetValue(serviceInfo.Instance, out serverCommandClient))
                {
                    // No registry check is made here: the entry must have at least one URI, and
                    // its first one is used.
                    serverCommandClient = new ServerCommandClientWrapper(new Uri(serviceInfo.UriArray[0]));
                    _serverCommandClients.Add(serviceInfo.Instance, serverCommandClient);
                }
            }
            return serverCommandClient;
        }

        public void Clear()
        {
            lock (_lockObject)
            {
                // Clients are dropped without Close being called on them.
                _serverCommandClients.Clear();
            }
        }

        public void Close()
        {
            lock (_lockObject)
            {
                // Clients are closed but stay in the cache, so later GetClient calls return them.
                foreach (ServerCommandClientWrapper serverCommandClient in _serverCommandClients.Values)
                {
                    serverCommandClient.Close();
                }
            }
        }

        private readonly Dictionary<Guid, ServerCommandClientWrapper> _serverCommandClients = new Dictionary<Guid, ServerCommandClientWrapper>();
        private readonly object _lockObject = new object();
    }
}
