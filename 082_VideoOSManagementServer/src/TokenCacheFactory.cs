/*
 * Creates a token cache around an identity server token handler, configured with the authorization
 * server address, client id, grant type, scope and secret.
 */
using System;

using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.Server
{
    internal class TokenCacheFactory : ITokenCacheFactory
    {
        public ITokenCache CreateTokenCache(string secret, Uri authorizationServerUri, string clientId, string grantType, string scope)
        {
            // Empty strings are rejected like nulls, all with ArgumentNullException; grantType is
            // the only argument passed on without a check.
            if (string.IsNullOrEmpty(secret))
            {
                throw new ArgumentNullException(nameof(secret));
            }
            if (authorizationServerUri == null)
            {
                throw new ArgumentNullException(nameof(authorizationServerUri));
            }
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentNullException(nameof(clientId));
            }
            if (string.IsNullOrEmpty(scope))
            {
                throw new ArgumentNullException(nameof(scope));
            }

            return
                new TokenCache(
                    new IdentityServerTokenHandler(new IdentityServerClientSettings(authorizationServerUri, clientId, grantType), scope, secret));
        }
    }
}
