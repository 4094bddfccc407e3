using System;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a factory for instantiating <see cref="IServerConnection"/>
    /// </summary>
    public sealed class ServerConnectionFactory : IServerConnectionFactory
    {
        /// <summary>
        /// Creates a new <see cref="IServerConnection"/> for environment created with anonymous user
        /// </summary>
        /// <param name="address">Valid Uri to ManagementServer.</param>
        public IServerConnection Create(Uri address)
        {
            // The port from the Uri always overrides the default, including the scheme default
            // such as 80 or 443 when no port is written.
            return new ServerConnection(address.DnsSafeHost)
            { ServerPort = address.Port };
        }

        /// <summary>
        /// Creates a new <see cref="ServerConnection"/> for environment with Windows user authentication.
        /// </summary>
        /// <param name="address">Valid Uri to ManagementServer.</param>
        /// <param name="username">Username of Windows user</param>
        /// <param name="password">User password</param>
        public IServerConnection Create(Uri address, string username, string password)
        {
            return new ServerConnection(address.DnsSafeHost, username, password)
            { ServerPort = address.Port };
        }

        /// <summary>
        /// Creates a new <see cref="ServerConnection"/> 
        /// </summary>
        /// <param name="address">Valid Uri to ManagementServer.</param>
        /// <param name="tokenCache">
        /// Is required in an environment where BasicUser can authenticate through IDP.
        /// Class is invoked by the TokenCacheRequestHandler which is responsible for setting the Authorization header.
        /// </param>
        public IServerConnection Create(Uri address, ITokenCache tokenCache)
        {
            // The HTTPS choice comes only from the scheme, so any scheme other than https results
            // in an HTTP connection.
            return new ServerConnection(
                address.DnsSafeHost, 
                address.Scheme == Uri.UriSchemeHttps, 
                tokenCache) 
            { ServerPort = address.Port };
        }
    }
}
