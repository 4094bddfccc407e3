/*
 * Builds, for one child site, an object that asks that site's event server for a report over an
 * intercommunication client. Create reads the site's registered event server entry, picks the
 * channel from its version, opens the client and wraps it. Both wrappers forward the request, and
 * the token one adds a token fetched for the call. The caller owns what Create returns: disposing
 * it aborts the client and, on the token channel, also closes the token retriever made for it.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Registration;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using VideoOS.EventServer.Shared;

namespace VideoOS.EventServer.Reporting.InterCommunication
{
    /// <summary>
    /// Chooses the report retriever for a child site from the event server version that site has
    /// registered, as the maps infrastructure's remote status retriever factory does: the token
    /// channel for versions above 25.1, the legacy channel below.
    /// </summary>
    internal class RemoteReportRetrieverFactory : IRemoteReportRetrieverFactory
    {
        private readonly IRegisteredServicesProvider _registeredServicesProvider;
        private readonly IChildSitesProvider _childSitesProvider;
        private readonly IIntercommunicationCommandClientFactory _intercommunicationCommandClientFactory;
        private readonly IIntercommunicationCommandTokenClientFactory _intercommunicationCommandTokenClientFactory;
        private readonly IXpcoTokenRetrieverFactory _xpcoTokenRetrieverFactory;
        private readonly ILogger _log;

        public RemoteReportRetrieverFactory(
            IRegisteredServicesProvider registeredServicesProvider,
            IChildSitesProvider childSitesProvider,
            IIntercommunicationCommandClientFactory intercommunicationCommandClientFactory,
            IIntercommunicationCommandTokenClientFactory intercommunicationCommandTokenClientFactory,
            IXpcoTokenRetrieverFactory xpcoTokenRetrieverFactory,
            ILogger log)
        {
            _registeredServicesProvider = registeredServicesProvider ?? throw new ArgumentNullException(nameof(registeredServicesProvider));
            _childSitesProvider = childSitesProvider ?? throw new ArgumentNullException(nameof(childSitesProvider));
            _intercommunicationCommandClientFactory = intercommunicationCommandClientFactory ?? throw new ArgumentNullException(nameof(intercommunicationCommandClientFactory));
            _intercommunicationCommandTokenClientFactory = intercommunicationCommandTokenClientFactory ?? throw new ArgumentNullException(nameof(intercommunicationCommandTokenClientFactory));
            _xpcoTokenRetrieverFactory = xpcoTokenRetrieverFactory ?? throw new ArgumentNullException(nameof(xpcoTokenRetrieverFactory));
            _log = log ?? throw new ArgumentNullException(nameof(log));
        }

        /// <summary>
        /// Null when the server has no event server registered, no address, or (token channel) no
        /// known child site or token: the report retriever then reports it unreachable.
        /// </summary>
        public IRemoteReportRetriever Create(Guid ServerId, TimeSpan timeout)
        {
            // Only the first registered event server entry and its first URI are used; any further
            // entries or addresses are ignored.
            var registeredServiceInfo = _registeredServicesProvider.GetServiceInfo(ServerId, ServiceTypes.ServiceTypeEventServerService);
            if (registeredServiceInfo == null || registeredServiceInfo.Length == 0 || registeredServiceInfo[0].Uris.Count == 0)
            {
                _log.LogInformation($"Unable to fetch report for serverID: {ServerId}, because no event server address is registered on the slave server.");
                return null;
            }

            string uri = registeredServiceInfo[0].Uris[0];
            var version = EventServerCustomData.GetEventServerVersion(registeredServiceInfo[0].CustomData);
            // Worked cases: 25.2 and 26.0 take the token channel, while 25.1 itself and 24.9 take
            // the legacy one, because a major of 25 needs a minor above 1.
            if (version.Major > 25 || (version.Major == 25 && version.Minor > 1))
            {
                // A site unknown to the child sites provider yields no retriever, as does a token
                // factory that returns null; the token retriever gets every server URL the site
                // lists.
                var site = _childSitesProvider.GetGhildSite(ServerId);
                var xpcoTokenRetriever = site == null ? null : _xpcoTokenRetrieverFactory.Create(site.Addresses.Select(a => a.ServerUrl));
                if (xpcoTokenRetriever == null)
                {
                    _log.LogWarning("Unable to fetch report for serverID: {ServerId}, because no token could be obtained from the child site.", ServerId);
                    return null;
                }
                // The client is opened here, before it is wrapped; an exception from Create or
                // Open reaches the caller, and no retriever is returned.
                var tokenClient = _intercommunicationCommandTokenClientFactory.Create(uri, timeout, Guid.Empty);
                tokenClient.Open();
                return new TokenRemoteReportRetriever(tokenClient, xpcoTokenRetriever);
            }

            // Versions up to 25.1 are sent the request without a token, on the legacy client.
            var client = _intercommunicationCommandClientFactory.Create(uri, timeout, Guid.Empty);
            client.Open();
            return new LegacyRemoteReportRetriever(client);
        }

        private sealed class LegacyRemoteReportRetriever : IRemoteReportRetriever, IDisposable
        {
            private readonly InterCommunicationCommandClient _client;

            public LegacyRemoteReportRetriever(InterCommunicationCommandClient client)
            {
                _client = client;
            }

            public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
            {
                // Every argument passes through unchanged; this int timeout is separate from the
                // TimeSpan that Create was given.
                return _client.GenerateReportUserId(userId, culture, timeZoneId, request, serverIds, timeout);
            }

            public void Dispose()
            {
                // The client is the only thing this retriever owns.
                _client.Abort();
            }
        }

        private sealed class TokenRemoteReportRetriever : IRemoteReportRetriever, IDisposable
        {
            private readonly InterCommunicationCommandTokenClient _client;
            private readonly IXpcoTokenRetriever _xpcoTokenRetriever;

            public TokenRemoteReportRetriever(InterCommunicationCommandTokenClient client, IXpcoTokenRetriever xpcoTokenRetriever)
            {
                _client = client;
                _xpcoTokenRetriever = xpcoTokenRetriever;
            }

            /// <summary>
            /// A fresh token from the child site's management server goes with each request.
            /// </summary>
            public IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout)
            {
                // The token goes in as the first argument of the token client's call; every other
                // argument passes through exactly as in the legacy retriever.
                return _client.GenerateReportTokenUserId(_xpcoTokenRetriever.GetToken(), userId, culture, timeZoneId, request, serverIds, timeout);
            }

            public void Dispose()
            {
                // The client is aborted before the token retriever is closed. Create made both for
                // this retriever alone, so releasing them affects no other retriever.
                _client.Abort();
                _xpcoTokenRetriever.Close();
            }
        }
    }
}
