using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;


namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler in conjunction with user credentials.
    /// The caller is in possession of username and password for the user authenticator.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public class ResourceOwnerTokenHandler : IIdentityServerTokenHandler, IDisposable
    {
        private readonly string _username;
        private readonly string _password;
        private IdpTokenClient _client;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceOwnerTokenHandler" /> class.
        /// Uses the default <see cref="HttpClient" /> created by the default <see cref="IHttpClientFactory" />
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="identityServerClientSettings"></param>
        /// <exception cref="System.ArgumentNullException">
        /// username
        /// or
        /// password
        /// </exception>
        public ResourceOwnerTokenHandler(string username, string password, IIdentityServerClientSettings identityServerClientSettings)
        {
            // Only null is rejected; empty strings are passed on to the server.
            _username = username ?? throw new System.ArgumentNullException(nameof(username));
            _password = password ?? throw new System.ArgumentNullException(nameof(password));

            IdentityServerClientSettings = identityServerClientSettings ?? throw new ArgumentNullException(nameof(identityServerClientSettings));
            // No HTTP client can be supplied here; the client comes from the settings alone.
            _client = new IdpTokenClient(identityServerClientSettings);
        }

        /// <summary>
        /// Gets the IIdentityServer client settings.
        /// </summary>
        /// <value>
        /// The IIdentityServerClientSettings.
        /// </value>
        public IIdentityServerClientSettings IdentityServerClientSettings { get; }

        /// <inheritdoc/>
        public Task<TokenResponse> GetTokenResponseAsync()
        {
            return GetTokenResponseAsync(CancellationToken.None);
        }

        /// <inheritdoc/>
        public Task<TokenResponse> GetTokenResponseAsync(CancellationToken cancellationToken)
        {
            // Each call sends the stored username and password again; no refresh token is kept
            // between calls.
            return _client.ResourceOwnerAuthenticationAsync(_username, _password, cancellationToken);
        }

        #region IDisposable Support
        private bool _disposedValue; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The client is disposed once; later calls to GetTokenResponseAsync use a
                    // disposed client.
                    _client.Dispose();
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
        #endregion
    }
}
