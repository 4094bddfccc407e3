/*
 * Holds the server address, port, credentials and protocol choice for a management-server client,
 * and turns them into WCF bindings, endpoint URIs and network credentials. Each public setter
 * first checks BlockUpdates and then validates its value, so setting BlockUpdates freezes the
 * settings. The login mode flag drives everything downstream. It starts true and is cleared only
 * when ConnectAsUserName gets a "[BASIC]\" prefix, and GetBinding, ServerUri and GetServiceUri
 * each branch on it. The password is held as a SecureString through EncryptionUtil and becomes
 * plain text only when it is read.
 */
using System;
using System.Globalization;
using System.Security;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using VideoOS.Utilities;
using VideoOS.Management.VmoClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient
{
    public class ConnectionSettings
    {
        private string _serverName;
        private int _serverPort;
        private bool _connectAsUser;
        private string _connectAsUserName;
        /// <summary>
        /// Null means no password is stored, and the getter then returns an empty string.
        /// </summary>
        private SecureString _connectAsUserPassword;
        /// <summary>
        /// Starts true in InitializeDefaultSettings and is set false only by the ConnectAsUserName
        /// setter; nothing here sets it back to true.
        /// </summary>
        private bool _loginSecure;
        private NetworkProtocol _networkProtocol;

        public string ServerName
        {
            get
            {
                return _serverName;
            }
            set
            {
                ThrowIfUpdatesAreBlocked();

                // Null is rejected, but an empty name is accepted because allowEmpty is true.
                ThrowIfInvalidValue(value, "ServerName", true);

                _serverName = value;
            }
        }

        public int ServerPort
        {
            get
            {
                return _serverPort;
            }
            set
            {
                ThrowIfUpdatesAreBlocked();

                const int minValue = 1;
                const int maxValue = 65535;

                // Accepts 1 to 65535 inclusive. For example, 0 fails the minimum check and 70000
                // fails the maximum check, and each throws an InvalidPropertyValueException that
                // names the limit.
                ThrowIfInvalidValue(value, minValue, maxValue, "ServerPort");

                _serverPort = value;
            }
        }

        internal Uri ServerUri
        {
            get
            {
                if (LoginSecure)
                {
                    UriBuilder serverUri = new UriBuilder(Uri.UriSchemeHttp, ServerName, ServerPort);
                    return serverUri.Uri;
                }
                UriBuilder securedUri = new UriBuilder(Uri.UriSchemeHttps, ServerName, 443);
                return securedUri.Uri;
            }
        }

        internal bool LoginSecure
        {
            get
            {
                return _loginSecure;
            }
        }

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

        public string ConnectAsUserName
        {
            get
            {
                return _connectAsUserName;
            }
            set
            {
                ThrowIfUpdatesAreBlocked();

                ThrowIfInvalidValue(value, "ConnectAsUserName");

                _connectAsUserName = value;

                string[] userNameParts = _connectAsUserName.Split(new[] { '\\' });
                if (userNameParts.Length == 2 && userNameParts[0] == "[BASIC]")
                {
                    _loginSecure = false;
                }
            }
        }

        public string ConnectAsUserPassword
        {
            get
            {
                // If ConnectAsUserPassword is null, the DecryptSecureString method returns the empty string.
                var connectAsUserPassword = string.Empty;
                if (_connectAsUserPassword != null)
                {
                    connectAsUserPassword = EncryptionUtil.DecryptSecureString(_connectAsUserPassword);
                }
                return connectAsUserPassword;
            }
            set
            {
                ThrowIfUpdatesAreBlocked();

                // A null value throws here despite allowEmpty, so only an empty string reaches the
                // branch that clears the stored password.
                ThrowIfInvalidValue(value, "ConnectAsUserPassword", true);

                // If ConnectAsUserPassword is set to null or empty string, then set _connectAsUserPassword to null.
                // Otherwise, set it to the encrypted value of the new ConnectAsUserPassword.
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
        /// When true, every public setter throws PropertyReadOnlyException before validating or
        /// storing anything, while the getters keep working.
        /// </summary>
        internal bool BlockUpdates { get; set; }

        internal ConnectionSettings()
        {
            InitializeDefaultSettings();
        }

        /// <summary>
        /// With LoginSecure true it builds a WSHttpBinding with Windows message credentials;
        /// otherwise it builds a BasicHttpBinding with transport security and HTTP Basic
        /// credentials. Both raise the received-message size and the XML reader quotas to their
        /// maximums, so large replies are not refused by the default WCF limits.
        /// </summary>
        internal Binding GetBinding()
        {
            if (_loginSecure)
            {
                WSHttpBinding wsHttpBinding = new WSHttpBinding();
                WSHttpSecurity httpSecurity = wsHttpBinding.Security;
                httpSecurity.Message.ClientCredentialType = MessageCredentialType.Windows;
                wsHttpBinding.MaxBufferPoolSize = 524288;
                wsHttpBinding.MaxReceivedMessageSize = int.MaxValue;
                wsHttpBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                return wsHttpBinding;
            }
            BasicHttpBinding httpBinding = new BasicHttpBinding();
            httpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            httpBinding.MaxBufferPoolSize = 524288;
            httpBinding.MaxReceivedMessageSize = int.MaxValue;
            httpBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            return httpBinding;
        }
        
        internal NetworkCredential GetNetworkCredential()
        {
            NetworkCredential networkCredential;
            if (ConnectAsUser)
            {
                networkCredential = new NetworkCredential();
                string[] userNameParts = ConnectAsUserName.Split(new[] { '\\' });
                if (userNameParts.Length == 2)
                {
                    networkCredential.Domain = userNameParts[0];
                    networkCredential.UserName = userNameParts[1];
                }
                else
                {
                    networkCredential.UserName = ConnectAsUserName;
                }
                networkCredential.Password = ConnectAsUserPassword;
            }
            else
            {
                networkCredential = CredentialCache.DefaultCredentials as NetworkCredential;
            }
            return networkCredential;
        }
        
        internal Uri GetServiceUri(string serviceAddressName, string serviceUriName, string uriType)
        {
            var serviceUri = new UriBuilder();
            if (uriType.Equals("Urn", StringComparison.OrdinalIgnoreCase))
            {
                return new Uri(string.Format(CultureInfo.InvariantCulture, 
                    "urn:videoos:management:server:{0}", serviceUriName));
            }
            if (uriType.Equals("Url", StringComparison.OrdinalIgnoreCase))
            {
                if (LoginSecure)
                {
                    serviceUri.Scheme = "http";
                    serviceUri.Port = ServerPort;
                }
                else
                {
                    serviceUri.Scheme = "https";
                    serviceUri.Port = 443;
                }
                serviceUri.Host = ServerName;
                serviceUri.Path = "ManagementServer/" + serviceAddressName;
            }
            else
            {
                throw new ArgumentException("Invalid uri type specified");
            }

            return serviceUri.Uri;
        }

        /// <summary>
        /// The defaults are localhost on port 80, LoginSecure true, no user name or password, and
        /// the zero value of NetworkProtocol.
        /// </summary>
        private void InitializeDefaultSettings()
        {
            _serverName = "localhost";
            _serverPort = 80;
            _connectAsUser = false;
            _connectAsUserName = string.Empty;
            _connectAsUserPassword = null;
            _loginSecure = true;
            _networkProtocol = default(NetworkProtocol);
        }

        private void ThrowIfUpdatesAreBlocked()
        {
            if (BlockUpdates)
            {
                throw new PropertyReadOnlyException("Cannot be updated");
            }
        }

        private static void ThrowIfInvalidValue(string str, string propertyName)
        {
            ThrowIfInvalidValue(str, propertyName, false);
        }

        private static void ThrowIfInvalidValue(string str, string propertyName, bool allowEmpty)
        {
            if (!IsValidString(str, allowEmpty))
            {
                throw new InvalidPropertyValueException(string.Format(Resources.InvalidPropertyValue, "null", propertyName, "Reason ..."));

            }
        }

        private void ThrowIfInvalidValue(int n, int minValue, int maxValue, string propertyName)
        {
            if (n < minValue)
            {
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, n.ToString(), propertyName, string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValueReasonIntBelowMin, minValue)));
            }

            if (n > maxValue)
            {
                throw new InvalidPropertyValueException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValue, n.ToString(), propertyName, string.Format(CultureInfo.InvariantCulture, Resources.InvalidPropertyValueReasonIntAboveMax, maxValue)));
            }
        }

        /// <summary>
        /// Returns false for null, and for an empty string unless allowEmpty is true.
        /// </summary>
        private static bool IsValidString(string str, bool allowEmpty)
        {
            if (str == null)
            {
                return false;
            }

            if (!allowEmpty && str.Length == 0)
            {
                return false;
            }

            return true;
        }
    }
}
