/*
 * Builds the status retriever for one remote server by looking up its registered event server
 * service and choosing a protocol from the version stored in that service's custom data. Servers
 * newer than 25.1 get a StatusCommandRemoteStatusRetriever, which pairs a
 * StatusCommandToken2Client with a token retriever built from the child site's server addresses.
 * Older servers get an InterCommunicationRemoteStatusRetriever over an opened intercommunication
 * client. Lookup failures return null instead of throwing, and the clients created here pass to
 * the returned retriever, which closes them on Dispose.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Registration;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using VideoOS.EventServer.Shared;

namespace VideoOS.EventServer.Maps.Infrastructure.InterCommunication
{
    public class RemoteStatusRetrieverFactory : IRemoteStatusRetrieverFactory
    {
        private readonly IRegisteredServicesProvider _registeredServicesProvider;
        private readonly IChildSitesProvider _childSitesProvider;
        private readonly IIntercommunicationCommandClientFactory _intercommunicationCommandClientFactory;
        private readonly IStatusCommandToken2ClientFactory _statusCommandToken2ClientFactory;
        private readonly IXpcoTokenRetrieverFactory _xpcoTokenRetrieverFactory;
        private readonly ILogger _log;
        /// <summary>
        /// Set after the first of the two registration messages is logged and never reset, so this
        /// factory instance logs at most one of them, whichever server it concerns; the child site
        /// warnings below are not limited this way.
        /// </summary>
        private bool _errorWritten;
        /// <summary>
        /// Used only on the intercommunication path for servers at version 25.1 or older.
        /// </summary>
        private readonly TimeSpan _bindingTimeout = TimeSpan.FromSeconds(30);
        
        public RemoteStatusRetrieverFactory(
            IRegisteredServicesProvider registeredServicesProvider, 
            IChildSitesProvider childSitesProvider, 
            IIntercommunicationCommandClientFactory intercommunicationCommandClientFactory, 
            IStatusCommandToken2ClientFactory statusCommandToken2ClientFactory,
            IXpcoTokenRetrieverFactory xpcoTokenRetrieverFactory,
            ILogger log)
        {
            _registeredServicesProvider = registeredServicesProvider ?? throw new ArgumentNullException(nameof(registeredServicesProvider));
            _childSitesProvider = childSitesProvider ?? throw new ArgumentNullException(nameof(childSitesProvider));
            _intercommunicationCommandClientFactory = intercommunicationCommandClientFactory ?? throw new ArgumentNullException(nameof(intercommunicationCommandClientFactory));
            _statusCommandToken2ClientFactory = statusCommandToken2ClientFactory ?? throw new ArgumentNullException(nameof(statusCommandToken2ClientFactory));
            _xpcoTokenRetrieverFactory = xpcoTokenRetrieverFactory ?? throw new ArgumentNullException(nameof(xpcoTokenRetrieverFactory));
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public IRemoteStatusRetriever Create(Guid ServerId)
        {
            var registeredServiceInfo = _registeredServicesProvider.GetServiceInfo(ServerId, ServiceTypes.ServiceTypeEventServerService);
            
            if (registeredServiceInfo == null || registeredServiceInfo.Length == 0)
            {
                if (!_errorWritten)
                {
                    _log.LogInformation(
                        $"Unable to pre-fetch status for serverID: {ServerId}, because no event server is registered on the slave server.");
                    _errorWritten = true;
                }
                return null;
            }

            // Only the first registered service and its first URI are used; any further entries
            // are ignored.
            if (registeredServiceInfo[0].Uris.Count == 0)
            {
                if (!_errorWritten)
                {
                    _log.LogInformation(
                        $"Unable to pre-fetch status for serverID: {ServerId}, because no slave server address exists.");
                    _errorWritten = true;
                }
                return null;
            }

            string uri = registeredServiceInfo[0].Uris[0];

            var version = EventServerCustomData.GetEventServerVersion(registeredServiceInfo[0].CustomData);
            IXpcoTokenRetriever xpcoTokenProvider = null;

            // Selects the token-based protocol for versions after 25.1. For example, 25.2 and 26.0
            // take this branch, while 25.1 and 24.3 fall through to the intercommunication client
            // below.
            if (version.Major > 25 || (version.Major == 25 && version.Minor > 1))
            {
                var site = _childSitesProvider.GetGhildSite(ServerId);

                if (site == null)
                {
                    _log.LogWarning("Unable to fetch status for serverID: {ServerId}, because the child site is unknown.", ServerId);
                    return null;
                }

                // The token retriever receives every address of the child site, projected to its
                // ServerUrl.
                xpcoTokenProvider = _xpcoTokenRetrieverFactory.Create(site.Addresses.Select(a =>a.ServerUrl));

                if (xpcoTokenProvider == null)
                {
                    _log.LogWarning("Unable to fetch status for serverID: {ServerId}, because no token could be obtained from the child site management server.", ServerId);
                    return null;
                }

                StatusCommandToken2Client statusCommandToken2Client;
                // If creating the status client throws, the token retriever created above is
                // closed before rethrowing, because no retriever exists yet to take ownership of
                // it.
                try
                {
                    statusCommandToken2Client = _statusCommandToken2ClientFactory.Create(uri);
                }
                catch
                {
                    xpcoTokenProvider.Close();
                    throw;
                }

                // A null client also closes the token retriever, so nothing opened here outlives a
                // null result.
                if (statusCommandToken2Client == null)
                {
                    xpcoTokenProvider.Close();
                    return null;
                }

                // From here on, the returned retriever owns both objects and closes them in its
                // Dispose.
                return new StatusCommandRemoteStatusRetriever(statusCommandToken2Client, xpcoTokenProvider);
            }

            // The client is opened here, before it is wrapped, so the retriever can call it
            // directly; the retriever's Dispose later closes it.
            var intercommunicationCommandClient = _intercommunicationCommandClientFactory.Create(uri, _bindingTimeout, Guid.Empty);
            intercommunicationCommandClient?.Open();
            return new InterCommunicationRemoteStatusRetriever(intercommunicationCommandClient);
        }
    }
}
