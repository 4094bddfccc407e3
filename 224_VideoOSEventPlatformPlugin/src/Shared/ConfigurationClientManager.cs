/*
 * Keeps one configuration client per server, created on demand from the server's registered event
 * server address. A client that is closed, closing or faulted is replaced, and a newly created one
 * is opened before it is returned. Every access to the cache happens under one lock, so concurrent
 * callers share a single client per server.
 */
using VideoOS.Event.PlatformPlugin.Shared.AlarmClient;
using VideoOS.Platform;
using System.ServiceModel;
using System.Collections.Generic;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    public class ConfigurationClientManager
    {
        /// <summary>
        /// Returns the configuration client for the specified server
        /// </summary>
        public IConfigurationClient GetConfigurationClient(ServerId serverId)
        {
            IConfigurationClient client;
            lock (_lockObject)
            {
                if (!_clients.ContainsKey(serverId))
                {
                    IConfigurationClient configurationClient = CreateConfigurationClient(serverId);
                    if (configurationClient == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, configurationClient);
                }
                else
                {
                    client = _clients[serverId];
                    if (client.State == CommunicationState.Closed || client.State == CommunicationState.Closing || client.State == CommunicationState.Faulted)
                    {
                        _clients.Remove(serverId);
                        IConfigurationClient configurationClient = CreateConfigurationClient(serverId);
                        if (configurationClient == null)
                        {
                            throw new ServiceNotRegisteredException();
                        }
                        _clients.Add(serverId, configurationClient);
                    }
                }
                // Both paths end here; only a client still in the Created state is opened, so a
                // client already open is returned as it is.
                client = _clients[serverId];
                if (client.State == CommunicationState.Created)
                {
                    client.OpenClient();
                }
                return client;
            }
        }

        // Closes all created clients
        public void Close()
        {
            lock (_lockObject)
            {
                foreach (IConfigurationClient client in _clients.Values)
                {
                    client.Close();
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Uses the first registered event server service and its first URI; the client version
        /// falls back to 1 when none is reported. An error reading the registrations is rethrown as
        /// ServiceNotRegisteredException, with the original kept as its inner exception.
        /// </summary>
        private IConfigurationClient CreateConfigurationClient(ServerId serverId)
        {
            Configuration config = Configuration.Instance;
            List<Configuration.ServiceURIInfo> registeredServices;

            try
            {
                registeredServices = config.GetRegisteredServiceUriInfo(VideoOS.Common.Services.ServiceTypes.ServiceType_EventServerService, serverId);
                if (registeredServices.Count == 0 || registeredServices[0].UriArray.Count == 0)
                {
                    throw new ServiceNotRegisteredException();
                }

                int? eventServerVersion = ServerReceiver.GetEventServerVersion(registeredServices[0]);
                return _clientFactory.Create(serverId, registeredServices[0].UriArray[0], eventServerVersion.HasValue ? eventServerVersion.Value : 1);
            }
            catch (CommunicationDRARIVELException e)
            {
                throw new ServiceNotRegisteredException("Error retrieving registered services", e);
            }
        }
        private Dictionary<ServerId, IConfigurationClient> _clients = new Dictionary<ServerId, IConfigurationClient>();
        private object _lockObject = new object();
        private ConfigurationClientFactory _clientFactory = new ConfigurationClientFactory();
    }
}
