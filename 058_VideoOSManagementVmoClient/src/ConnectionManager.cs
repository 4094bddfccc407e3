/*
 * Manages one session against a management server through a registry of proxy clients keyed by
 * their runtime type. Connecting first queries the server version, then opens every registered
 * proxy and checks authentication through the ServerProxy to learn the logged-on name. The version
 * query uses bearer tokens when a token cache is set and Windows or basic credentials otherwise.
 * Both paths retry through a URN address with a via behavior when the direct endpoint is not
 * found. Connecting or lazily initializing a proxy sets BlockUpdates, which makes the inherited
 * settings read-only, and disposing disconnects.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// ConnectionManager manages the connection to a Management Server. It holds the credentials of the 
    /// connected user. ConnectionManager handles all communication with the Management Server through 
    /// the proxies registered in ClientProxyList.
    /// </summary>
    public abstract class ConnectionManager : ConnectionSettings, IDisposable
    {
        #region Client Server Communication properties

        /// <summary>
        /// Set by a successful connect and cleared by Disconnect, so a second Connect skips
        /// reopening the proxies.
        /// </summary>
        private bool _isUserConnected;
        private bool _disposed;
        private string _logOnName;
        /// <summary>
        /// Null means not yet queried; InitializeDefaults resets it to null and the ServerVersion
        /// getter fills it on first read.
        /// </summary>
        private ServerVersion _serverVersion;

        /// <summary>
        /// Get server version.
        /// </summary>
        public ServerVersion ServerVersion
        {
            get
            {
                // Lazy load: the first read makes a network call through UpdateServerVersion, so
                // this getter can throw the same connection exceptions as Connect.
                if (_serverVersion == null)
                {
                    this.UpdateServerVersion();
                }

                return _serverVersion;
            }

            // Lets code in this assembly supply a version without querying the server.
            internal set { _serverVersion = value; }
        }

        /// <summary>
        /// Gets the user's login name
        /// </summary>
        public string LogOnName { get { return _logOnName; } }
        #endregion

        /// <summary>
        /// Registry shared by GetClientProxy, IsOpen, InternalConnect and Disconnect, filled only
        /// through RegisterClientProxy.
        /// </summary>
        private Dictionary<Type, VideoOS.Management.VmoClient.Proxy.ProxyClientBase> proxyList = new Dictionary<Type, VideoOS.Management.VmoClient.Proxy.ProxyClientBase>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionManager"/> class.
        /// </summary>
        protected ConnectionManager()
        {
            // Starts disconnected with no cached version, so the first ServerVersion read or
            // Connect contacts the server.
            InitializeDefaults();
        }

        /// <summary>
        /// Initializes the default values before Connect.
        /// </summary>
        private void InitializeDefaults()
        {
            _isUserConnected = false;
            _serverVersion = null;
        }

        /// <summary>
        /// Registers the client proxy.
        /// </summary>
        /// <param name="proxyClientBase">The proxy client base.</param>
        internal void RegisterClientProxy<T>(T proxyClientBase)
            where T : VideoOS.Management.VmoClient.Proxy.ProxyClientBase
        {
            // The key is the runtime type of the instance, not T. GetClientProxy<T> therefore
            // finds a proxy only when T is exactly that type, and registering a second proxy of
            // the same type throws ArgumentException from Dictionary.Add.
            this.proxyList.Add(proxyClientBase.GetType(), (VideoOS.Management.VmoClient.Proxy.ProxyClientBase)proxyClientBase);
        }
        /// <summary>
        /// Gets the client proxy.
        /// </summary>
        public T GetClientProxy<T>()
            where T : VideoOS.Management.VmoClient.Proxy.ProxyClientBase
        {
            // An unregistered T throws KeyNotFoundException from the indexer.
            T proxy = (T)this.proxyList[typeof(T)];
            // Proxies are initialized on first request. Doing so also sets BlockUpdates, so
            // ServerName, ServerPort and the other guarded settings throw
            // PropertyReadOnlyException from then on.
            if (!proxy.IsInitialized)
            {
                proxy.Initialize();
                this.BlockUpdates = true;
            }

            return proxy;
        }

        /// <summary>
        /// Gets the IsOpen.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // The first proxy in enumeration order that has a communication object decides the
                // result. With no proxies, or none with a communication object, the connection
                // counts as closed.
                if (this.proxyList.Count > 0)
                {
                    foreach (var item in this.proxyList.Keys)
                    {
                        VideoOS.Management.VmoClient.Proxy.ProxyClientBase clientProxyBase = this.proxyList[item];
                        if (clientProxyBase.CommunicationObject != null)
                        {
                            return clientProxyBase.CommunicationObject.State == CommunicationState.Opened;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Connect using provided connection settings.
        /// </summary>
        public void Connect()
        {
            // check if serverversion is available.
            this.UpdateServerVersion();

            // The server version was refreshed above on every call, even when already connected,
            // so a repeated Connect still contacts the server and can throw before this early
            // return.
            if (_isUserConnected)
            {
                _isUserConnected = true;
                return;
            }

            // BlockUpdates is set only after InternalConnect returns without throwing.
            this.InternalConnect();
            this.BlockUpdates = true;

            _isUserConnected = true;
        }

        /// <summary>
        /// Initializes every registered proxy not yet initialized and opens only those whose
        /// channel is still in the Created state, leaving channels in any other state as they are.
        /// It then has the ServerProxy check authentication and records the returned logon name.
        /// </summary>
        private void InternalConnect()
        {
            // force the creation of all proxy object
            foreach (var clientProxy in proxyList.Values)
            {
                if (!clientProxy.IsInitialized)
                {
                    clientProxy.Initialize();
                }

                if (clientProxy.CommunicationObject.State == CommunicationState.Created)
                {
                    clientProxy.CommunicationObject.Open();
                }
            }

            // Check authentication through the ServerProxy
            var serverProxy = GetClientProxy<Proxy.ServerProxy>();
            // Requires a registered proxy whose type is exactly ServerProxy; the string
            // CheckAuthentication returns becomes LogOnName.
            _logOnName = serverProxy.CheckAuthentication();
            _isUserConnected = true;
        }

        /// <summary>
        /// Disconnect from the server.
        /// </summary>
        public void Disconnect()
        {
            // Proxies are disposed only when IsOpen reports an opened channel; the connected flag
            // and logon name are reset either way. This method leaves BlockUpdates unchanged, so
            // settings blocked by an earlier connect stay blocked.
            if (IsOpen)
            {
                foreach (var clientProxy in this.proxyList.Values)
                {
                    clientProxy.Dispose();
                }
            }

            _isUserConnected = false;
            _logOnName = string.Empty;
        }

        /// <summary>
        /// Re-queries the server version without touching proxies or the connected state.
        /// </summary>
        internal void RefreshConnectionData()
        {
            // check if serverversion is available.
            this.UpdateServerVersion();
        }

        /// <summary>
        /// A token cache selects the bearer-token path. Otherwise the legacy path authenticates
        /// with the credential from GetNetworkCredential.
        /// </summary>
        private void UpdateServerVersion()
        {
            if (this.TokenCache != null)
            {
                this.UpdateServerVersionOAuth(this.TokenCache);
            }
            else
            {
                this.UpdateServerVersionLegacy();
            }
        }

        /// <summary>
        /// Queries the server version with a bearer token from tokenCache, first at the
        /// ServerServiceOAuth.svc URL. If that endpoint is not found, it retries with the URN as
        /// the logical address and the URL as the physical one. Any remaining error is converted or
        /// wrapped and thrown, so _serverVersion is written only on success.
        /// </summary>
        private void UpdateServerVersionOAuth(ITokenCache tokenCache)
        {
            ChannelFactory<IServerService> channelFactory = null;
            try
            {
                var binding = GetBinding();
                var serverUrl = GetServiceUri("ServerServiceOAuth.svc", "serverservice", "Url");
                var serverUrn = GetServiceUri("ServerServiceOAuth.svc", "serverservice", "Urn");
                Version version = null;
                Exception exception = null;

                // try actual address first
                try
                {
                    var serverAddress = new EndpointAddress(serverUrl, Array.Empty<AddressHeader>());
                    channelFactory = new ChannelFactory<IServerService>(binding, serverAddress);
                    channelFactory.Endpoint.AddBearerTokenBehavior(tokenCache);

                    // Any failure is kept in exception rather than thrown so the not-found case
                    // can be retried below; only OutOfMemoryException escapes at once.
                    version = channelFactory.CreateChannel().GetServerVersion();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex) { exception = ex; }

                // actual was not found retry with the via address. Most likely Load Balancing scenario.
                if (exception is EndpointNotFoundException)
                {
                    // Clearing the first error means only the outcome of the retry decides whether
                    // the query fails.
                    exception = null;

                    try
                    {
                        // Use New Service Uri to retrieve Endpoints list.
                        var serverAddressVia = new EndpointAddress(serverUrn, Array.Empty<AddressHeader>());
                        channelFactory = new ChannelFactory<IServerService>(binding, serverAddressVia);
                        // The endpoint address stays the URN while ClientViaBehavior sends the
                        // request to the physical server URL.
                        channelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(serverUrl));
                        channelFactory.Endpoint.AddBearerTokenBehavior(tokenCache);

                        version = channelFactory.CreateChannel().GetServerVersion();
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex) { exception = ex; }
                }

                if (exception != null)
                {
                    // ExceptionConverter may map the error to a connection-specific exception
                    // using ServerName and ServerPort. A null result falls back to a VmoException
                    // carrying the original message and inner exception.
                    var converted = ExceptionConverter.GetConnectionConvertedException(exception, this.ServerName, this.ServerPort);
                    if (converted != null)
                    {
                        throw converted;
                    }

                    throw new VmoException(exception.Message, exception);
                }

                _serverVersion = new ServerVersion(version.Major, version.Minor, version.Revision);
            }
            finally
            {
                // Close shuts the factory down gracefully; if it throws, Abort tears it down
                // instead. An OutOfMemoryException from Close is swallowed without aborting.
                if (channelFactory != null)
                {
                    try
                    {
                        channelFactory.Close();
                    }
                    catch (OutOfMemoryException)
                    {
                    }
                    catch (Exception)
                    {
                        // closing failed - abort instead.
                        channelFactory.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Same direct-then-via lookup as the bearer-token path, but against ServerService.svc. It
        /// authenticates with an SPN identity plus either the Windows credential or a user name and
        /// password.
        /// </summary>
        private void UpdateServerVersionLegacy()
        {
            ChannelFactory<IServerService> channelFactory = null;
            try
            {
                var binding = GetBinding();
                var networkCredential = GetNetworkCredential();
                var serverUrl = GetServiceUri("ServerService.svc", "serverservice", "Url");
                var serverUrn = GetServiceUri("ServerService.svc", "serverservice", "Urn");
                // One SPN, derived from the physical URL, serves both the direct and the via
                // attempt, since both reach the same server.
                var spn = SpnFactory.GetSpn(serverUrl);
                Version version = null;
                Exception exception = null;

                // try actual address first
                try
                {
                    var identity = EndpointIdentity.CreateSpnIdentity(spn);
                    var serverAddress = new EndpointAddress(serverUrl, identity, Array.Empty<AddressHeader>());
                    channelFactory = new ChannelFactory<IServerService>(binding, serverAddress);
                    // Windows logins pass the NetworkCredential as is. Basic logins copy its user
                    // name and password and accept a server certificate that is either
                    // chain-trusted or placed in the trusted people store.
                    if (this.IsWindowsLogin)
                    {
                        channelFactory.Credentials.Windows.ClientCredential = networkCredential;
                    }
                    else
                    {
                        // A self signed certificate is accepted when it is placed in the trusted people store.
                        channelFactory.Credentials.ServiceCertificate.SslCertificateAuthentication =
                            new System.ServiceModel.Security.X509ServiceCertificateAuthentication()
                            {
                                CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.PeerOrChainTrust
                            };
                        channelFactory.Credentials.UserName.UserName = networkCredential.UserName;
                        channelFactory.Credentials.UserName.Password = networkCredential.Password;
                    }

                    // With SupportInteractive false WCF shows no credential prompt, so a missing
                    // or wrong credential surfaces as an exception.
                    channelFactory.Credentials.SupportInteractive = false;
                    version = channelFactory.CreateChannel().GetServerVersion();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex) { exception = ex; }

                // actual was not found retry with the via address. Most likely Load Balancing scenario.
                if (exception is EndpointNotFoundException)
                {
                    exception = null;

                    try
                    {
                        // Use New Service Uri to retrieve Endpoints list.
                        var identityVia = EndpointIdentity.CreateSpnIdentity(spn);
                        var serverAddressVia = new EndpointAddress(serverUrn, identityVia, Array.Empty<AddressHeader>());
                        channelFactory = new ChannelFactory<IServerService>(binding, serverAddressVia);
                        channelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(serverUrl));
                        if (this.IsWindowsLogin)
                        {
                            channelFactory.Credentials.Windows.ClientCredential = networkCredential;
                        }
                        else
                        {
                            // A self signed certificate is accepted when it is placed in the trusted people store.
                            channelFactory.Credentials.ServiceCertificate.SslCertificateAuthentication =
                                new System.ServiceModel.Security.X509ServiceCertificateAuthentication()
                                {
                                    CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.PeerOrChainTrust
                                };
                            channelFactory.Credentials.UserName.UserName = networkCredential.UserName;
                            channelFactory.Credentials.UserName.Password = networkCredential.Password;
                        }

                        channelFactory.Credentials.SupportInteractive = false;
                        version = channelFactory.CreateChannel().GetServerVersion();
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex) { exception = ex; }
                }

                if (exception != null)
                {
                    var converted = ExceptionConverter.GetConnectionConvertedException(exception, this.ServerName, this.ServerPort, true);
                    if (converted != null)
                    {
                        throw converted;
                    }

                    throw new VmoException(exception.Message, exception);
                }

                // As in the bearer-token path, only Major, Minor and Revision are kept.
                _serverVersion = new ServerVersion(version.Major, version.Minor, version.Revision);
            }
            finally
            {
                if (channelFactory != null)
                {
                    try
                    {
                        channelFactory.Close();
                    }
                    catch (OutOfMemoryException)
                    {
                    }
                    catch (Exception)
                    {
                        // closing failed - abort instead.
                        channelFactory.Abort();
                    }
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed guard makes repeated calls do nothing. Disconnect runs only when disposing
        /// is true, which the public Dispose passes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                Disconnect();
            }

            _disposed = true;
        }
        #endregion
    }
}
