using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.IdentityServer.Common.Exceptions;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler to exchange tokens with trusted client. The caller must be in possession of a trusted_access_token for this client.
    /// </summary>
    public class ExchangeTokenHandler : RefreshTokenHandlerBase
    {
        /// <summary>
        /// The token is kept for the first login only; later calls use the refresh token that the
        /// base stores.
        /// </summary>
        private readonly string _jwtTrustedAccessToken;

        /// <summary>
        /// The scopes are fixed and space separated; offline_access is needed so that the exchange
        /// returns a refresh token.
        /// </summary>
        private const string Scope = "openid profile managementserver offline_access incidentmanagerserver";

        /// <summary>
        /// Uses the default <see cref="HttpClient" /> created by the default <see cref="IHttpClientFactory" />
        /// </summary>
        /// <param name="jwtTrustedAccessToken">The JWT trusted access token.</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        public ExchangeTokenHandler(string jwtTrustedAccessToken, IIdentityServerClientSettings identityServerClientSettings)
            : this(new HttpClientFactory().Create(), jwtTrustedAccessToken, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Allows a user specified <see cref="IHttpClient"/> client instance to be provided.
        /// </summary>
        /// <param name="client">The HTTP client.</param>
        /// <param name="jwtTrustedAccessToken">The JWT trusted access token.</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        public ExchangeTokenHandler(IHttpClient client, string jwtTrustedAccessToken, IIdentityServerClientSettings identityServerClientSettings)
            : base(client, identityServerClientSettings)
        {
            // Null and empty are rejected separately, so a null token gives ArgumentNullException
            // and an empty one gives ArgumentException.
            _jwtTrustedAccessToken = jwtTrustedAccessToken ?? throw new System.ArgumentNullException(nameof(jwtTrustedAccessToken));

            if (string.IsNullOrEmpty(jwtTrustedAccessToken))
            {
                throw new System.ArgumentException("Trusted token can't be empty", nameof(jwtTrustedAccessToken));
            }
        }

        /// <summary>
        /// Performs an exchange of the trusted access token for an access token.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="VideoOS.IdentityServer.Common.Exceptions.IdpInvalidRefreshTokenException"></exception>
        protected async override Task<TokenResponse> InitialLoginAsync(CancellationToken cancellationToken)
        {
            // The exchange result is not returned; only its refresh token is used, to get the
            // final token set.
            var exchangeResponse = await this.IdpClient.ExchangeTrustedAccessTokenForTokensAsync(_jwtTrustedAccessToken, Scope, cancellationToken).ConfigureAwait(false);
            // Without a refresh token the handler cannot continue, so it fails here rather than
            // returning partial tokens.
            if (string.IsNullOrEmpty(exchangeResponse.Refresh_Token))
            {
                throw new IdpInvalidRefreshTokenException();
            }

            // This second request produces the tokens that the base stores and uses for all later
            // refreshes.
            return await this.IdpClient.RefreshTokenRequestAsync(exchangeResponse.Refresh_Token, cancellationToken).ConfigureAwait(false);
        }
    }
}
