using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Factory for creating TokenCache instances.
    /// </summary>
    public interface ITokenCacheFactory
    {
        /// <summary>
        /// Creates a new instance of TokenCache.
        /// </summary>
        /// <param name="secret">Secret.</param>
        /// <param name="authorizationServerUri">Uri to IDP.</param>
        /// <param name="clientId">ClientId</param>
        /// <param name="grantType">Grant Type</param>
        /// <param name="scope">Scope</param>
        /// <returns>Instance of TokenCache</returns>
        IdentityServer.Common.Handlers.ITokenCache CreateTokenCache(string secret, Uri authorizationServerUri, string clientId, string grantType, string scope);
    }
}
