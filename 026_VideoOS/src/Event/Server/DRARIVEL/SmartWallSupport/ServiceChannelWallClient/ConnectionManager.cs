/*
 * Manages a set of WCF-based client proxies for one management server, together with the server
 * version those proxies are initialized with. Derived classes register proxies by their concrete
 * type. GetClientProxy and Connect initialize each proxy lazily with ServerVersion and open
 * channels still in the Created state. ServerVersion is fetched on first use by
 * UpdateServerVersion, which calls the server service at a "Url" address and, if that endpoint is
 * not found, retries at a "Urn" address routed through the Url. Failures are turned into
 * connection or login exceptions. ServerConnection is the sealed implementation; its constructors
 * register a ViewerClientWallClient proxy.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Utilities;
using VideoOS.SCH.Clients.SmartClient;
using ConnectionSettings = VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient.ConnectionSettings;
using ProxyClientBase = VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient.ProxyClientBase;
using VideoOS.Management.Client.Proxy;
using IServerService = VideoOS.Management.VmoClient.Proxy.IServerService;
using SpnFactory = VideoOS.Management.Common.SpnFactory;
using EncryptionUtil = VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient.EncryptionUtil;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Base class that holds the proxies and the cached server version; ServerName, ServerPort and
    /// LoginSecure come from ConnectionSettings.
    /// </summary>
    public abstract class ConnectionManager : ConnectionSettings
    {
        /// <summary>
        /// Keyed by each proxy's runtime type, so there is at most one proxy per concrete class; it
        /// is filled by RegisterClientProxy and emptied only by Disconnect.
        /// </summary>
        private Dictionary<Type, ProxyClientBase> proxyList;
        protected ConnectionManager()
        {
            proxyList = new Dictionary<Type, ProxyClientBase>();
        }

        private bool _isUserConnected;
        private string _loginName;
        private ServerInformation _serverInformationContract;
        /// <summary>
        /// Null until first fetched. Disconnect leaves it set, so later reads reuse the cached
        /// value unless RefreshConnectionData, or Connect on an already connected instance, runs
        /// UpdateServerVersion again.
        /// </summary>
        private ServerVersion _serverVersion;

        internal ServerInformation ServerInformationContract
        {
            get => _serverInformationContract;
            set => _serverInformationContract = value;
        }

        /// <summary>
        /// The server version of the server that this connection connects to.
        /// </summary>
        public ServerVersion ServerVersion
        {
            get
            {
                // The first read makes a network call and can throw ConnectionFailureException,
                // UsernamePasswordException or VmoException from UpdateServerVersion.
                if (_serverVersion == null)
                    UpdateServerVersion();
                return _serverVersion;
            }
        }

        /// <summary>
        /// The login name of the user.
        /// </summary>
        public string LoginName => _loginName;

        internal void RegisterClientProxy<T>(T proxyClientBase) where T : ProxyClientBase
        {
            // Dictionary.Add throws ArgumentException when a proxy of the same runtime type is
            // already registered.
            proxyList.Add(proxyClientBase.GetType(), proxyClientBase);
        }

        public T GetClientProxy<T>() where T : ProxyClientBase
        {
            // The lookup uses typeof(T) while registration used GetType(), so T must be the exact
            // concrete proxy class; an unregistered or base type throws KeyNotFoundException.
            var proxy = (T)proxyList[typeof(T)];

            // Initialization is deferred to first retrieval and uses ServerVersion, which may
            // trigger the server version fetch.
            if (!proxy.IsInitialized)
            {
                proxy.Initialize(ServerVersion);
                BlockUpdates = true;
            }

            return proxy;
        }

        public bool IsOpen
        {
            get
            {
                // Reflects only whether proxies are registered, not whether their channels are
                // open; a freshly constructed ServerConnection already reports true.
                if (proxyList.Count > 0)
                    return true;
                return false;
            }
        }

        public void Connect()
        {
            // On repeat calls only the server version is refreshed; proxies are not initialized or
            // opened again.
            if (_isUserConnected)
            {
                UpdateServerVersion();
                _isUserConnected = true;
            }
            else
            {
                // The identity is taken from the current Windows user at connect time.
                var windowsIdentity = WindowsIdentity.GetCurrent();
                InternalConnect(windowsIdentity);
                BlockUpdates = true;
            }
            _isUserConnected = true;
        }

        private void InternalConnect(WindowsIdentity windowsIdentityForConnection)
        {
            foreach (var proxyClientBase in proxyList.Values)
            {
                if (!proxyClientBase.IsInitialized)
                {
                    proxyClientBase.Initialize(ServerVersion);
                }

                // Only channels still in the Created state are opened; Opened, Faulted or Closed
                // channels are left as they are.
                if (proxyClientBase.CommunicationObject.State == CommunicationState.Created)
                    proxyClientBase.CommunicationObject.Open();
            }

            _isUserConnected = true;
        }

        public void Disconnect()
        {
            if (IsOpen)
            {
                foreach (var proxyClientBase in proxyList.Values)
                {
                    // Each proxy is disposed before the dictionary is cleared. Afterwards IsOpen
                    // is false and GetClientProxy finds no registered proxy on this instance.
                    proxyClientBase.Dispose();
                }
                proxyList.Clear();
            }

            _isUserConnected = false;
            _loginName = string.Empty;
        }

        internal void RefreshConnectionData()
        {
            // Always contacts the server and replaces the cached version, unlike the lazy
            // ServerVersion getter.
            this.UpdateServerVersion();
        }

        /// <summary>
        /// Fetches the version, and for 4.0 and later the server information, and stores them in
        /// fields. Errors from both attempts are collected in occuredException and mapped to
        /// exceptions only after the attempts are done.
        /// </summary>
        private void UpdateServerVersion()
        {
            ChannelFactory<IServerService> channelFactory = null;
            try
            {
                var binding = GetBinding();
                var credentials = GetNetworkCredential();
                var serverUri = GetServiceUri("ServerService.svc", "serverservice", "Url");
                var serverUriNegotiate = GetServiceUri("ServerService.svc", "serverservice", "Urn");

                Version fileVersion = null;
                Exception occuredException = null;

                try
                {
                    // The SPN is derived from the Url address, both here and in the fallback
                    // attempt.
                    var spn = SpnFactory.GetSpn(serverUri);
                    var endpointAddress = new EndpointAddress(serverUri, EndpointIdentity.CreateSpnIdentity(spn));

                    channelFactory = new ChannelFactory<IServerService>(binding, endpointAddress);
                    // LoginSecure selects Windows credentials. Otherwise user name and password
                    // credentials are used, with the service certificate validated by chain trust.
                    if (LoginSecure)
                    {
                        channelFactory.Credentials.Windows.ClientCredential = credentials;
                    }
                    else
                    {
                        channelFactory.Credentials.UserName.UserName = credentials.UserName;
                        channelFactory.Credentials.UserName.Password =
                            credentials.Password;
                        channelFactory.Credentials.ServiceCertificate.SslCertificateAuthentication =
                            new X509ServiceCertificateAuthentication { CertificateValidationMode = X509CertificateValidationMode.ChainTrust };
                    }

                    // Disables interactive credential prompts, so the call fails instead of
                    // waiting for user input.
                    channelFactory.Credentials.SupportInteractive = false;
                    var client = channelFactory.CreateChannel();
                    fileVersion = client.GetServerVersion();
                    if (fileVersion >= new Version(4, 0, 0, 0))
                    {
                        _serverInformationContract = client.GetServerInformation(); //Only supported by servers 4.0 and later
                    }
                }
                catch (OutOfMemoryException)
                {
                    // Rethrown directly so that memory exhaustion is not stored as a connection
                    // error.
                    throw;
                }
                catch (Exception ex)
                {
                    occuredException = ex;
                }

                // Only an EndpointNotFoundException leads to the second attempt. The error is
                // cleared so that a successful retry counts as success.
                if (occuredException is EndpointNotFoundException)
                {
                    occuredException = null;

                    try
                    {
                        var spn = SpnFactory.GetSpn(serverUri);
                        // The logical address is the Urn endpoint; ClientViaBehavior below sends
                        // the messages physically to the Url address.
                        var endpointAddress = new EndpointAddress(serverUriNegotiate, EndpointIdentity.CreateSpnIdentity(spn));

                        channelFactory = new ChannelFactory<IServerService>(binding, endpointAddress);
                        channelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(serverUri));

                        if (LoginSecure)
                        {
                            channelFactory.Credentials.Windows.ClientCredential = credentials;
                        }
                        else
                        {
                            channelFactory.Credentials.UserName.UserName = credentials.UserName;
                            channelFactory.Credentials.UserName.Password =
                                credentials.Password;
                            channelFactory.Credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
                            {
                                CertificateValidationMode = X509CertificateValidationMode.ChainTrust
                            };
                        }

                        channelFactory.Credentials.SupportInteractive = false;
                        var client = channelFactory.CreateChannel();
                        fileVersion = client.GetServerVersion();
                        if (fileVersion >= new Version(4, 0, 0, 0))
                        {
                            _serverInformationContract = client.GetServerInformation(); //Only supported by servers 4.0 and later
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        occuredException = ex;
                    }
                }

                if (occuredException == null)
                {
                    _serverVersion = new ServerVersion(fileVersion.Major, fileVersion.Minor,
                        fileVersion.Revision);
                }
                else
                {
                    if (occuredException is EndpointNotFoundException)
                    {
                        // Unreachable-endpoint and server-busy errors both become
                        // ConnectionFailureException, labelled "ServerName:ServerPort", e.g.
                        // "vms01:80".
                        throw new ConnectionFailureException($"{ServerName}:{ServerPort}", occuredException);
                    }

                    if (occuredException is ServerTooBusyException)
                    {
                        throw new ConnectionFailureException($"{ServerName}:{ServerPort}", occuredException);
                    }

                    // Security negotiation failures and message security failures are both
                    // reported as UsernamePasswordException.
                    if (occuredException is SecurityNegotiationException)
                        throw new UsernamePasswordException(occuredException);

                    // A MessageSecurityException is turned into a login error, carrying its inner
                    // exception when it has one and otherwise the exception itself.
                    if (occuredException is MessageSecurityException messageSecurityException)
                    {
                        if (messageSecurityException.InnerException != null)
                            throw new UsernamePasswordException(messageSecurityException.InnerException);
                        throw new UsernamePasswordException(messageSecurityException);
                    }
                    else
                    {
                        // Any other failure is wrapped in VmoException, keeping its message and
                        // the original as inner exception.
                        throw new VmoException(occuredException.Message, occuredException);
                    }
                }
            }
            finally
            {
                // Close may throw if the channel faulted; Abort then releases the factory without
                // waiting, and the earlier result or exception continues.
                if (channelFactory != null)
                {
                    try
                    {
                        channelFactory.Close();
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        channelFactory.Abort();
                    }
                }
            }
        }
    }

    /// <summary>
    /// VMS Server
    /// </summary>
    public sealed class ServerConnection : ConnectionManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ServerConnection()
        {
            // Registers the ViewerClientWallClient proxy; server name and port keep their
            // ConnectionSettings defaults.
            this.InitializeDefaults();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName">Name or IP address of computer</param>
        /// <param name="port">Port of Management Service</param>
        public ServerConnection(string serverName, int port)
        {
            // Name and port are set before the proxy is created with this connection.
            this.ServerName = serverName;
            this.ServerPort = port;
            this.InitializeDefaults();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName">Name or IP address of computer</param>
        /// <param name="userName">User Name</param>
        /// <param name="password">Password</param>
        public ServerConnection(string serverName, string userName, string password)
        {
            // Here the proxy is registered first, and the settings are applied afterwards.
            InitializeDefaults();
            try
            {
                this.ServerName = serverName;
                this.ConnectAsUser = true;
                this.ConnectAsUserName = userName;
                this.ConnectAsUserPassword = password;
            }
            //This exception is thrown by setting LoginSecure property.
            catch (InvalidPropertyValueException ipvex)
            {
                // Setting errors are rethrown as InvalidArgumentException, so callers see a
                // constructor argument error with the original as inner exception.
                throw new InvalidArgumentException(ipvex.Message, ipvex);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverName">Name or IP address of computer</param>
        /// <param name="userName">User Name</param>
        /// <param name="password">Password</param>
        public ServerConnection(string serverName, string userName, System.Security.SecureString password)
        {
            InitializeDefaults();
            try
            {
                this.ServerName = serverName;
                this.ConnectAsUser = true;
                this.ConnectAsUserName = userName;
                // The SecureString passes through EncryptionUtil.DecryptSecureString, and the
                // result is stored as a plain string in ConnectAsUserPassword.
                this.ConnectAsUserPassword = EncryptionUtil.DecryptSecureString(password);
            }
            //This exception is thrown by setting LoginSecure property.
            catch (InvalidPropertyValueException ipvex)
            {
                throw new InvalidArgumentException(ipvex.Message, ipvex);
            }
        }

        private void InitializeDefaults()
        {
            InitializeProxies();
        }

        private void InitializeProxies()
        {
            // The proxy receives this connection and is registered under its runtime type; it
            // stays uninitialized until GetClientProxy or Connect.
            this.RegisterClientProxy(new ViewerClientWallClient.ViewerClientWallClient(this));
        }

        internal NetworkCredential GetCredentials()
        {
            // Returns the process's default credentials; the cast throws InvalidCastException if
            // that object is not a NetworkCredential.
            return (NetworkCredential)CredentialCache.DefaultCredentials;
        }
    }
}
