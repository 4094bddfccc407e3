using System;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    /// <summary>
    /// Creates the token caches of the event server's client registration, one per scope.
    /// </summary>
    public class TokenCacheFactory : ITokenCacheFactory
    {
        public ITokenCache Create(Uri authenticationServer, string clientId, string secret, string scope)
        {
            return new TokenCache(new IdentityServerTokenHandler(new IdentityServerClientSettings(authenticationServer, clientId), scope, secret));
        }
    }
}
