/*
 * Holds the settings a connection is made with and turns them into a WCF binding, a network
 * credential and service addresses. The settings are server name and port, protocol, timeout, and
 * either user credentials or a token cache. The authentication mode is implied by state: a token
 * cache means bearer tokens, otherwise _isWindowsUser chooses between Windows message security and
 * basic authentication over HTTPS. Every public setter except TokenCache first checks
 * BlockUpdates, which the connection manager sets once it connects.
 */
namespace VideoOS.Management.VmoClient
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Net;
    using System.Security;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml;
    using VideoOS.IdentityServer.Common.Handlers;
    using VideoOS.Management.VmoClient.Properties;

    /// <summary>
    /// The <see cref="ConnectionSettings"/> class is a container for the connection settings that are used by a <see cref="ConnectionManager"/>.
    /// </summary>
    public class ConnectionSettings
    {
        #region Connection properties
        private string _serverName;
        private int _serverPort;
        private bool _connectAsUser;
        private string _connectAsUserName;
        /// <summary>
        /// Kept as a SecureString. The ConnectAsUserPassword property converts to and from plain
        /// strings through EncryptionUtil, and an empty password is stored as null.
        /// </summary>
        private SecureString _connectAsUserPassword;
        /// <summary>
        /// Starts true, and the shown code only ever clears it, through TokenCache or a [BASIC]
        /// user name.
        /// </summary>
        private bool _isWindowsUser;
        private NetworkProtocol _networkProtocol;
        /// <summary>
        /// Set by ConnectionManager after connecting or initializing a proxy; while true, the
        /// guarded setters throw PropertyReadOnlyException.
        /// </summary>
        private bool _blockUpdates;
        private ITokenCache _tokenCache;

        /// <summary>
        /// The timeout used by the connection client.
        /// </summary>
        private TimeSpan _timeout;

        /// <summary>
        /// Gets or sets the name of the Management Server.
        /// </summary>
        public string ServerName
        {
            get
            {
                return _serverName;
            }

            set
            {
                // Null is rejected, but an empty name is allowed.
                ThrowIfUpdatesAreBlocked();
                ThrowIfInvalidValue(value, "ServerName", true);
                _serverName = value;
            }
        }

        /// <summary>
        /// Gets or sets connection port (80 equals default value) 
        /// </summary>
        public int ServerPort
        {
            get
            {
                return _serverPort;
            }

            set
            {
                ThrowIfUpdatesAreBlocked();
                // Inclusive range 1 to 65535, so the default 0 cannot be assigned back here.
                // GetServiceUri replaces that 0 with 80 or 443.
                ThrowIfInvalidValue(value, 1, 0xffff, "ServerPort");
                _serverPort = value;
            }
        }

        /// <summary>
        /// Gets or sets the send timeout. Used when calling DrarivelItems to ensure proper timeout. Default is 1 minute.
        /// </summary>
        public TimeSpan Timeout
        {
            get
            {
                return _timeout;
            }

            set
            {
                ThrowIfUpdatesAreBlocked();
                _timeout = value;
            }
        }

        /// <summary>
        /// Gets the URI of the Management Server.
        /// </summary>
        public Uri ServerUri
        {
            get
            {
                // token cache means it is OAuth time.
                if (this.TokenCache != null)
                {
                    // With a token cache, the scheme follows NetworkProtocol.
                    return new UriBuilder(
                        this.NetworkProtocol == NetworkProtocol.Http ? Uri.UriSchemeHttp : Uri.UriSchemeHttps,
                        ServerName,
                        ServerPort).Uri;
                }

                // Without a token cache, Windows logins use http and basic logins use https,
                // whatever NetworkProtocol says.
                if (IsWindowsLogin)
                {
                    return new UriBuilder(Uri.UriSchemeHttp, ServerName, ServerPort).Uri;
                }

                return new UriBuilder(Uri.UriSchemeHttps, ServerName, ServerPort).Uri;
            }
        }

        /// <summary>
        /// Gets whether windows user.
        /// </summary>
        internal bool IsWindowsLogin
        {
            get
            {
                return _isWindowsUser;
            }
        }

        /// <summary>
        /// Gets or sets a value to represent the current token cache being used.
        /// </summary>
        public ITokenCache TokenCache
        {
            get
            {
                return this._tokenCache;
            }

            internal set
            {
                // Assigning a token cache, even null, clears the Windows flag. Setting it back to
                // null later therefore leaves the legacy path on basic authentication over HTTPS.
                this._tokenCache = value;
                _isWindowsUser = false;
            }
        }

        /// <summary>
        /// Gets or sets whether credentials are used
        /// </summary>
        public bool ConnectAsUser
        {
            get
            {
                return _connectAsUser;
            }

            set
            {
                ThrowIfUpdatesAreBlocked();
                _connectAsUser = value;
            }
        }

        /// <summary>
        /// Gets or sets the Username for the credentials
        /// </summary>
        public string ConnectAsUserName
        {
            get
            {
                return _connectAsUserName;
            }

            internal set
            {
                // Null and empty are both rejected here.
                ThrowIfUpdatesAreBlocked();
                ThrowIfInvalidValue(value, "ConnectAsUserName");

                _connectAsUserName = value;

                // Authentication is decided based on the username given
                var names = _connectAsUserName.Split('\\');
                if (names.Length == 2)
                {
                    if (string.Equals(names[0], "[BASIC]", StringComparison.OrdinalIgnoreCase))
                    {
                        _isWindowsUser = false;
                        // Goes through the NetworkProtocol setter, which repeats the BlockUpdates
                        // check already passed above.
                        NetworkProtocol = NetworkProtocol.Https;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Password for the credentials
        /// </summary>
        public string ConnectAsUserPassword
        {
            get
            {
                // Returns an empty string, never null, when no password is stored.
                var str = string.Empty;
                if (_connectAsUserPassword != null)
                {
                    str = EncryptionUtil.DecryptSecureString(_connectAsUserPassword);
                }

                return str;
            }

            set
            {
                ThrowIfUpdatesAreBlocked();
                // Null throws; empty is allowed and clears the stored password.
                ThrowIfInvalidValue(value, "ConnectAsUserPassword", true);

                if (value != null && value.Length > 0)
                {
                    _connectAsUserPassword = EncryptionUtil.EncryptString(value);
                }
                else
                {
                    _connectAsUserPassword = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the network protocol used for communication between the client and the Management Server.
        /// </summary>
        public NetworkProtocol NetworkProtocol
        {
            get
            {
                return _networkProtocol;
            }

            set
            {
                ThrowIfUpdatesAreBlocked();
                _networkProtocol = value;
            } 
        }

        /// <summary>
        /// Gets or sets whether updates are blocked
        /// </summary>
        internal bool BlockUpdates
        {
            get
            {
                return _blockUpdates;
            }

            set
            {
                _blockUpdates = value;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionSettings"/> class.
        /// </summary>
        internal ConnectionSettings()
        {
            InitializeDefaultSettings();
        }

        /// <summary>
        /// Gets the connection binding based on the current settings.
        /// </summary>
        internal Binding GetBinding()
        {
            // use the OAuth Binding.
            if (this._tokenCache != null)
            {
                // Bearer-token binding: transport security only when NetworkProtocol is Https, and
                // no HTTP client credential, because the caller attaches the token as an endpoint
                // behavior.
                var oauthBinding = new BasicHttpBinding();

                if (this.NetworkProtocol == NetworkProtocol.Https)
                {
                    oauthBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                }
                else
                {
                    oauthBinding.Security.Mode = BasicHttpSecurityMode.None;
                }

                oauthBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                // All three bindings share these limits: a 524288-byte buffer pool, messages up to
                // int.MaxValue bytes and the maximum XML reader quotas.
                oauthBinding.MaxBufferPoolSize = 524288;
                oauthBinding.MaxReceivedMessageSize = int.MaxValue;
                // With a debugger attached, the send and close timeouts become five minutes;
                // otherwise they use Timeout, one minute by default.
                oauthBinding.SendTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(5) : this._timeout;
                oauthBinding.CloseTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(5) : this._timeout;
                oauthBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

                return oauthBinding;
            }

            // Windows logins get WSHttpBinding with Windows message credentials and keep its
            // default security mode.
            if (_isWindowsUser)
            {
                return new WSHttpBinding
                {
                    Security = { Message = { ClientCredentialType = MessageCredentialType.Windows } },
                    MaxBufferPoolSize = 524288,
                    MaxReceivedMessageSize = int.MaxValue,
                    SendTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(5) : this._timeout,
                    CloseTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(5) : this._timeout,
                    ReaderQuotas = XmlDictionaryReaderQuotas.Max
                };
            }

            // Basic logins always use HTTPS transport with HTTP Basic credentials, regardless of
            // NetworkProtocol.
            return new BasicHttpBinding
            {
                Security =
                    {
                                            Mode = BasicHttpSecurityMode.Transport,
                                            Transport = { ClientCredentialType = HttpClientCredentialType.Basic }
                    },
                SendTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(5) : this._timeout,
                CloseTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(5) : this._timeout,
                MaxBufferPoolSize = 524288,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
        }

        /// <summary>
        /// Gets the NetworkCredential based on the current settings.
        /// </summary>
        internal NetworkCredential GetNetworkCredential()
        {
            // Returns null when a token cache is set, since that path authenticates by bearer
            // token.
            if (this.TokenCache != null)
            {
                return null;
            }

            NetworkCredential networkCredential;
            if (ConnectAsUser)
            {
                networkCredential = new NetworkCredential();

                // Example: CORP\admin gives Domain CORP and UserName admin, and [BASIC]\admin
                // likewise gives Domain [BASIC]. A name with no backslash, or with more than one,
                // is used whole as UserName.
                var names = ConnectAsUserName.Split('\\');
                if (names.Length == 2)
                {
                    networkCredential.Domain = names[0];
                    networkCredential.UserName = names[1];
                }
                else
                {
                    networkCredential.UserName = ConnectAsUserName;
                }
                networkCredential.Password = ConnectAsUserPassword;
            }
            else
            {
                // When ConnectAsUser is false, the default credentials of the current security
                // context are used.
                networkCredential = (NetworkCredential)CredentialCache.DefaultCredentials;
            }
            return networkCredential;
        }

        /// <summary>
        /// Gets the service URI for the specified service.
        /// </summary>
        /// <param name="serviceAddressName">The service name for the URL.</param>
        /// <param name="serviceUriName">The service name for the URN.</param>
        /// <param name="uriType">The type of uri (Url or Urn).</param>
        /// <returns>The service uri.</returns>
        internal Uri GetServiceUri(string serviceAddressName, string serviceUriName, string uriType)
        {
            var builder = new UriBuilder();

            // uriType is compared case-insensitively, and any value other than Url or Urn throws
            // ArgumentException. Urn ignores serviceAddressName, host and port: serverservice
            // gives urn:videoos:management:server:serverservice.
            if (uriType.Equals("Urn", StringComparison.OrdinalIgnoreCase))
            {
                // Urn
                return new Uri(string.Format(CultureInfo.InvariantCulture, "urn:videoos:management:server:{0}", serviceUriName));
            }

            if (uriType.Equals("Url", StringComparison.OrdinalIgnoreCase))
            {
                if (NetworkProtocol == NetworkProtocol.Http)
                {
                    builder.Scheme = "http";
                    builder.Port = 80;
                }
                else
                {
                    builder.Scheme = "https";
                    builder.Port = 443;
                }

                if (ServerPort != 0)
                {
                    builder.Port = ServerPort;
                }
                else
                {
                    ServerPort = builder.Port;
                }

                builder.Host = ServerName;
                builder.Path = "ManagementServer/" + serviceAddressName;
            }
            else
            {
                throw new ArgumentException("Invalid uri type specified");
            }

            return builder.Uri;
        }
        #region Helper methods

        /// <summary>
        /// Initializes the default settings.
        /// </summary>
        private void InitializeDefaultSettings()
        {
            // Defaults are localhost, port 0 (filled in by GetServiceUri), no explicit user,
            // Windows login over http, and a one-minute timeout.
            _serverName = "localhost";
            _serverPort = 0;
            _connectAsUser = false;
            _connectAsUserName = string.Empty;
            _connectAsUserPassword = null;
            _isWindowsUser = true;
            _networkProtocol = NetworkProtocol.Http;
            _timeout = TimeSpan.FromMinutes(1);
        }

        /// <summary>
        /// Throws a PropertyReadOnlyException if updates are blocked.
        /// </summary>
        private void ThrowIfUpdatesAreBlocked()
        {
            if (BlockUpdates)
            {
                throw new PropertyReadOnlyException(Resources.ConnectionCannotBeChanged);
            }
        }

        /// <summary>
        /// Throws an exception if invalid string
        /// </summary>
        /// <param name="str">checked string</param>
        /// <param name="propertyName">Name of propert</param>
        private void ThrowIfInvalidValue(string str, string propertyName)
        {
            ThrowIfInvalidValue(str, propertyName, false);
        }

        /// <summary>
        /// Throws an exception if invalid string
        /// </summary>
        /// <param name="str">checked string</param>
        /// <param name="propertyName">Property name</param>
        /// <param name="allowEmpty">Allow empty</param>
        private void ThrowIfInvalidValue(string str, string propertyName, bool allowEmpty)
        {
            if (!IsValidString(str, allowEmpty))
            {
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, "null", propertyName, Resources.InvalidPropertyValueReasonString));
            }
        }

        /// <summary>
        /// Throw an exception if integer below min value.
        /// </summary>
        /// <param name="n">checked number</param>
        /// <param name="minValue">min value</param>
        /// <param name="propertyName">Name of property</param>
        private void ThrowIfInvalidValue(int n, int minValue, string propertyName)
        {
            ThrowIfInvalidValue(n, minValue, int.MaxValue, propertyName);
        }

        /// <summary>
        /// Throw an exception if integer below min value or above max value.
        /// </summary>
        /// <param name="n">Checked number</param>
        /// <param name="minValue">Min value</param>
        /// <param name="maxValue">Max value</param>
        /// <param name="propertyName">Property name</param>
        private void ThrowIfInvalidValue(int n, int minValue, int maxValue, string propertyName)
        {
            // Both bounds are inclusive. ServerPort 0 fails the minimum check and 65536 fails the
            // maximum check, each with a reason formatted from the resource strings.
            if (n < minValue)
            {
                string reason = string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValueReasonIntBelowMin, minValue);
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, n.ToString(CultureInfo.InvariantCulture), propertyName, reason));
            }
            else if (n > maxValue)
            {
                string reason = string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValueReasonIntAboveMax, maxValue);
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, n.ToString(CultureInfo.InvariantCulture), propertyName, reason));
            }
        }

        /// <summary>
        /// Return if non-empty, non-null string
        /// </summary>
        /// <param name="str">the string</param>
        /// <param name="allowEmpty">Empty strings allowed</param>
        /// <returns>true if valid</returns>
        private bool IsValidString(string str, bool allowEmpty)
        {
            // Null is never valid; empty is valid only when allowEmpty is true.
            return str != null && ((allowEmpty == true) || (str.Length > 0));
        }
        #endregion
    }
}
