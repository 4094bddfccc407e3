using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;


namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler for confidential clients. The caller must be in possession of a valid
    /// secret for the client.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public class IdentityServerTokenHandler : IIdentityServerTokenHandler, IDisposable
    {
        private readonly IdpTokenClient _idpClient;
        private readonly string _scope;
        private readonly string _secret;

        /// <summary>
        /// Uses the default <see cref="HttpClient" /> created by the default <see cref="IHttpClientFactory" />
        /// </summary>
        /// <param name="identityServerClientSettings"></param>
        /// <param name="scope"></param>
        /// <param name="secret"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public IdentityServerTokenHandler(IIdentityServerClientSettings identityServerClientSettings, string scope, string secret) : this(new HttpClientFactory().Create(), identityServerClientSettings, scope, secret) { }

        /// <summary>
        /// Allows a user specified <see cref="IHttpClient"/> client instance to be provided.
        /// </summary>
        /// <param name="httpCLient">The HTTP client.</param>
        /// <param name="identityServerClientSettings"></param>
        /// <param name="scope"></param>
        /// <param name="secret"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public IdentityServerTokenHandler(IHttpClient httpCLient, IIdentityServerClientSettings identityServerClientSettings, string scope, string secret)
        {
            // Null and whitespace are checked separately, so null gives ArgumentNullException and
            // blank text gives ArgumentException.
            if (identityServerClientSettings == null)
            {
                throw new ArgumentNullException(nameof(identityServerClientSettings));
            }

            if (scope == null)
            {
                throw new ArgumentNullException(nameof(scope));
            }

            if (string.IsNullOrWhiteSpace(scope))
            {
                throw new ArgumentException("scope can't be an empty string", nameof(scope));
            }

            if (secret == null)
            {
                throw new ArgumentNullException(nameof(secret));
            }

            if (string.IsNullOrWhiteSpace(secret))
            {
                throw new ArgumentException("secret can't be an empty string", nameof(secret));
            }

            IdentityServerClientSettings = identityServerClientSettings;
            _scope = scope;
            _secret = secret;


            // The client is built only after every check has passed, so a rejected argument never
            // creates an IdpTokenClient.
            _idpClient = new IdpTokenClient(httpCLient, identityServerClientSettings);
        }

        /// <summary>
        /// Gets the IIdentityServer client settings.
        /// </summary>
        /// <value>
        /// The IIdentityServerClientSettings.
        /// </value>
        public IIdentityServerClientSettings IdentityServerClientSettings { get; }

        /// <inheritdoc />
        public Task<TokenResponse> GetTokenResponseAsync()
        {
            return GetTokenResponseAsync(CancellationToken.None);
        }

        /// <inheritdoc />
        public Task<TokenResponse> GetTokenResponseAsync(CancellationToken cancellationToken)
        {
            // Each call sends a new client credentials request; nothing is cached, so every call
            // costs one round trip.
            return _idpClient.ClientCredentialsAuthenticationAsync(_secret, _scope, cancellationToken);
        }


        private bool _disposedValue; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // This handler owns the client it built and disposes it; the HTTP client
                    // passed in is handed to that client.
                    _idpClient.Dispose();
                    _disposedValue = true;
                }
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
