/*
 * Logs in to one server through its ServerCommandService SOAP proxy and keeps the login token
 * fresh. Login first decides whether the host is an enterprise or a corporate server, using cached
 * login settings or by probing both service URLs. It then points the proxy at the matching URL and
 * logs in synchronously. A one-shot timer later fires an asynchronous relogin with the current
 * token before it expires. ServerServiceLoginCompleted then stores the new token and re-arms the
 * timer, or clears the token and retries after ten seconds.
 */
using System;
using System.Net;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.Proxy.Server;

namespace VideoOS.Mobile.Server
{
    /// <summary>
    /// Login to one server.  
    /// </summary>
    [Obsolete]
    class LoginServer
    {
        private ServerCommandService _serverService;
        private bool _usingLogin;
        private bool _loggedIn;
        /// <summary>
        /// A one-shot timer: every Change call passes -1 as the period, so each relogin has to
        /// schedule the next one itself.
        /// </summary>
        private Timer _tokenExpireTimer;
        private readonly string SERVER_URL_FORMAT_STRING_ENTERPRISE = "http://{0}:{1}/servercommandservice/servercommandservice.asmx";
        private readonly string SERVER_URL_FORMAT_STRING_CORPORATE = "http://{0}:{1}/ServerAPI/ServerCommandService.asmx";
        private Guid _instanceId;
        private Guid _serverGuid;
        private LoginInfo _loginInfo = null;
        internal LoginInfo LoginInfo
        {
            get { return _loginInfo; }
            set { _loginInfo = value; }
        }

        private ServerTypes _serverType = ServerTypes.UNKNOWN;
        internal ServerTypes ServerType
        {
            get { return _serverType; }
            set { _serverType = value; }
        }

        internal Guid ServerGuid { get { return _serverGuid; } }

        /// <summary>
        /// User state passed with each asynchronous relogin.
        /// </summary>
        static readonly string ASYNC_RELOGIN_USERSTATE = "ASYNC_RELOGIN_USERSTATE";

        internal LoginServer()
        {
            _serverService = new ServerCommandService();
            // Default Windows credentials, used until Login or cached login settings replace them.
            _serverService.Credentials = CredentialCache.DefaultCredentials;
            _serverService.LoginCompleted += ServerServiceLoginCompleted;
            // Fixed for this instance and sent with every login call, so each relogin presents the
            // same instance id.
            _instanceId = Guid.NewGuid();
            _loginInfo = new LoginInfo();
            _loginInfo.Token = "";
        }

        private void CoordinateServertype(Uri uri)
        {
            // Cached settings take priority over probing. They supply both the credentials,
            // replacing those passed to Login, and the server type: "XPCO" means corporate and
            // anything else means enterprise.
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(uri.DnsSafeHost);
            if (settings != null)
            {
                _serverService.Credentials = settings.CredentialCache;
                if (settings.ServerType == "XPCO")
                {
                    ServerType = ServerTypes.CORPORATE;
                }
                else
                {
                    ServerType = ServerTypes.ENTERPRISE;
                }
            }
            else
            {
                ServerType = GetServerType(uri.DnsSafeHost, uri.Port);
            }
            // Set last because probing in GetServer leaves the proxy URL at the last address it
            // tried. For an unknown type this becomes an empty string.
            _serverService.Url = GetUrl(uri);
        }

        /// <summary>
        /// This logs in to the server with the server's uri as input.
        /// Please note that this method can take time because it needs to ping the server to see what
        /// type of server it is - corporate or enterprise. After this is done a successful login request is sent to that server
        /// and a loginInfo is retrieved.
        /// </summary>
        /// <param name="uri">One of the addresses that the server can be reached through.</param>
        /// <param name="credentials">The credentials to login to the server with.</param>
        /// <returns>True if the login succeeded.</returns>
        public bool Login(Uri uri, CredentialCache credentials)
        {
            string playbackSessionId = "";
            this._loggedIn = false;

            _serverService.Credentials = credentials;

            CoordinateServertype(uri);
            // Created disabled; it is armed only once a login returns a time to live.
            this._tokenExpireTimer = new Timer(_tokenExpireTimer_Callback);
            this._tokenExpireTimer.Change(-1, -1);

            try
            {
                this._loginInfo = _serverService.Login(_instanceId, playbackSessionId);
            }
            catch (WebException)
            {
                // A web error during login is reported as invalid credentials for that host. Any
                // other error just returns false.
                throw new InvalidCredentialsDRARIVELException(uri.DnsSafeHost);
            }
            catch (Exception)
            {
                return false;
            }
            
            // The time to live arrives in microseconds; SetupTokenTimerExpire converts it.
            SetupTokenTimerExpire(_loginInfo.TimeToLive.MicroSeconds);
            // Login counts as successful only when the token is not empty.
            this._loggedIn = _loginInfo.Token != string.Empty;

            if (this._loggedIn)
                this._usingLogin = true;

            return this._loggedIn;
        }

        public bool IsLoggedIn
        {
            get { return this._loggedIn; }
        }

