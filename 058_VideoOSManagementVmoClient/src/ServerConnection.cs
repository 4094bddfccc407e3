using System;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a connection to a VideoOS Server.
    /// </summary>
    public sealed class ServerConnection : ConnectionManager, IServerConnection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConnection"/> class.
        /// </summary>
        public ServerConnection()
        {
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConnection"/> class.
        /// </summary>
        /// <param name="serverName">Name of the server to connect to.</param>
        /// <exception cref="VideoOS.Management.VmoClient.InvalidArgumentException">The <paramref name="serverName"/> is not a valid server address.</exception>
        public ServerConnection(string serverName) : this()
        {
            try
            {
                ServerName = serverName;
            }
            catch (InvalidPropertyValueException ex)
            {
                // Property setters report bad values as InvalidPropertyValueException;
                // constructors rethrow them as InvalidArgumentException, keeping the original as
                // the inner exception.
                throw new InvalidArgumentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConnection"/> class.
        /// </summary>
        /// <param name="serverName">Name of the server to connect to.</param>
        /// <param name="userName">Name of user to login as.</param>
        /// <param name="password">Password of user to login as.</param>
        /// <exception cref="VideoOS.Management.VmoClient.InvalidArgumentException">The <paramref name="serverName"/> is not a valid server address, or the <paramref name="userName"/> or <paramref name="password"/> is null.</exception>
        public ServerConnection(string serverName, string userName, string password)
            : this()
        {
            try
            {
                ServerName = serverName;
                // ConnectAsUser is set before the name and password, so a failure on either of
                // them still leaves user login switched on.
                ConnectAsUser = true;
                ConnectAsUserName = userName;
                ConnectAsUserPassword = password;
            }
            catch (InvalidPropertyValueException ex)
            {
                throw new InvalidArgumentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConnection"/> class.
        /// </summary>
        /// <param name="serverName">Name of the server to connect to.</param>
        /// <param name="userName">Name of user to login as.</param>
        /// <param name="password">Password of user to login as.</param>
        /// <exception cref="VideoOS.Management.VmoClient.InvalidArgumentException">The <paramref name="serverName"/> is not a valid server address, or the <paramref name="userName"/> or <paramref name="password"/> is null.</exception>
        public ServerConnection(string serverName, string userName, System.Security.SecureString password)
            : this()
        {
            try
            {
                ServerName = serverName;
                ConnectAsUser = true;
                ConnectAsUserName = userName;
                // The SecureString is turned into a plain string here, so the rest of the
                // connection holds the password as an ordinary string.
                ConnectAsUserPassword = EncryptionUtil.DecryptSecureString(password);
            }
            catch (InvalidPropertyValueException ex)
            {
                throw new InvalidArgumentException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerConnection"/> class.
        /// </summary>
        /// <param name="serverName">Name of the server to connect to.</param>
        /// <param name="useHttps">Should Https be used or not.</param>
        /// <param name="tokenCache">
        /// Class used to retrieve access tokens.
        /// This should be a Singleton shared by all other <see cref="ServerConnection"/> clients.
        /// </param>
        /// <exception cref="VideoOS.Management.VmoClient.InvalidArgumentException">The <paramref name="serverName"/> is not a valid server address, or the <paramref name="tokenCache"/> is null.</exception>
        public ServerConnection(string serverName, bool useHttps, ITokenCache tokenCache)
        {
            // This constructor does not chain to the parameterless one, so the null check runs
            // before any proxies are registered.
            if (tokenCache == null)
            {
                throw new InvalidArgumentException("Token cache can not be null");
            }

            try
            {
                ServerName = serverName;
                // The protocol is set before TokenCache and proxy registration, so the proxies see
                // the final scheme.
                NetworkProtocol = useHttps ? NetworkProtocol.Https : NetworkProtocol.Http;
                TokenCache = tokenCache;
                // Proxies are registered here because this constructor skips InitializeDefaults;
                // each proxy receives this connection.
                InitializeProxies();
            }
            catch (InvalidPropertyValueException ex)
            {
                throw new InvalidArgumentException(ex.Message, ex);
            }
        }

        private void InitializeDefaults()
        {
            InitializeProxies();
        }

        private void InitializeProxies()
        {
            RegisterClientProxy(new Proxy.ServerProxy(this));
            RegisterClientProxy(new Proxy.SecurityProxy(this));
            RegisterClientProxy(new Proxy.ManagementServerProxy(this));
            RegisterClientProxy(new Proxy.FailoverServerProxy(this));
            RegisterClientProxy(new Proxy.RecordingServerProxy(this));
            RegisterClientProxy(new Proxy.MediaStorageProxy(this));
            RegisterClientProxy(new Proxy.DeviceProxy(this));
            RegisterClientProxy(new Proxy.ViewerClientProxy(this));
        }

        /// <summary>
        /// Checks whether the connected server is at least of the specified version.
        /// </summary>
        /// <param name="requiredVersion">Version to compare with.</param>
        /// <returns><lang langref="true" /> if the server is at least the specified <paramref name="requiredVersion"/>, otherwise <lang langref="false" />.</returns>
        public bool CheckVersion(ServerVersion requiredVersion)
        {
            // Relies on the overloaded >= operator, which throws ArgumentNullException when
            // requiredVersion is null because the comparison is reversed to requiredVersion <=
            // ServerVersion.
            return ServerVersion >= requiredVersion;
        }

        /// <summary>
        /// Creates a copy of the current connection object and returns it.
        /// </summary>
        /// <returns>A copy of the current <see cref="ServerConnection"/>.</returns>
        public IServerConnection Copy()
        {
            ServerConnection connection;
            // A token cache takes precedence over user credentials when the copy is built, so a
            // connection that has both is copied as a token connection.
            if (TokenCache != null)
            {
                connection = new ServerConnection(ServerName, NetworkProtocol == NetworkProtocol.Https, TokenCache);
            }
            else if (ConnectAsUser)
            {
                connection = new ServerConnection(ServerName, ConnectAsUserName, ConnectAsUserPassword);
            }
            else
            {
                connection = new ServerConnection(ServerName);
            }
            // Zero is treated as an unset port, so the copy keeps whatever default port its
            // constructor chose.
            if (ServerPort != 0)
            {
                connection.ServerPort = ServerPort;
            }
            return connection;
        }
    }
}
