using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler together with a foreign identity provider for these tokens.
    /// The caller must be in possession of an externalToken for this client.
    /// </summary>
    public class ExternalTokenHandler : RefreshTokenHandlerBase, IIdentityServerExternalTokenHandler, IDisposable
    {
        /// <summary>
        /// "provider" is added beside the standard scopes; the retriever receives this list
        /// together with the scopes the caller supports.
        /// </summary>
        private static string[] Scopes = new[] { "openid", "profile", "managementserver", "offline_access", "incidentmanagerserver", "provider" };

        private readonly IIdpTokenRetriever _idpTokenRetriever;
        private readonly string _provider;

        /// <summary>
        /// Uses the default <see cref="HttpClient" /> created by the default <see cref="IHttpClientFactory" />
        /// </summary>
        /// <param name="provider">The identifier for identity provider</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        public ExternalTokenHandler(string provider, IIdentityServerClientSettings identityServerClientSettings, string[] supportedScopes)
            : this(new IdpTokenRetriever(identityServerClientSettings, supportedScopes, Scopes), provider, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Allows a user specified <see cref="IHttpClient"/> client instance to be provided.
        /// </summary>
        /// <param name="client">The HTTP client.</param>
        /// <param name="provider">The identifier for identity provider</param>
        /// <param name="identityServerClientSettings">The client settings to use.</param>
        public ExternalTokenHandler(IHttpClient client, string provider, IIdentityServerClientSettings identityServerClientSettings, string[] supportedScopes)
            : this(client, new IdpTokenRetriever(identityServerClientSettings, supportedScopes, Scopes), provider, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTokenHandler" /> class.
        /// </summary>
        /// <param name="idpTokenRetriever">The IDP token retriever, this allows for dependency injection and unit testing.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="identityServerClientSettings">The identity server client settings.</param>
        /// <exception cref="System.ArgumentNullException">
        /// idpTokenRetriever
        /// or
        /// provider
        /// </exception>
        internal ExternalTokenHandler(IIdpTokenRetriever idpTokenRetriever, string provider, IIdentityServerClientSettings identityServerClientSettings)
            : this(new HttpClientFactory().Create(), idpTokenRetriever, provider, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalTokenHandler" /> class.
        /// </summary>
        /// <param name="client">The HTTP client.</param>
        /// <param name="idpTokenRetriever">The IDP token retriever, this allows for dependency injection and unit testing.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="identityServerClientSettings">The identity server client settings.</param>
        /// <exception cref="System.ArgumentNullException">
        /// idpTokenRetriever
        /// or
        /// provider
        /// </exception>
        internal ExternalTokenHandler(IHttpClient client, IIdpTokenRetriever idpTokenRetriever, string provider, IIdentityServerClientSettings identityServerClientSettings)
            : base(client, identityServerClientSettings)
        {
            // These checks run after the base constructor, so a null settings argument is reported
            // by the base first.
            if (idpTokenRetriever == null)
            {
                throw new ArgumentNullException(nameof(idpTokenRetriever));
            }
            if (string.IsNullOrEmpty(provider))
            {
                // An empty provider also throws ArgumentNullException, not ArgumentException.
                throw new ArgumentNullException(nameof(provider));
            }

            _idpTokenRetriever = idpTokenRetriever;
            _provider = provider;
        }

        /// <summary>
        /// Retrieves the initial tokens from IDP based on the token issued by the foreign provider
        /// </summary>
        /// <returns></returns>
        protected override async Task<TokenResponse> InitialLoginAsync(CancellationToken cancellationToken)
        {
            // The client id comes from the settings checked in the base constructor, so it is
            // never read from a null settings object.
            return await _idpTokenRetriever.RetrieveTokensAsync(this.IdpClient, _provider, this.IdentityServerClientSettings.ClientId, cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public bool IsInitialized => IdpTokens != null;

        /// <inheritdoc />
        public Task<IIdpTokens> InitializeAsync()
        {
            return InitializeAsync(CancellationToken.None);
        }

        /// <inheritdoc />
        public async Task<IIdpTokens> InitializeAsync(CancellationToken cancellationToken)
        {
            // The first token request is the sign-in (InitialLoginAsync); it stores the tokens.
            await GetTokenResponseAsync(cancellationToken).ConfigureAwait(false);
            return IdpTokens;
        }

        private bool _disposedValue;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed on every call, but the retriever only once and only when
            // disposing is true.
            base.Dispose(disposing);
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _idpTokenRetriever?.Dispose();
                    // The flag is set only on the disposing path, so a call with false leaves the
                    // retriever to be released by a later Dispose(true).
                    _disposedValue = true;
                }
            }
        }
    }
}
