/*
 * Lazily creates one plugin command client for the current site's event server and caches it
 * behind a lock, so concurrent callers share a single instance. On first access the Client getter
 * looks up the registered service URIs for a fixed service type and uses the first URI of the
 * first entry that has any. Close closes the cached client and clears it, so the next access
 * builds a new one. A communication failure during lookup, or no entry with a URI, surfaces as a
 * ServiceFaultException.
 */
using System;
using System.Linq;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Management.Server.ConfigurationApi.LprClient
{
    /// <summary>
    /// A factory for the plugin commandClient.
    /// </summary>
    public class PluginCommandClientProvider : IPluginCommandClientProvider
    {
        private readonly object _clientLock = new object();
        private PluginCommandClientWrapper _pluginCommandClient;
        public PluginCommandClientWrapper Client
        {
            get
            {
                lock (_clientLock)
                {
                    if (_pluginCommandClient == null)
                    {
                        // Creation runs inside the lock, so two threads cannot both build a
                        // client; if GetClient throws, the field stays null and the next access
                        // retries.
                        _pluginCommandClient = GetClient();
                    }
                    return _pluginCommandClient;
                }
            }
        }

        public void Close()
        {
            lock (_clientLock)
            {
                if (_pluginCommandClient != null)
                {
                    _pluginCommandClient.Close();
                    // Clearing the field after closing stops Client from handing out a closed
                    // instance and forces a rebuild on next use.
                    _pluginCommandClient = null;
                }
            }
        }

        private static readonly Guid EventServerServiceType = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        private static PluginCommandClientWrapper GetClient()
        {
            ServiceURIInfo? service = null;
            // A lookup failure is rethrown as EventServerCommunicationError, while a registered service with
            // no URI is reported below as EventServerNotRegistered.
            try
            {
                service = FindService(VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo
                    (EventServerServiceType, EnvironmentManager.Instance.CurrentSite.ServerId));
            }
            catch (CommunicationDRARIVELException ex)
            {
                throw new ServiceFaultException(ErrorCode.EventServerCommunicationError, "GetRegisteredServiceUriInfo", ex);
            }

            if (service == null)
                throw new ServiceFaultException(ErrorCode.EventServerNotRegistered, "GetRegisteredServiceUriInfo", null);
            return new PluginCommandClientWrapper(
                EnvironmentManager.Instance.CurrentSite.ServerId,
                new Uri(service.Value.UriArray[0]));
        }

        private static ServiceURIInfo? FindService(System.Collections.Generic.IEnumerable<ServiceURIInfo> services)
        {
            foreach (var service in services)
            {
                // Entries with an empty UriArray are skipped, which guarantees UriArray[0] exists
                // when the client is constructed.
                if (service.UriArray.Any())
                    return service;
            }
            return null;
        }
    }
}
