using System;
using System.Collections.Generic;
using System.Net.Http;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.EventServer.Communication.Rest.Client
{
    /// <summary>
    /// Assists in setting up a REST API client with a given server ID.
    /// </summary>
    public class RestApiClientManagerBase<TIClient, TClient>
        where TClient : IClientWithBearerToken, TIClient
    {
        private readonly Func<string, HttpClient, TClient> _clientFactory;
        private readonly Dictionary<ServerId, TClient> _clients = new Dictionary<ServerId, TClient>();

        /// <summary>
        /// Creates RestApiClientManagerBase instance.
        /// </summary>
        /// <param name="clientFactory">A client constructor that takes base URL and HttpClient</param>
        public RestApiClientManagerBase(Func<string, HttpClient, TClient> clientFactory)
        {
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        /// <summary>
        /// Returns a client with correct base URL bearer token, which will be updated through LoginSettingsCache.
        /// Always returns the same client instance for given serverId.
        /// </summary>
        public TIClient Get(ServerId serverId)
        {
            // The dictionary is neither locked nor concurrent, so calls to Get for a new server
            // from several threads at once can corrupt it.
            if (_clients.TryGetValue(serverId, out var client))
            {
                return client;
            }

            // The login settings are captured once per server; the token provider below keeps
            // reading that same object's token cache.
            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(serverId);
            Uri apiGatewayUri = WellKnownInformation.GetApiGatewayUri(loginSettings);
            // Each server gets its own HttpClient, kept for the life of the manager because the
            // client is cached and never disposed.
            client = _clients[serverId] = _clientFactory(apiGatewayUri.ToString(), new HttpClient());
            client.BearerTokenProvider = () => loginSettings.IdentityTokenCache.Token;
            return client;
        }
    }
}
