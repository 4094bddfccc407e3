using System;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    /// <summary>
    /// Factory class for <see cref="ITokenCache"/>
    /// </summary>
    public interface ITokenCacheFactory
    {
        /// <summary>
        /// Create new instance of <see cref="ITokenCache"/>
        /// </summary>
        /// <param name="authenticationServer">Authentication server address</param>
        /// <param name="clientId">Registered Client Name with IdP (you can get it by invoking operations/gateway/MyRegisteredClients API from IdP)</param>
        /// <param name="secret">Client password is a credential used for authenticating an application. (Only applicable for Confidential Client Type).</param>
        /// <param name="scope">The scope allows the requesting application to retrieve a refresh token.</param>
        /// <returns><see cref="ITokenCache"/> instance or null if failed</returns>
        ITokenCache Create(Uri authenticationServer, string clientId, string secret, string scope);
    }
}