        /// <summary>
        /// Use to logout a user.
        /// </summary>
        /// <returns>True if logout succesfull</returns>
        public bool Logout()
        {
            if (_serverService != null)
            {
                // The handler is detached whether or not a login succeeded, but the timer is
                // disposed only while logged in.
                _serverService.LoginCompleted -= ServerServiceLoginCompleted;
            }
            if (this._loggedIn)
            {
                if (_tokenExpireTimer != null)
                {
                    _tokenExpireTimer.Dispose();
                    _tokenExpireTimer = null;
                }
                _loggedIn = false;
                return true;
            }
            return false;
        }

        internal ViewGroupInfo[] GetViewGroups()
        {
            return _serverService.GetViewGroups(_loginInfo.Token);
        }

        internal ViewGroup GetViewGroup(Guid id)
        {
            return _serverService.GetViewGroupData(_loginInfo.Token, id);
        }

        public void DisconnectServer()
        {
            if (_serverService != null)
            {
                _serverService.LoginCompleted -= ServerServiceLoginCompleted;
            }
            // Clears the token, so later calls through this object send an empty token.
            LoginInfo.Token = "";

            if (_tokenExpireTimer != null)
            {
                _tokenExpireTimer.Dispose();
                _tokenExpireTimer = null;
            }
        }

        internal void TryReconnect()
        {
            try
            {
                // A synchronous relogin that presents the current token. Any failure clears the
                // token instead of throwing.
                LoginInfo = _serverService.Login(_instanceId, LoginInfo.Token);
            }
            catch
            {
                LoginInfo.Token = "";
            }
        }

        private void _tokenExpireTimer_Callback(object state)
        {
            // The timer callback runs on a thread-pool thread, and the result arrives in
            // ServerServiceLoginCompleted.
            this._serverService.LoginAsync(this._instanceId, this.LoginInfo.Token, ASYNC_RELOGIN_USERSTATE);
        }

        private void ServerServiceLoginCompleted(object sender, LoginCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    //make a new token if success
               LoginInfo = e.Result;
               // Re-arms the timer from the new token's lifetime, which keeps the refresh cycle
               // going.
               SetupTokenTimerExpire(e.Result.TimeToLive.MicroSeconds);
                    
                }
                else
                {
                    LoginInfo.Token = "";

                    System.Diagnostics.Trace.WriteLine(e.Error.GetType() + ": " + e.Error.Message + "\n" + e.Error.StackTrace);

                    if (_tokenExpireTimer != null)
                    {
                        // Tries the relogin again after ten seconds with the now empty token. Each
                        // later failure re-arms the timer the same way.
                        _tokenExpireTimer.Change(10000, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Windows.Log.Log.Error("Login", ex.Message);
            }

        }

        private void SetupTokenTimerExpire(long tokenExpire)
        {
            long nextTimeout;
            // Converts microseconds to milliseconds and fires at the later of five minutes before
            // expiry and 60% of the lifetime. A four-hour token (14,400,000 ms) gives 14,100,000
            // versus 8,640,000, so the timer fires after 14,100,000 ms. A ten-minute token
            // (600,000 ms) gives 300,000 versus 360,000, so it fires after 360,000 ms.
            long triggerMinutesEarlier = tokenExpire / 1000 - 300000L;
            long triggerPercentage = (long)(tokenExpire / 1000 * 0.6);
            if (triggerMinutesEarlier > triggerPercentage)
            {
                nextTimeout = triggerMinutesEarlier;
            }
            else
            {
                nextTimeout = triggerPercentage;
            }
            _tokenExpireTimer.Change(nextTimeout, -1);
        }


        private ServerTypes GetServerType(string Host, int Port)
        {
            string serverURL = String.Format(SERVER_URL_FORMAT_STRING_ENTERPRISE, Host, Port);
            // Enterprise is probed first, so a host that answers at both URLs is treated as
            // enterprise.
            if (GetServer(serverURL) == true)
            {
                return ServerTypes.ENTERPRISE;
            }

            serverURL = String.Format(SERVER_URL_FORMAT_STRING_CORPORATE, Host, Port);
            if (GetServer(serverURL) == true)
            {
                return ServerTypes.CORPORATE;
            }

            return ServerTypes.UNKNOWN;
        }

        private bool GetServer(string Url)
        {
            _serverService.Url = Url;

            try
            {
                // A positive version number counts as a reachable server of that type. Errors and
                // non-positive versions count as not found.
                if (_serverService.GetVersion() > 0)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.GetType() + ": " + ex.Message + "\n" + ex.StackTrace);
                return (false);
            }
        }

        internal ServerCommandService ServerService
        {
            get { return _serverService; }
        }

        /// <summary>
        /// Parses a string address and builds the service URL the same way as the Uri overload.
        /// </summary>
        private string GetUrl(string serverurl)
        {
            Uri uri = new Uri(serverurl);
            return GetUrl(uri);
        }

        private string GetUrl(Uri serverAddress)
        {

            string Url = "";
            // Only the host and port of the address are kept; the scheme and path come from the
            // format string for the server type.
            switch (ServerType)
            {
                case ServerTypes.ENTERPRISE:
                    Url = String.Format(SERVER_URL_FORMAT_STRING_ENTERPRISE, serverAddress.Host, serverAddress.Port);
                    break;
                case ServerTypes.CORPORATE:
                    Url = String.Format(SERVER_URL_FORMAT_STRING_CORPORATE, serverAddress.Host, serverAddress.Port);
                    break;
                default:
                    break;
            }
            return Url;
        }
    }
}
