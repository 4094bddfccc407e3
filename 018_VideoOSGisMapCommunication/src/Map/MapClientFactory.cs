using System;
using System.ServiceModel;

using VideoOS.GisMapCommunication.Exceptions;
using VideoOS.GisMapCommunication.Map.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.GisMapCommunication.Map
{
    /// <summary>
    /// Chooses the map client class for a server from its cached login settings. The settings must
    /// already be cached for the server, or creation fails before any connection is attempted.
    /// </summary>
    static class MapClientFactory
    {
        internal static IMapClient Create(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            var loginSettingsCache = LoginSettingsCache.GetLoginSettings(serverId);

            // Without login settings neither security mode can be decided, so this throws instead
            // of falling back to a default client.
            if (loginSettingsCache == null)
            {
                throw new LoginSettingsNotFoundException(serverId);
            }

            // An OAuth connection gets the token client and anything else gets the credentials
            // client. The cast gives both arms of the conditional the common type IMapClient.
            return loginSettingsCache.IsOAuthConnection ? new MapClientToken(serverId, requestTimeout, uri) : new MapClientCredentials(serverId, requestTimeout, uri) as IMapClient;
        }
    }

    /// <summary>
    /// Manage creation and disposal of map service clients, one client per communications service per server.
    /// Stress test has shown as much as 10ms to open a new socket so cache client rather than create on demand.
    /// </summary>
    public class MapClientManager : ClientManagerBase<IMapClient>
    {
        /// <summary>
        /// Factory method to create a map service client on demand.
        /// </summary>
        /// <param name="serverId">ServerId object which contains identification details of a map service instance</param>
        /// <param name="requestTimeout">Factory needs this ultimately for build client.</param>
        /// <param name="uri">Uri to connect to.</param>
        /// <returns>Map service client</returns>
        protected override IMapClient CreateClient(ServerId serverId, TimeSpan requestTimeout, Uri uri)
        {
            return MapClientFactory.Create(serverId, requestTimeout, uri);
        }
    }

    public class MapClientToken : MapClientBase
    {

        public MapClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri) { }

        /// <summary>
        /// The token client adds no WCF message security. Over https it relies on transport
        /// security alone, and over plain http the channel runs unsecured.
        /// </summary>
        protected override SecurityMode CurrentSecurityMode
        {
            get
            {
                // scheme can be http 
                // https supports security
                // --> but URI should not be a localhost URI since certificate checks fail

                if (Uri.Scheme == Uri.UriSchemeHttps)
                    return SecurityMode.Transport;
                return SecurityMode.None;
            }
        }

        protected override WSMessageEncoding CurrentMessageEncoding
        {
            get
            {
                return WSMessageEncoding.Text;
            }
        }

        /// <summary>
        /// Unlike the layer credentials client, this sets no Windows credential. It adds the client
        /// header behavior instead and builds the identity from Name rather than from an SPN lookup
        /// on FinalUri.
        /// </summary>
        protected override GisMapCommandClient CreateClient()
        {
            var client = new GisMapCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
            AddClientHeaderBehavior(client);
            EnsureLargeObjectGraphsAllowed(client);
            return client;
        }
    }
}
