using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using System.Security;
using System.Globalization;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Connection settings. Holds information of how to find the server and what credentials to use when logging in.
    /// </summary>
    public class ConnectionSettings
    {
        #region instance fields
        /// <summary>
        /// Every setter checks BlockUpdates first, so settings are frozen once blocked.
        /// </summary>
        private string _serverName;
        private int _serverPort;
        private bool _connectAsUser;
        private string _connectAsUserName;
        private SecureString _connectAsUserPassword;
        private bool _loginSecure;
        private NetworkProtocol _networkProtocol;
        private bool _blockUpdates;

        #endregion

        #region instance properties
        /// <summary>
        /// Get or set server name.
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                ThrowIfUpdatesAreBlocked();
                // Empty is allowed, but null is rejected.
                ThrowIfInvalidValue(value, "ServerName", true); // server name can be empty, in which case it's assumed to point to local host.
                _serverName = value;
            }
        }

        /// <summary>
        /// Get or set server port.
        /// </summary>
        public int ServerPort
        {
            get { return _serverPort; }
            set
            {
                ThrowIfUpdatesAreBlocked();
                // Port must be 1 through 65535; 0 and negatives are rejected.
                ThrowIfInvalidValue(value, 1, 65535, "ServerPort");
                _serverPort = value;
            }
        }

        /// <summary>
        /// Build a server URI.
        /// </summary>
        internal Uri ServerUri
        {
            get
            {
                // Secure login uses plain http on ServerPort, since Windows message security
                // protects it; basic login uses https on fixed port 443.
                if (LoginSecure == true) // Secure login is done on the server port, obfuscated login on port 443.
                {
                    return new UriBuilder(Uri.UriSchemeHttp, ServerName, ServerPort).Uri;
                }
                return new UriBuilder(Uri.UriSchemeHttps, ServerName, 443).Uri;
            }
        }

        /// <summary>
        /// Determines if a connection should be a secure connection or an obfuscated connection.
        /// </summary>
        internal bool LoginSecure
        {
            get { return _loginSecure; }
        }

        /// <summary>
        /// Determines if a connection attempt should be done as the current windows user or as the specified user.
        /// </summary>
        public bool ConnectAsUser
        {
            get { return _connectAsUser; }
            set
            {
                ThrowIfUpdatesAreBlocked();
                _connectAsUser = value;
            }
        }

        /// <summary>
        /// Username to use when login as specified user. If the name contains a \ then the part before the \ is assumed
        /// to be a windows domain name, and the part after the \ is assumed to be a username in that domain.
        /// If the username contains "[BASIC]\" at the start, then an obfuscated login is done.
        /// </summary>
        public string ConnectAsUserName
        {
            get { return _connectAsUserName; }
            set
            {
                ThrowIfUpdatesAreBlocked();
                ThrowIfInvalidValue(value, "ConnectAsUserName");
                _connectAsUserName = value;

                // Only a name with exactly one backslash and the prefix "[BASIC]" switches to
                // basic login. Setting another name later does not turn secure login back on.
                string[] parts = _connectAsUserName.Split('\\');
                if (parts.Length == 2)
                {
                    if (parts[0] == "[BASIC]")
                        _loginSecure = false;
                }
            }
        }

        /// <summary>
        /// Password to use when login as specified user.
        /// </summary>
        public string ConnectAsUserPassword
        {
            get
            {
                // Returns an empty string, never null, when no password is stored.
                string result = string.Empty;
                if (_connectAsUserPassword != null)
                {
                    result = EncryptionUtil.DecryptSecureString(_connectAsUserPassword);
                }
                return result;
            }
            set
            {
                ThrowIfUpdatesAreBlocked();
                ThrowIfInvalidValue(value, "ConnectAsUserPassword", true);
                // Empty and null both clear the stored password.
                if (null != value && value.Length > 0)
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
        /// Get or set network protocol.
        /// </summary>
        public NetworkProtocol NetworkProtocol
        {
            get { return _networkProtocol; }
            set
            {
                ThrowIfUpdatesAreBlocked();
                _networkProtocol = value;
            }
        }

        /// <summary>
        /// Determines whether changes to the connection settings are blocked.
        /// </summary>
        internal bool BlockUpdates
        {
            get { return _blockUpdates; }
            set { _blockUpdates = value; }
        }
        #endregion

        #region constructors
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal ConnectionSettings()
        {
            InitializeDefaultSettings();
        }
        #endregion

        #region instance methods
        /// <summary>
        /// Get a binding compatible with the current connection settings.
        /// </summary>
        /// <returns>A binding to connect with.</returns>
        internal Binding GetBinding()
        {
            // Must match ServerUri: the Windows message-security binding goes with http, and the
            // basic-transport binding with https.
            if (_loginSecure)
            {
                WSHttpBinding binding = new WSHttpBinding();
                WSHttpSecurity sec = binding.Security;
                sec.Message.ClientCredentialType = MessageCredentialType.Windows;
                // Allows responses up to int.MaxValue bytes with reader quotas at maximum, so
                // large server replies are not cut off.
                binding.MaxBufferPoolSize = 512 * 1024;
                binding.MaxReceivedMessageSize = 2147483647;
                binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                return binding;
            }
            else
            {
                BasicHttpBinding binding = new BasicHttpBinding();
                binding.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                binding.MaxBufferPoolSize = 512 * 1024;
                binding.MaxReceivedMessageSize = 2147483647;
                binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                return binding;
            }
        }

        /// <summary>
        /// Get credentials to use when connection to the server.
        /// </summary>
        /// <returns>A set of credentials that holds the information on how to connect to the server.</returns>
        internal NetworkCredential GetNetworkCredential()
        {
            NetworkCredential credentials;
            if (ConnectAsUser == true)
            {
                credentials = new NetworkCredential();
                // Get the user and domain (if we have a valid one)
                string[] userDomain = ConnectAsUserName.Split('\\');
                if (userDomain.Length == 2)
                {
                    credentials.Domain = userDomain[0];
                    credentials.UserName = userDomain[1];
                }
                else
                {
                    credentials.UserName = ConnectAsUserName;
                }
                // Get the password
                credentials.Password = this.ConnectAsUserPassword;
            }
            else
            {
                // Uses the current Windows user's credentials.
                credentials = (NetworkCredential)CredentialCache.DefaultCredentials;
            }
            return credentials;
        }

        /// <summary>
        /// Generate an URI to a specified webservice.
        /// </summary>
        /// <param name="serviceAddressName">An absolutely path URI with no scheme or server name. For example: "/imageserver/40000".</param>
        /// <param name="serviceUriName">A name of the URI.</param>
        /// <param name="uriType">A valid URI scheme description - one of the System.UriScheme</param>
        internal Uri GetServiceUri(string serviceAddressName, string serviceUriName, string uriType)
        {
            UriBuilder builder = new UriBuilder();
            // Only "Urn" and "Url" are accepted, case-insensitively; anything else throws
            // ArgumentException.
            if (uriType.Equals("Urn", StringComparison.OrdinalIgnoreCase))
            {
                // The urn uses only serviceUriName; host, port and path are ignored.
                return new Uri(string.Format(CultureInfo.InvariantCulture, "urn:videoos:management:server:{0}", serviceUriName));
            }
            else if (uriType.Equals("Url", StringComparison.OrdinalIgnoreCase)) // The "Url" is not standard - but we need some way of distinguishing this from the "Urn".
            {
                // Same scheme and port choice as ServerUri, so the two must be changed together.
                if (LoginSecure)
                {
                    builder.Scheme = Uri.UriSchemeHttp;
                    builder.Port = ServerPort;
                }
                else
                {
                    builder.Scheme = Uri.UriSchemeHttps;
                    builder.Port = 443;
                }
                builder.Host = ServerName;
                // For example "imageserver" gives the path "ManagementServer/imageserver".
                builder.Path = "ManagementServer/" + serviceAddressName;
            }
            else
            {
                throw new ArgumentException("Invalid uri type specified");
            }
            return builder.Uri;
        }
        #endregion

        #region private methods
        private void InitializeDefaultSettings()
        {
            // Set default values
            _serverName = "localhost";
            _serverPort = 80;
            _connectAsUser = false;
            _connectAsUserName = String.Empty;
            _connectAsUserPassword = null;
            // Secure Windows login by default; only a "[BASIC]\" user name changes it.
            _loginSecure = true;
            _networkProtocol = NetworkProtocol.Http;
        }
        #endregion

        #region Validators
        private void ThrowIfUpdatesAreBlocked()
        {
            if (BlockUpdates)
            {
                throw new PropertyReadOnlyException(Resources.ConnectionCannotBeChanged);
            }
        }

        private void ThrowIfInvalidValue(string str, string propertyName)
        {
            ThrowIfInvalidValue(str, propertyName, false);
        }

        private void ThrowIfInvalidValue(string str, string propertyName, bool allowEmpty)
        {
            if (!IsValidString(str, allowEmpty))
            {
                // The message always reports the value as "null", even when the value was an empty
                // string.
                throw new InvalidPropertyValueException(string.Format(Resources.InvalidPropertyValue, "null", propertyName, Resources.InvalidPropertyValueReasonString));
            }
        }

        private void ThrowIfInvalidValue(int n, int minValue, string propertyName)
        {
            ThrowIfInvalidValue(n, minValue, int.MaxValue, propertyName);
        }

        private void ThrowIfInvalidValue(int n, int minValue, int maxValue, string propertyName)
        {
            if (n < minValue)
            {
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, n.ToString(), propertyName,
                    string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValueReasonIntBelowMin, propertyName, minValue)));
            }
            if (n > maxValue)
            {
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, n.ToString(), propertyName,
                    string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValueReasonIntAboveMax, propertyName, maxValue)));
            }
        }

        private bool IsValidString(string str, bool allowEmpty)
        {
            // Null is never valid; empty is valid only when allowEmpty is true.
            return ((null != str) && (allowEmpty || (str.Length > 0)));
        }
        #endregion
    }
}
