using System;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.GatewayService.Common.Token
{
    /// <summary>
    /// Factory for TokenCache.
    /// </summary>
    public interface ITokenCacheFactory
    {
        /// <summary>
        /// Create and return a token cache.
        /// </summary>
        /// <param name="autorizationServer">Idp url.</param>
        /// <param name="clientId">Client Id associtaed with secret that will be use to encrypt secret handler file.</param>
        /// <param name="secret">Secret.</param>
        /// <returns>new token cache</returns>
        ITokenCache Create(Uri autorizationServer, string clientId, string secret);
    }
}
