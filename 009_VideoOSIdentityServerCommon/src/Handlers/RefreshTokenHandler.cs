using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler when you are in possession of a (refresh) token e.g. SRToken. Only a refresh token is needed to refresh the tokens with the IDP for all types of clients. e.g. A transparent client.
    /// </summary>
    /// <seealso cref="VideoOS.IdentityServer.Common.Handlers.RefreshTokenHandlerBase" />
    public class RefreshTokenHandler : RefreshTokenHandlerBase
    {

        /// <summary>
        /// Uses the default <see cref="HttpClient" /> created by the default <see cref="IHttpClientFactory" />
        /// </summary>
        /// <param name="idpTokens">The idp tokens.</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        /// <exception cref="System.ArgumentNullException">idpTokens</exception>
        public RefreshTokenHandler(IIdpTokens idpTokens, IIdentityServerClientSettings identityServerClientSettings)
            : this(new HttpClientFactory().Create(), idpTokens, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Allows a user specified <see cref="IHttpClient"/> client instance to be provided.
        /// </summary>
        /// <param name="client">The HTTP client.</param>
        /// <param name="idpTokens">The idp tokens.</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        /// <exception cref="System.ArgumentNullException">idpTokens</exception>
        public RefreshTokenHandler(IHttpClient client, IIdpTokens idpTokens, IIdentityServerClientSettings identityServerClientSettings)
            : base(client, idpTokens, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Retrieves the initial tokens from IDP
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        protected override Task<TokenResponse> InitialLoginAsync(CancellationToken cancellationToken)
        {
            // This handler must be built with existing tokens; the base calls this method only
            // when IdpTokens is null, and that base constructor rejects null.
            throw new NotSupportedException();
        }
    }
}
