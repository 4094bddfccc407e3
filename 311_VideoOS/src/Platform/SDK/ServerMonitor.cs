using System;
using System.Security;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Used to monitor the connection state of a management server.
    /// </summary>
    public class ServerMonitor : IDisposable
    {
        /// <summary>
        /// Minimum number of seconds for poll interval
        /// </summary>
        public const int MinPollInterval = 5;
        /// <summary>
        /// Default poll interval
        /// </summary>
        public const int DefPollInterval = 15;

        private object _syncObject = new object();
        private bool? _isConnected = null;
        private int _pollInterval = DefPollInterval;
        private Thread _thread = null;
        private bool _stop = false;
        private UserContext _userContext;
        private bool _isDisposed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uri">URI of the management server.</param>
        public ServerMonitor(Uri uri)
        {
            _userContext = new UserContext();
            _userContext.Configuration = new SDKConfiguration(_userContext);
            Uri = uri;
            // This constructor reuses the credentials of an application that has already logged
            // on; it succeeds only when they match the cached login settings for this host.
            if (EnvironmentManager.Instance != null &&
                EnvironmentManager.Instance.LoginNetworkCredential != null &&
                EnvironmentManager.Instance.ApplicationLoggedOn == true)
            {
                var nc = EnvironmentManager.Instance.LoginNetworkCredential.GetCredential(Uri, EnvironmentManager.Instance.LoginAuthType);
                if (nc != null)
                {
                    _userContext.CredentialCache.Add(Uri, EnvironmentManager.Instance.LoginAuthType, nc);
                    var loginSettings = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(uri.DnsSafeHost); // Assume Windows login (since an NC already exists) on URI has already happened...
                    // Different credentials must not reuse settings cached for another user, so
                    // the constructor throws instead.
                    if (loginSettings != null && CredentialUtil.AreNetworkCredentialsEqual(loginSettings.NetworkCredential, nc))
                    {   // if the given credential is equal to the cached one, then one could reuse the login settings otherwise fail
                        _userContext.AddLoginSettings(loginSettings);
                        ((SDKConfiguration)_userContext.Configuration).AddConfiguration(_userContext.LoginSettings, true);   // Need to create configuration here, event if it is not used later
                        return;
                    }
                }
            }
            // Reached when nobody is logged on, no credential exists for the URI, or the cached
            // settings do not match.
            throw new InvalidCredentialsDRARIVELException(uri.DnsSafeHost);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uri">URI of the management server.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password</param>
        /// <param name="adUser">If true, username is a member of a Windows domain</param>
        [Obsolete("This constructor is deprecated, please use ServerMonitor(bool, Uri, string, string, bool) instead.")]
        public ServerMonitor(Uri uri, string username, string password, bool adUser)
          : this(false, uri, username, VideoOS.Platform.Login.Util.ToSecureString(password), adUser)
        {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="secureOnly">true if connection must be secure</param>
        /// <param name="uri">URI of the management server.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password</param>
        /// <param name="adUser">If true, username is a member of a Windows domain</param>
        public ServerMonitor(bool secureOnly, Uri uri, string username, string password, bool adUser)
          : this(secureOnly, uri, username, VideoOS.Platform.Login.Util.ToSecureString(password), adUser)
        {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="uri">URI of the management server.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password</param>
        /// <param name="adUser">If true, username is a member of a Windows domain</param>
        [Obsolete("This constructor is deprecated, please user ServerMonitor(bool, Uri, string, SecureString, bool) instead.")]
        public ServerMonitor(Uri uri, string username, SecureString password, bool adUser)
          : this(false, uri, username, password, adUser)
        {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="secureOnly">true if connection must be secure</param>
        /// <param name="uri">URI of the management server.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password</param>
        /// <param name="adUser">If true, username is a member of a Windows domain</param>
        public ServerMonitor(bool secureOnly, Uri uri, string username, SecureString password, bool adUser)
        {
            _userContext = new UserContext();
            _userContext.Configuration = new SDKConfiguration(_userContext);
            Uri = uri;
            // AD users authenticate with Negotiate and other users with Basic. This scheme key
            // must match the one used for the later lookups in the cache.
            if (adUser)
            {
                var nc = VideoOS.Platform.Login.Util.BuildNetworkCredential(username, password, "Negotiate");
                _userContext.CredentialCache.Add(Uri, "Negotiate", nc);
            }
            else
            {
                var nc = VideoOS.Platform.Login.Util.BuildNetworkCredential(username, password, "Basic");
                _userContext.CredentialCache.Add(Uri, "Basic", nc);
            }
            var loginSettings = new LoginSettings(Uri, _userContext.CredentialCache, Guid.Empty, Uri.DnsSafeHost, secureOnly);
            _userContext.AddLoginSettings(loginSettings);
            ((SDKConfiguration)_userContext.Configuration).AddConfiguration(_userContext.LoginSettings, true);   // Need to create configuration here, event if it is not used later
        }

        /// <summary>
        /// After the ClientControl have been given the connect details, the Init must be called to start
        /// the connection attempts.
        /// </summary>
        /// <exception cref="DRARIVELException">If background thread cannot be started.</exception>
        public void Init()
        {
            try
            {
                // Calling this again while the thread runs does nothing.
                if (_thread == null)
                {
                    _stop = false;
                    _thread = new Thread(Run);
                    _thread.Name = "ServerMonitor:" + Uri?.ToString();
                    _thread.Start();
                }
            }
            catch (Exception e)
            {
                throw new DRARIVELException("Unable to connect to EventServer.CommunicationService", e);
            }
        }

        /// <summary>
        /// Terminates the background thread and closes the socket towards the management server.
        /// </summary>
        public void Close()
        {
            Thread stopThread = null;
            lock (_syncObject)
            {
                if (_thread != null)
                {
                    stopThread = _thread;
                    _stop = true;
                }
            }
            // Wait outside of lock
            stopThread?.Join(TimeSpan.FromSeconds(2));
            // The write happens outside the lock, as does the thread's own clear at exit.
            _thread = null;
        }

        /// <summary>
        /// Protected Dispose method.
        /// </summary>
        /// <param name="disposing">true if called from Dispose(), false if called from the finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only signals the loop to stop. It neither joins the thread nor clears it, so
            // Running can stay true for a short time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    lock (_syncObject)
                    {
                        _stop = true;
                    }
                    _isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Dispose method. This disposes any child objects and frees up the resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True if ServerMonitor currently has a working connection towards the management server.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                lock (_syncObject)
                {
                    return _isConnected ?? false;
                }
            }
            internal set
            {
                lock (_syncObject)
                {
                    // The event fires only on a change. The first poll always fires, because the
                    // state starts as null.
                    if (!_isConnected.HasValue || _isConnected.Value != value)
                    {
                        _isConnected = value;
                        // Handlers run while the lock is held, so a handler that waits on another
                        // thread which reads IsConnected will deadlock.
                        FireConnectionStateChanged(value ? ConnectStates.Connected : ConnectStates.Disconnected);
                    }
                }
            }
        }

        /// <summary>
        /// Number of seconds between polling for changes to server information.
        /// <para>Default value is <see cref="DefPollInterval">DefPollInterval (15 seconds)</see></para>
        /// <para>Minimum value that will be accepted is <see cref="MinPollInterval">MinPollInterval (5 seconds)</see></para>
        /// </summary>
        public int PollInterval
        {
            get => _pollInterval;
            // Values below five seconds are raised to five. Example: 2 becomes 5.
            set => _pollInterval = Math.Max(value, MinPollInterval);
        }

        /// <summary>
        /// The URI to the management server.
        /// </summary>
        public Uri Uri { get; private set; }

        /// <summary>
        /// Connection state changed event.
        /// <seealso cref="ConnectionStateChangedEventHandler"/><seealso cref="ConnectionStateChangedEventArgs"/>
        /// </summary>
        public event ConnectionStateChangedEventHandler ConnectionStateChangedEvent;

        /// <summary>
        /// The last exception that was encountered while connecting to the management server.
        /// </summary>
        public Exception LastException
        {
            get
            {
                // A stored exception is reported only while disconnected.
                if (!IsConnected)
                {
                    return ((SDKConfiguration)_userContext.Configuration).LastException(Uri);
                }
                return null;
            }
        }

        /// <summary>
        /// Returns true, if Server monitor is running
        /// </summary>
        public bool Running => _thread != null;

        /// <summary>
        /// Gets the <see cref="ServerId">ServerId</see> of the monitored server.
        /// </summary>
        public ServerId ServerId => _userContext.Configuration.ServerFQID?.ServerId;

        internal void FireConnectionStateChanged(ConnectStates connectionState)
        {
            try
            {
                ConnectionStateChangedEvent?.Invoke(this, new ConnectionStateChangedEventArgs(connectionState));
            }
            // we can get an InvalidOperation exception when sending an event when the Connection is being shut down
            catch (Exception) {}
        }

        /// <summary>
        /// Backround thread
        /// </summary>
        private void Run()
        {
            try
            {
                EnvironmentManager.Instance.Log(false, "ServerMonitor background thread", "Now starting...");
                // Initially unknown
                _isConnected = null;
                
                while (!_stop)
                {
                    // Check status
                    try
                    {
                        IsConnected = ((ISDKConfiguration)_userContext.Configuration).CheckServerConnection(Uri);
                    }
                    catch (Exception)
                    {
                        IsConnected = false;
                    }
                    // Then wait...
                    for (int w = 0; w < _pollInterval; w++)
                    {
                        if (_stop) 
                            break;
                        Thread.Sleep(1000);
                    }
                }

                ((ISDKConfiguration)_userContext.Configuration).LogoutAllServers();
                ((ISDKConfiguration)_userContext.Configuration).RemoveAllServers();
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "ServerMonitor background thread", "Exception:" + e.Message);
            }
            lock (_syncObject)
            {
                // Clearing the thread lets Init start a new one after the loop ends.
                _thread = null;
            }
        }

    }
}
