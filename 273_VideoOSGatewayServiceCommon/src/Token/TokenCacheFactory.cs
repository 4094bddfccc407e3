/*
 * Builds a token cache for one client. It rejects null arguments with ArgumentNullException. It
 * then wraps a TokenCache around an identity server token handler that is set up with the
 * authorization server, the client id, the fixed "managementserver" scope and the secret.
 */
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.GatewayService.Common.Token;

/// <summary>
/// Token cache registration
/// </summary>
public class TokenCacheFactory: ITokenCacheFactory
{
    /// <inheritdoc />
    public ITokenCache Create(Uri autorizationServer, string clientId, string secret)
    {
        if (autorizationServer == null)
        {
            throw new ArgumentNullException(nameof(autorizationServer));
        }

        if (clientId == null)
        {
            throw new ArgumentNullException(nameof(clientId));
        }

        if (secret == null)
        {
            throw new ArgumentNullException(nameof(secret));
        }

        var tokenHandlerSettings = new IdentityServerClientSettings(autorizationServer, clientId);
        const string scope = "managementserver";
        return new TokenCache(new IdentityServerTokenHandler(tokenHandlerSettings, scope, secret));
    }
}
