using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Platform.Proxy.ConfigApi
{
    /// <summary>
    /// Keeps one Configuration API client per server and API ("ConfigAPI" for the SOAP service,
    /// "RestAPI" for the REST service) of a configuration.
    /// </summary>
    public class ConfigurationApiManager
    {
        private readonly object _lock = new object();
        private readonly Dictionary<string, IConfigurationClientDecorator> _clients = new Dictionary<string, IConfigurationClientDecorator>();

        /// <summary>True to call the management server directly instead of through the API gateway.</summary>
        public static bool BypassApiGateway { get; set; }

        /// <summary>
        /// Whether answers of the configuration REST API may be cached. This client reads every item
        /// from the server, so it holds no cache, and turning caching off (as the admin client, the
        /// smart client and the event server do, so that changes show at once) keeps it that way.
        /// </summary>
        public static bool EnableRestApiCaching { get; set; }

        /// <summary>The client of the API of a server, created at the first call.</summary>
        internal IConfigurationClientDecorator GetConfigurationClient(ServerId serverId, string api)
        {
            if (serverId == null)
                throw new ArgumentNullException(nameof(serverId));
            string key = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", serverId.Id, api);
            lock (_lock)
            {
                if (!_clients.TryGetValue(key, out IConfigurationClientDecorator client))
                {
                    LoginSettings loginSettings = serverId.UserContext?.GetLoginSettings(serverId) ?? LoginSettingsCache.GetLoginSettings(serverId);
                    if (loginSettings == null)
                        throw new CommunicationDRARIVELException("Not logged in to server " + serverId.Id);
                    client = api == "RestAPI"
                        ? (IConfigurationClientDecorator)new RestApiClientDecorator(loginSettings, false)
                        : new ConfigurationClientDecorator(loginSettings);
                    _clients.Add(key, client);
                }
                client.UpdateLoginSettingsIfNoToken(serverId.UserContext?.GetLoginSettings(serverId) ?? LoginSettingsCache.GetLoginSettings(serverId));
                return client;
            }
        }

        /// <summary>Closes all clients.</summary>
        public void Close()
        {
            List<IConfigurationClientDecorator> clients;
            lock (_lock)
            {
                clients = new List<IConfigurationClientDecorator>(_clients.Values);
                _clients.Clear();
            }
            foreach (IConfigurationClientDecorator client in clients)
            {
                client.CloseConnection();
            }
        }
    }
}
