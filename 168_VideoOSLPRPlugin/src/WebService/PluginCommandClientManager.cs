/*
 * Lazily creates and caches one client for the first event server registered for the current site.
 * GetClient builds the client on first use under a lock and returns the same instance afterwards;
 * Close closes it. Lookup failures surface as ServiceFaultException with an error code, and
 * nothing is cached when they happen.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Plugin.WebService
{
    public class PluginCommandClientManager
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This method throws an exception, so FxCop also won't allow it to be a property.")]
        public PluginCommandClientWrapper GetClient()
        {
            // Double-checked: the outer test skips the lock once a client exists, and the inner
            // test stops two threads that both saw null from creating two clients.
            if (_pluginCommandClient == null)
            {
                lock (_clientLock)
                {
                    if (_pluginCommandClient == null)
                    {
                        ServiceURIInfo? eventServerServiceUriInfo = null;
                        try
                        {
                            var infoList = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(Constants.EventServerServiceType, EnvironmentManager.Instance.CurrentSite.ServerId);
                            foreach (ServiceURIInfo info in infoList)
                            {
                                // Registered entries without any URI are skipped; the first entry
                                // that has one wins.
                                if (info.UriArray.Count > 0)
                                {
                                    eventServerServiceUriInfo = info;
                                    break;
                                }
                            }
                        }
                        catch (CommunicationDRARIVELException ex)
                        {
                            // Registry communication failures become
                            // EventServerCommunicationError, with the original exception kept as
                            // the inner exception.
                            throw new ServiceFaultException(ErrorCode.EventServerCommunicationError, "GetRegisteredServiceUriInfo", ex);
                        }

                        if (!eventServerServiceUriInfo.HasValue)
                        {
                            // No event server with a URI gives EventServerNotRegistered, and no client is
                            // cached, so the next call tries again.
                            throw new ServiceFaultException(ErrorCode.EventServerNotRegistered, "GetRegisteredServiceUriInfo", null);
                        }

                        // Uses the first URI of the chosen entry and the current site's server id.
                        _pluginCommandClient = new PluginCommandClientWrapper(EnvironmentManager.Instance.CurrentSite.ServerId, new Uri(eventServerServiceUriInfo.Value.UriArray[0]));
                    }
                }
            }
            return _pluginCommandClient;
        }

        public void Close()
        {
            // The field is not cleared, so a GetClient call after Close returns this same wrapper
            // instead of building a new one.
            if (_pluginCommandClient != null)
                _pluginCommandClient.Close();
        }

        private PluginCommandClientWrapper _pluginCommandClient;
        private readonly object _clientLock = new object();
    }
}
