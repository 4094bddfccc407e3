using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;


namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Use this IdentityServerHandler for to request tokens using Windows Authentication.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public class IdentityServerWindowsTokenHandler : IIdentityServerTokenHandler, IDisposable
    {
        private readonly IdpTokenClient _idpClient;

        /// <summary>
        /// Uses the default credentials
        /// </summary>
        /// <param name="identityServerClientSettings"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public IdentityServerWindowsTokenHandler(IIdentityServerClientSettings identityServerClientSettings) : this(null, identityServerClientSettings) { }

        /// <summary>
        /// Uses the supplied credentials
        /// </summary>
        /// <param name="credentials"></param>
        /// <param name="identityServerClientSettings"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public IdentityServerWindowsTokenHandler(ICredentials credentials, IIdentityServerClientSettings identityServerClientSettings)
        {
            if (identityServerClientSettings == null)
            {
                throw new ArgumentNullException(nameof(identityServerClientSettings));
            }
            IdentityServerClientSettings = identityServerClientSettings;
            // This overload builds the client without a factory, unlike the overload that takes
            // IHttpClientFactory.
            _idpClient = new IdpTokenClient(credentials, identityServerClientSettings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityServerWindowsTokenHandler" /> class with a <see cref="IHttpClientFactory"/>
        /// used for new <see cref="IHttpClient"/> instances.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <param name="identityServerClientSettings">The identity server client settings.</param>
        /// <param name="httpClientFactory">The HTTP client factory.</param>
        /// <exception cref="ArgumentNullException">
        /// identityServerClientSettings
        /// or
        /// httpClientFactory
        /// </exception>
        /// <exception cref="ArgumentException"></exception>
        public IdentityServerWindowsTokenHandler(ICredentials credentials, IIdentityServerClientSettings identityServerClientSettings, IHttpClientFactory httpClientFactory)
        {
            // The settings are assigned before the factory check, but a null factory still throws
            // before the object can be used.
            IdentityServerClientSettings = identityServerClientSettings ?? throw new ArgumentNullException(nameof(identityServerClientSettings));
            if (httpClientFactory == null) {
                throw new ArgumentNullException(nameof(httpClientFactory));
            }
            _idpClient = new IdpTokenClient(credentials, identityServerClientSettings, httpClientFactory);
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
            // The cancellation token is passed by name, so the other optional parameters of the
            // call keep their defaults.
            return _idpClient.WindowsAuthenticationAsync(cancellationToken: cancellationToken);
        }

        private bool _disposedValue; // To detect redundant calls

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The flag is set only when disposing is true, so a finalizer call does not
                    // mark the object as disposed.
                    _idpClient.Dispose();
                    _disposedValue = true;
                }
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="IdentityServerWindowsTokenHandler"/> object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
