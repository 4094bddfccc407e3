using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler when you are in possession of a (refresh) token e.g. SRToken. Only a refresh token is needed to refresh the tokens with the IDP for all types of clients. e.g. A transparent client.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    /// <seealso cref="VideoOS.IdentityServer.Common.Handlers.IIdentityServerTokenHandler" />
    public abstract class RefreshTokenHandlerBase : IDisposable, IIdentityServerTokenHandler
    {
        protected IdpTokenClient IdpClient { get; }
        /// <summary>
        /// A null value means no login yet; once tokens are set they are replaced on every
        /// successful call.
        /// </summary>
        protected IIdpTokens IdpTokens { get; set; }

        #region IIdentityServerClientSettings

        /// <summary>
        /// Gets the IIdentityServer client settings.
        /// </summary>
        /// <value>
        /// The IIdentityServerClientSettings.
        /// </value>
        public IIdentityServerClientSettings IdentityServerClientSettings { get; }

        #endregion

        #region Initiation

        /// <summary>
        /// Uses the default <see cref="HttpClient" /> created by the default <see cref="IHttpClientFactory" />
        /// </summary>
        /// <param name="client">The HTTP client.</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        /// <exception cref="System.ArgumentNullException">
        /// identityServerClientSettings
        /// or
        /// client
        /// </exception>
        protected RefreshTokenHandlerBase(IHttpClient client, IIdentityServerClientSettings identityServerClientSettings)
        {
            if (identityServerClientSettings == null)
            {
                throw new System.ArgumentNullException(nameof(identityServerClientSettings));
            }
            IdentityServerClientSettings = identityServerClientSettings;

            // This constructor leaves IdpTokens null, so the first call goes through
            // InitialLoginAsync.
            IdpClient = new IdpTokenClient(client, identityServerClientSettings);
        }

        /// <summary>
        /// Allows a user specified <see cref="IHttpClient" /> client instance to be provided.
        /// </summary>
        /// <param name="client">The HTTP client.</param>
        /// <param name="idpTokens">The idp tokens.</param>
        /// <param name="identityServerClientSettings">The identity server client settings.</param>
        /// <exception cref="System.ArgumentNullException">idpTokens</exception>
        protected RefreshTokenHandlerBase(IHttpClient client, IIdpTokens idpTokens, IIdentityServerClientSettings identityServerClientSettings)
        {
            IdpTokens = idpTokens ?? throw new System.ArgumentNullException(nameof(idpTokens));

            // The settings null check happens here, after the token check.
            IdpClient = new IdpTokenClient(client, identityServerClientSettings ?? throw new System.ArgumentNullException(nameof(identityServerClientSettings)));
            IdentityServerClientSettings = identityServerClientSettings;
        }
        #endregion

        #region Logic

        /// <summary>
        /// Retrieves the initial tokens from IDP
        /// </summary>
        /// <returns></returns>
        protected abstract Task<TokenResponse> InitialLoginAsync(CancellationToken cancellationToken);

        /// <inheritdoc />
        public Task<TokenResponse> GetTokenResponseAsync()
        {
            return GetTokenResponseAsync(CancellationToken.None);
        }

        /// <inheritdoc />
        public async Task<TokenResponse> GetTokenResponseAsync(CancellationToken cancellationToken)
        {
            TokenResponse rsp;

            // The first call logs in and every later call refreshes, because a successful call
            // always stores tokens.
            if (IdpTokens == null)
            {
                rsp = await InitialLoginAsync(cancellationToken).ConfigureAwait(false);
            }
            else
            {
                rsp = await IdpClient.RefreshTokenRequestAsync(IdpTokens.RefreshToken, cancellationToken).ConfigureAwait(false);
            }

            // Tokens are stored only after the check below, so an empty refresh token is never kept.
            if (string.IsNullOrEmpty(rsp.Refresh_Token))
            {
                // Throwing here stops callers from getting a response that cannot be refreshed
                // later.
                throw new IdpInvalidRefreshTokenException();
            }

            IdpTokens = new IdpTokens(rsp.Refresh_Token, rsp.Access_Token, rsp.Id_Token);

            return rsp;
        }
        #endregion

        #region Dispose

        private bool _disposedValue; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The IdpTokenClient built in the constructor is owned and disposed here;
                    // derived classes dispose their own resources as well.
                    IdpClient.Dispose();
                    _disposedValue = true;
                }
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
