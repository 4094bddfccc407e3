using System;
using System.Security;
using System.Threading;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Common.Integration
{
    using IConnectionInfo = VideoOS.Common.Interfaces.IConnectionInfo;

    /// <summary>
    /// Contains settings for a Client.
    /// </summary>
    public sealed class ClientTokenSettings : IClientTokenSettings
    {
        /// <summary>
        /// Contains the managed client id.
        /// </summary>
        public const string ManagementClientId = "VmsAdminClient";

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientTokenSettings"/> class.
        /// </summary>
        /// <param name="clientId">The id of the client.</param>
        public ClientTokenSettings(string clientId)
        {
            // An empty id is refused as well as null, though both throw ArgumentNullException.
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentNullException(nameof(clientId));
            }
            ClientId = clientId;
        }

        /// <summary>
        /// Gets the ID of the client.
        /// </summary>
        public string ClientId { get; }
    }

    /// <summary>
    /// A TokenCacheFactory manages the reuse of ITokenCaches.
    /// </summary>
    public sealed class TokenCacheFactory: ITokenCacheFactory
    {
        private readonly IClientTokenSettings _tokenSettings;
        private volatile bool _monitorExpiredTokens;
        private Thread _tokenCacheExpireThread;

        /// <summary>
        /// This constructor should not be called directly, instead it should only be called via a service container, which will ensure the thread is created in the background.
        /// </summary>
        /// <param name="tokenSettings">The client settings to generate tokens for.</param>
        [Obsolete("This constructor should not be called directly, instead it should only be called via a service container, which will ensure the thread is created in the background", true)]
        public TokenCacheFactory(IClientTokenSettings tokenSettings) : this(tokenSettings, true)
        {
        }

        /// <summary>
        /// Constructor for creating a factory.
        /// </summary>
        /// <param name="tokenSettings">The client settings to generate tokens for.</param>
        /// <param name="monitorExpiredTokens">Whether or not to monitor expired tokens in a background thread, this should be set to true unless you are creating a temporary factory.</param>
        public TokenCacheFactory(IClientTokenSettings tokenSettings, bool monitorExpiredTokens)
        {
            _tokenSettings = tokenSettings ?? throw new ArgumentNullException(nameof(tokenSettings));
            // Going through the property starts the watch thread when the value is true.
            MonitorExpiredTokens = monitorExpiredTokens;
        }

        /// <summary>
        /// When a token is expired and MonitorExpiredTokens is true, the factory will raise this Event.
        /// </summary>
        public event EventHandler TokenExpired;
        /// <summary>
        /// Optional property.
        /// When MonitorExpiredTokens is true, this cache will be checked every 500ms to see if it has expired, if it has, an Event will be raised.
        /// When the event is raised, you should request a new cache from the Factory.
        /// </summary>
        public ITokenCache ActiveTokenCache { get; set; }

        /// <summary>
        /// Creates a token cache given the connection.
        /// </summary>
        /// <param name="connectionInfo">The connection you are connecting to.</param>
        /// <param name="idpAddress">The address of the VMS server.</param>
        /// <returns>A new token cache for this connection.</returns>
        public ITokenCache Create(IConnectionInfo connectionInfo, Uri idpAddress)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }
            if (idpAddress == null)
            {
                throw new ArgumentNullException(nameof(idpAddress));
            }

            // Only External uses ExternalTokenCache, with the "refresh_token" grant. The other
            // types use TokenCache. Any unlisted type throws.
            switch (connectionInfo.AuthenticationType)
            {
                case ConnectionAuthenticationType.Basic:
                    return new TokenCache(new ResourceOwnerTokenHandler(connectionInfo.UserName,
                        connectionInfo.Password,
                        new IdentityServerClientSettings(idpAddress, _tokenSettings.ClientId)));
                case ConnectionAuthenticationType.Windows:
                    return new TokenCache(new IdentityServerWindowsTokenHandler(
                        new IdentityServerClientSettings(idpAddress, _tokenSettings.ClientId)));
                case ConnectionAuthenticationType.WindowsCredentials:
                    return new TokenCache(new IdentityServerWindowsTokenHandler(
                        new System.Net.NetworkCredential(connectionInfo.UserName, connectionInfo.Password,
                            connectionInfo.DomainName),
                        new IdentityServerClientSettings(idpAddress, _tokenSettings.ClientId)));
                case ConnectionAuthenticationType.External:
                    return new ExternalTokenCache(new ExternalTokenHandler(connectionInfo.LoginProviderId,
                        new IdentityServerClientSettings(idpAddress, _tokenSettings.ClientId, "refresh_token"), connectionInfo.SupportedScopes));
                default: throw new InvalidOperationException("Authentication type not supported.");
            }
        }

        /// <summary>
        /// Creates a token cache given the connection.
        /// </summary>
        /// <param name="connectionInfo">The connection you are connecting to.</param>
        /// <returns>A new token cache for this connection.</returns>
        public ITokenCache Create(IConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }
            return Create(connectionInfo, new Uri(connectionInfo.ServerAddress, "Idp"));
        }

        /// <summary>
        /// Creates a token cache given a connection to connect to.
        /// </summary>
        /// <param name="serverAddress">The address of the VMS server.</param>
        /// <param name="authenticationType">The type of authentication.</param>
        /// <param name="networkCredential">The credentials to login to the system with.</param>
        /// <returns>A new token cache for this connection.</returns>
        public ITokenCache Create(Uri serverAddress, ConnectionAuthenticationType authenticationType, System.Net.NetworkCredential networkCredential)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }
            var address = new Uri(serverAddress, "Idp");
            switch (authenticationType)
            {
                case ConnectionAuthenticationType.Basic:
                    // A null credential becomes an empty user name and password here rather than
                    // an exception. WindowsCredentials below passes the credential on unchanged.
                    return new TokenCache(new ResourceOwnerTokenHandler(networkCredential?.UserName ?? "", networkCredential?.Password ?? "",
                        new IdentityServerClientSettings(address, _tokenSettings.ClientId, "password")));
                case ConnectionAuthenticationType.Windows:
                    return new TokenCache(new IdentityServerWindowsTokenHandler(
                        new IdentityServerClientSettings(address, _tokenSettings.ClientId, "windows_credentials")));
                case ConnectionAuthenticationType.WindowsCredentials:
                    return new TokenCache(new IdentityServerWindowsTokenHandler(networkCredential,
                        new IdentityServerClientSettings(address, _tokenSettings.ClientId, "windows_credentials")));
                default: throw new InvalidOperationException("Authentication type not supported.");
            }
        }

        /// <summary>
        /// Boolean property for setting whether or not the factory should keep a background thread to verify the current cache isn't expired.
        /// As stopping and starting a thread is expensive, it is suggested you leave this on the lifetime of the application.
        /// </summary>
        public bool MonitorExpiredTokens
        {
            get => _monitorExpiredTokens;
            set
            {
                // Turning off only drops the reference. The running thread ends on its own once
                // its loop next reads the false flag, within about 500 ms.
                if (!value)
                {
                    _tokenCacheExpireThread = null;
                }
                else if (value && _tokenCacheExpireThread == null)
                {
                    // A background thread does not keep the process alive. Only one thread is
                    // started while a reference is held.
                    _tokenCacheExpireThread = new Thread(TokenExpireThreadHandler)
                    {
                        Name = nameof(TokenExpireThreadHandler),
                        IsBackground = true,
                        Priority = ThreadPriority.Lowest
                    };
                    _monitorExpiredTokens = true;
                    _tokenCacheExpireThread.Start();
                }

                // The watch loop reads this volatile field on each pass.
                _monitorExpiredTokens = value;
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void TokenExpireThreadHandler()
        {
            while (_monitorExpiredTokens)
            {
                try
                {
                    // The event is raised on every 500 ms pass for as long as the cache stays
                    // expired. Handlers should replace ActiveTokenCache to stop repeats.
                    if (ActiveTokenCache != null && ActiveTokenCache.IsTokenExpired())
                    {
                        TokenExpired?.Invoke(this, EventArgs.Empty);
                    }
                }
                catch (ObjectDisposedException)
                {
                    // A disposed cache is dropped so later passes do not keep throwing.
                    ActiveTokenCache = null;
                }

                Thread.Sleep(500);
            }
        }
    }
}
