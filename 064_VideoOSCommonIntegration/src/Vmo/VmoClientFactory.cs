/*
 * Builds VmoClient instances by first configuring a ServerConnection from one of three inputs: an
 * IConnectionInfo, a server Uri with a token cache, or a server Uri with a NetworkCredential. The
 * IConnectionInfo client overloads delegate to CreateServerConnection. Its single-argument form
 * takes the active token cache from the ITokenCacheFactory in the service container and passes it
 * to the two-argument form. That form uses the token cache whenever one is given, and otherwise
 * picks credentials, port and protocol by authentication type. The container, set once at
 * construction, is the only state the factory keeps.
 */
using System;
using System.Globalization;
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.VmoClient;

namespace VideoOS.Common.Integration.Vmo
{
    using IConnectionInfo = VideoOS.Common.Interfaces.IConnectionInfo;

    public class VmoClientFactory : IVmoClientFactory
    {
        /// <summary>
        /// Read only by CreateServerConnection(IConnectionInfo), which resolves the token cache
        /// factory from it on each call.
        /// </summary>
        private IServiceContainer _serviceContainer;

        public VmoClientFactory(IServiceContainer serviceContainer)
        {
            // Rejecting null here makes a missing container fail at construction rather than
            // later, inside CreateServerConnection.
            _serviceContainer = serviceContainer ?? throw new ArgumentNullException(nameof(serviceContainer));
        }

        public Management.VmoClient.VmoClient CreateClient(IConnectionInfo connectionInfo, ITokenCache tokenCache)
        {
            return new Management.VmoClient.VmoClient(CreateServerConnection(connectionInfo, tokenCache));
        }

        /// <summary>
        /// This overload needs an ITokenCacheFactory registered in the container, because it goes
        /// through the single-argument CreateServerConnection.
        /// </summary>
        public Management.VmoClient.VmoClient CreateClient(IConnectionInfo connectionInfo)
        {
            return new Management.VmoClient.VmoClient(CreateServerConnection(connectionInfo));
        }

        public Management.VmoClient.VmoClient CreateClient(Uri serverAddress, ITokenCache tokenCache)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }

            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            var isHttpsServerUri = serverAddress.Scheme.Equals(Uri.UriSchemeHttps);
            var serverConnection = new ServerConnection(
                serverAddress.Host,
                isHttpsServerUri,
                tokenCache)
            {
                ServerPort = serverAddress.Port,
                NetworkProtocol = isHttpsServerUri ? NetworkProtocol.Https : NetworkProtocol.Http
            };

            return new Management.VmoClient.VmoClient(serverConnection);
        }

        public Management.VmoClient.VmoClient CreateLegacyClient(Uri serverAddress, NetworkCredential networkCredential)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }

            // Credentials count only when both user name and password are non-empty, so a null
            // credential or an empty password gives the host-only connection.
            bool IsWindowsUser() => !string.IsNullOrEmpty(networkCredential?.UserName) && !string.IsNullOrEmpty(networkCredential?.Password);

            using (var tokenCacheList = new TokenCacheList())
            {
                var serverConnection = IsWindowsUser()
                    ? new ServerConnection(
                        serverAddress.Host,
                        SiteConnector.GetUserDomainNameOrEmpty(networkCredential),
                        networkCredential.Password)
                    : new ServerConnection(serverAddress.Host);

                serverConnection.NetworkProtocol = serverAddress.Scheme.Equals(Uri.UriSchemeHttps) ? NetworkProtocol.Https : NetworkProtocol.Http;
                serverConnection.ServerPort = serverAddress.Port;
                return new Management.VmoClient.VmoClient(serverConnection);
            }
        }

        public ServerConnection CreateServerConnection(IConnectionInfo connectionInfo, ITokenCache tokenCache)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            ServerConnection serverConnection = null;

            if (tokenCache != null)
            {
                serverConnection = new ServerConnection(
                    connectionInfo.ServerAddress.Host,
                    connectionInfo.UseSecureConnection,
                    tokenCache)
                {
                    ServerPort = connectionInfo.ServerAddress.Port,
                    NetworkProtocol = connectionInfo.UseSecureConnection ? NetworkProtocol.Https : NetworkProtocol.Http
                };
                return serverConnection;
            }

            switch (connectionInfo.AuthenticationType)
            {
                case ConnectionAuthenticationType.Anonymous:
                    serverConnection = new ServerConnection(connectionInfo.ServerAddress.Host)
                    {
                        ServerPort = 80,
                        NetworkProtocol = NetworkProtocol.Http
                    };
                    break;
                case ConnectionAuthenticationType.WindowsLogin:
                    serverConnection = new ServerConnection(
                        connectionInfo.ServerAddress.Host,
                        connectionInfo.UserDomainName,
                        connectionInfo.Password)
                    {
                        ServerPort = 80,
                        NetworkProtocol = NetworkProtocol.Http
                    };
                    break;
                case ConnectionAuthenticationType.OpenIdLogin:
                    serverConnection = new ServerConnection(
                        connectionInfo.ServerAddress.Host,
                        connectionInfo.UserDomainName,
                        connectionInfo.Password)
                    {
                        ServerPort = 443,
                        NetworkProtocol = NetworkProtocol.Https
                    };
                    break;
                // Any other AuthenticationType value throws here, so the method never returns a
                // null connection.
                default:
                    throw new InvalidOperationException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Unknown AuthenticationType."));
            }

            return serverConnection;
        }

        public ServerConnection CreateServerConnection(IConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            // GetRequiredService throws when no ITokenCacheFactory is registered; a null
            // ActiveTokenCache leads to the authentication-type switch.
            var tokenCache = _serviceContainer.GetRequiredService<ITokenCacheFactory>().ActiveTokenCache;
            return CreateServerConnection(connectionInfo, tokenCache);
        }
    }
}
