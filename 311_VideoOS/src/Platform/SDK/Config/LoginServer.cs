/*
 * Finds out what kind of server sits behind a URI, logs into it, and then passes configuration,
 * bookmark, preset, event and alert calls to a SOAP ServerCommandService proxy. The constructor
 * calls Connect, which builds the proxy and wires its async-completed events. CoordinateServertype
 * then either trusts the stored server type or probes the network for it, and points the proxy Url
 * at the matching service path. GetSystemInfoAndLogin logs in and fills the shared ISystemInfo
 * with ids and properties. The single _serverService instance is shared state: probing rewrites
 * its Url, so type coordination must finish before other calls rely on it. Most later calls pass a
 * token, and many go through CallWithRetry, which rebuilds the proxy once after a communication or
 * disposal failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml;
using System.Net;
using System.Net.Cache;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.Common;
using DateTime = System.DateTime;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Members such as UserContext, _systemInfo, ServerType, LoginInfo, InstanceGuid and the token
    /// timer helpers are not declared here and come from LoginServerBase. This class supplies the
    /// transport, the server-type detection and the service calls.
    /// </summary>
    public class LoginServer : LoginServerBase, ILoginServer
    {
        /// <summary>
        /// The one proxy every call goes through. It is created by Connect and set to null by
        /// CloseConnection. CallWithRetry reconnects when it finds null, but the methods that call
        /// it directly use it as it is.
        /// </summary>
        VideoOS.Platform.SDK.Proxy.Server.ServerCommandService _serverService = null;
        /// <summary>
        /// The raw systeminfo.xml document from an enterprise server. It is reset to null at the
        /// start of each GetSystemInfoAndLogin and stays null when the server is corporate.
        /// </summary>
        System.Xml.XmlDocument _enterpriseSystemInfo = null;
        /// <summary>
        /// The configuration fetched with GetConfiguration from a corporate server. It is reset to
        /// null at the start of each GetSystemInfoAndLogin and stays null when the server is
        /// enterprise.
        /// </summary>
        VideoOS.Platform.SDK.Proxy.Server.ConfigurationInfo _corporateSystemInfo = null;
        /// <summary>
        /// Credentials assigned to every proxy that Connect creates, including those rebuilt after
        /// a failure.
        /// </summary>
        System.Net.CredentialCache _credentialCache = null;
        /// <summary>
        /// The service URL last computed by GetUrl inside CoordinateServertype. GetGuidAndName
        /// builds a Uri from it, so type coordination has to run first.
        /// </summary>
        string _url;

        /// <summary>
        /// This is an internal method, please ignore.
        /// </summary>
        public System.Xml.XmlDocument EnterpriseSystemInfo
        {
            get { return _enterpriseSystemInfo; }
        }

        /// <summary>
        /// This is an internal method, please ignore.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IConfigurationInfo CorporateSystemInfo // Hack to handle different in EE and Corp systeminfo
        {
            // Exposes the corporate configuration through the interface type. It is null unless
            // the last GetSystemInfoAndLogin took the corporate path.
            get { return _corporateSystemInfo; }
        }

        readonly string SERVER_URL_FORMAT_STRING_ENTERPRISE = "http://{0}:{1}/servercommandservice/servercommandservice.asmx";
        readonly string SERVER_URL_FORMAT_STRING_CORPORATE = "http://{0}:{1}/ServerAPI/ServerCommandService.asmx";
        
        /// <summary>
        /// Constructor
        /// </summary>
        public LoginServer(UserContext userContext, ISystemInfo systemInfo, System.Net.CredentialCache credentialCache)
        {
            // The fields must be assigned before Connect runs, because Connect reads
            // _credentialCache when it builds the proxy and registers the event handlers.
            UserContext = userContext;
            _systemInfo = systemInfo;
            _credentialCache = credentialCache;
            Connect();
        }

        /// <summary>
        /// Decides the server type and sets the proxy Url. A stored LoginSettings type of "XPCO" or
        /// "XPE" is trusted without any network call. Any other value triggers a probe, and the
        /// learned type is written back so the next run skips the probe. ServerId.ServerType is
        /// then made to match ServerType. An unknown server throws only when throwexception is
        /// true; otherwise the exception is recorded in _systemInfo.LastException and the method
        /// carries on.
        /// </summary>
        public override void CoordinateServertype(System.Uri uri, ISystemInfo systemInfoEx, bool throwexception)
        {
            // Trusted path: the Url is set straight from the format string, with no reachability
            // check.
            if (systemInfoEx.LoginSettings.ServerType == "XPCO")
            {
                ServerType = ServerTypes.CORPORATE;
                _serverService.Url = String.Format(SERVER_URL_FORMAT_STRING_CORPORATE, uri.Host, uri.Port);
            }
            else if (systemInfoEx.LoginSettings.ServerType == "XPE")
            {
                ServerType = ServerTypes.ENTERPRISE;
                _serverService.Url = String.Format(SERVER_URL_FORMAT_STRING_ENTERPRISE, uri.Host, uri.Port);
            }
            else
            {
                // Probing rewrites _serverService.Url on every attempt. Afterwards the Url holds
                // whichever probe URL ran last, until the GetUrl step below replaces it.
                ServerType = GetServerType(uri.Host, uri.Port, systemInfoEx.AuthenticationType);

                if (ServerType == ServerTypes.CORPORATE)
                {
                    systemInfoEx.LoginSettings.ServerType = "XPCO";
                }

                if (ServerType == ServerTypes.ENTERPRISE)
                {
                    systemInfoEx.LoginSettings.ServerType = "XPE";
                }
            }

            // Override with ServerType learned from GetServerType
            if (ServerType == ServerTypes.CORPORATE)
                systemInfoEx.ServerId.ServerType = "XPCO";
            else if (ServerType == ServerTypes.ENTERPRISE)
                systemInfoEx.ServerId.ServerType = "XPE";
            else
            {
                // With throwexception false, execution continues with ServerType still UNKNOWN.
                // GetUrl then falls back to the enterprise path.
                if (throwexception)
                    throw new ServerNotFoundDRARIVELException(uri.DnsSafeHost);
                _systemInfo.LastException = new ServerNotFoundDRARIVELException(uri.DnsSafeHost);                
            }
            
            // A stored type of exactly "XP" leaves both the Url and the context untouched. Any
            // other value, including one just learned by the probe, gets the Url recomputed from
            // ServerType.
            if (systemInfoEx.LoginSettings.ServerType != "XP")
            {
                // The context's server id is replaced by systemInfoEx.ServerId only when the
                // context still carries type "XP" and points at the same host, so it picks up the
                // learned type and id.
                if (this.UserContext.Configuration.ServerFQID.ServerId.ServerType == "XP" && 
                    this.UserContext.Configuration.ServerFQID.ServerId.ServerHostname == systemInfoEx.LoginSettings.Uri.DnsSafeHost)
                {
                    this.UserContext.Configuration.ServerFQID.ServerId = systemInfoEx.ServerId;
                }

                _url = GetUrl(uri);
                _serverService.Url = _url;
            }
        }

        /// <summary>
        /// The 2000 timeout keeps shutdown from waiting the usual 15000, and it stays at 2000
        /// afterwards. An empty token skips the remote Logout. Any failure is swallowed. The events
        /// are unregistered either way, but the proxy is not disposed.
        /// </summary>
        internal override void LogoutService(Guid instanceGuid, string token)
        {
            if (_serverService != null)
            {
                try
                {
                    _serverService.Timeout = 2000;
                    if (token != "")	// No need to logout if no token exist 
                    {
                        _serverService.Logout(instanceGuid, token);
                    }						
                }
                catch (Exception)
                {
                }
                UnregisterEvents();
            }
        }
        
        /// <summary>
        /// A synchronous login with the given token. GetSystemInfoAndLogin passes an empty token
        /// for the first login.
        /// </summary>
        internal override VideoOS.Platform.SDK.Interface.ILoginInfo LoginService(System.Guid instanceGuid, string currentToken)
        {
            return _serverService.Login(instanceGuid, currentToken);
        }

        /// <summary>
        /// LoginInProgress stops a timer tick from starting a second renewal while one is pending.
        /// The result arrives later through LoginCompleted, which RegisterEvents wires to
        /// ServerCommandServiceLoginCompleted. Only a synchronous throw from LoginAsync lands in
        /// the catch, which logs it and reports NewTokenNotAquired.
        /// </summary>
        internal override void TokenExpireTimer_Callback(Object state)
        {
            try
            {
                if (!LoginInProgress)
                {
                    LoginInProgress = true;
                    _serverService.LoginAsync(InstanceGuid, LoginInfo.Token, new object());
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "TokenExpireTimer_Callback", ex.Message);
                NewTokenNotAquired();
            }
        }
        
        /// <summary>
        /// This is an internal method, please ignore.
        /// </summary>
        /// <returns></returns>
        public bool GetSystemInfoAndLogin()
        {
            // Returns true only when the type is known, the login succeeded and the system info
            // was read. Every failure inside a branch is caught and turned into false.
            bool retval = false;
            _enterpriseSystemInfo = null;
            _corporateSystemInfo = null;

            // Passing false means an unreachable or unknown server makes this method return false
            // instead of throwing.
            CoordinateServertype(_systemInfo.Uri, _systemInfo, false);

            if (ServerType != ServerTypes.UNKNOWN)
            {
                switch (ServerType)
                {
                    case ServerTypes.ENTERPRISE:
                        //Update enterprise system info
                        try
                        {
                            // Slave info is requested only while MasterOnly is false and
                            // SlavesPopulated is still false. A success sets SlavesPopulated, so
                            // later calls ask for the master only. For example, MasterOnly false
                            // and SlavesPopulated false first gives masterOnly false, then true
                            // from then on.
                            bool masterOnly = true;
                            if (!_systemInfo.MasterOnly)
                            {
                                if (!_systemInfo.SlavesPopulated)
                                {
                                    masterOnly = false;
                                }
                            }
                            _enterpriseSystemInfo = GetImageServerDocument(_systemInfo.Uri, _systemInfo.LoginSettings.CredentialCache, masterOnly);

                            XmlNode userok = null;
                            if (_enterpriseSystemInfo != null)
                                userok = _enterpriseSystemInfo.SelectSingleNode("/methodresponse/userok");
                            // A missing document, a missing userok node, or any text other than
                            // exactly "yes" counts as a failed login.
                            if (userok == null || !userok.InnerText.Equals("yes"))
                            {
                                retval = false;
                            }
                            else
                            {
                                ((SystemInfo)_systemInfo).SlavesPopulated = true;

                                // The login, the token timer and the registration of settings
                                // happen only when UsingLogin is false.
                                if (!UsingLogin)
                                {
                                    //Login
                                    LoginInfo = _serverService.Login(InstanceGuid, "");
                                    CreateTokenTimer();
                                    NewTokenAquired();
                                    // The login settings are added to the user context and to the
                                    // global LoginSettingsCache only when EnvironmentManager is
                                    // not in user-context mode.
                                    if (!EnvironmentManager.UsingUserContext)
                                    {
                                        UserContext.AddLoginSettings(_systemInfo.LoginSettings);
                                        VideoOS.Platform.Login.LoginSettingsCache.AddLoginSettings(_systemInfo.LoginSettings);
                                    }
                                }

                                // Only the first child of engines is read. A missing engines node
                                // or an empty one throws a NullReferenceException, which the catch
                                // below turns into false.
                                XmlNode engines = _enterpriseSystemInfo.SelectSingleNode("/methodresponse/engines");
                                XmlNode engine = engines.FirstChild;

                                // engines
                                XmlNode guid = engine.SelectSingleNode("guid");
                                if (guid != null)
                                {
                                    // The Guid constructor throws on malformed text, and that
                                    // exception is also caught below, so the call returns false.
                                    Guid instanceId = new Guid(guid.InnerText);
                                    if (_systemInfo.ServerId != null)
                                        _systemInfo.ServerId.Id = instanceId;
                                    if (_systemInfo.LoginSettings != null)
                                        _systemInfo.LoginSettings.Guid = instanceId;
                                }

                                // engines
                                XmlNode macaddress = engine.SelectSingleNode("macaddress");
                                if (macaddress != null)
                                {
                                    _systemInfo.MacAddress = macaddress.InnerText;
                                }

                                // Known engine attributes are copied into Properties under fixed
                                // keys, with licensekey stored as "SLC". Other attributes are
                                // ignored, and a missing attribute leaves any earlier value in
                                // place.
                                foreach (XmlAttribute attr in engine.Attributes)
                                {
                                    switch (attr.Name)
                                    {
                                        case("servertype"):
                                            _systemInfo.Properties["ServerType"] = attr.InnerText;
                                            break;
                                        case("master"):
                                            _systemInfo.Properties["Master"] = attr.InnerText;
                                            break;
                                        case("licensekey"):
                                            _systemInfo.Properties["SLC"] = attr.InnerText;
                                            break;
                                        case("productname"):
                                            _systemInfo.Properties["ProductName"] = attr.InnerText;
                                            break;
                                        case("productversion"):
                                            _systemInfo.Properties["ProductVersion"] = attr.InnerText;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                retval = true;
                            }
                        }
                        catch (System.Exception ex)
                        {
							// Enterprise failures are only traced. The corporate branch logs
							// through EnvironmentManager instead.
							System.Diagnostics.Trace.WriteLine(ex.GetType() + ": " + ex.Message + "\n" + ex.StackTrace);
                            retval = false;
                        }
                        break;
                    // The corporate path logs in before anything else, because GetConfiguration
                    // needs LoginInfo.Token.
                    case ServerTypes.CORPORATE:
                        try
                        {
                            if (!UsingLogin)
                            {
                                //Login
                                LoginInfo = LoginService(InstanceGuid, "");
                                CreateTokenTimer();
                                NewTokenAquired();
                                if (!EnvironmentManager.UsingUserContext)
                                {
                                    UserContext.AddLoginSettings(_systemInfo.LoginSettings);
                                    VideoOS.Platform.Login.LoginSettingsCache.AddLoginSettings(_systemInfo.LoginSettings);
                                }
                            }

                            _corporateSystemInfo = _serverService.GetConfiguration(LoginInfo.Token);

                            // A license lookup failure is swallowed. The ServerType and SLC
                            // properties may then stay unset while the call still returns true.
                            try
                            {
                                VideoOS.Platform.License.LicenseManager licenseManager = new VideoOS.Platform.License.LicenseManager(UserContext);
                                _systemInfo.Properties["ServerType"] = licenseManager.ProductCode + "";
                                _systemInfo.Properties["SLC"] = licenseManager.SLC;
                            }
                            catch
                            {
                            }
                            retval = true;
                        }
                        catch (System.Exception ex)
                        {
                            EnvironmentManager.Instance.Log(true, "PerformLogin", ex.Message, ex);
                            retval = false;
                        }
                        break;
                    default:
                        break;
                }

                // After success, a context server id that still has type "XP" is replaced by the
                // id just filled in from the server.
                if (retval == true)
                    if (UserContext.Configuration.ServerFQID.ServerId.ServerType == "XP")
                    {
                        UserContext.Configuration.ServerFQID.ServerId = _systemInfo.ServerId;
                    }
            }
            return retval;
        }

        /// <summary>
        /// This is an internal method, please ignore.
        /// </summary>
        /// <returns></returns>
        public override  void GetGuidAndName()
        {
            // Fills in the login Guid only while it is still empty, so repeated calls do no
            // network work once it is known. Every failure, including a null _url passed to new
            // Uri, is logged rather than thrown.
            try
            {
                if (_systemInfo.LoginSettings.Guid == System.Guid.Empty)
                {
                    if (_systemInfo.ServerType == ServerTypes.CORPORATE)
                    {
                        // For corporate servers a WCF ServerClient with the binding from
                        // GetBinding is used. Authentication is checked before the server
                        // information is read.
                        using (var client = new Proxy.ServerClient(_systemInfo.LoginSettings, GetBinding()))
                        {
                            client.Initialize();
                            client.CheckAuthentication();
                            var info = client.GetServerInformation();
                            _systemInfo.LoginSettings.Guid = new Guid(info.InstanceId);
                            _systemInfo.LoginSettings.Name = info.Name;
                            _systemInfo.Properties["ProductVersion"] = info.Version.ToString();
                            // LastModified is stored as a tick count string, not as a formatted
                            // date.
                            _systemInfo.Properties["LastModified"] = info.LastModified.Ticks.ToString();
                        }
                    }
                    else
                    {
                        SiteInfoManager siteInfoManager = new SiteInfoManager();
                        // Non-corporate servers get the Guid from SiteInfoManager, built from
                        // _url. The flag is true only for enterprise, so an UNKNOWN type passes
                        // false.
                        _systemInfo.LoginSettings.Guid = siteInfoManager.BuildSiteInfo(new System.Uri(_url), _systemInfo.LoginSettings.CredentialCache, _systemInfo.ServerType == ServerTypes.ENTERPRISE);
                    }
                }

                // Hack to make sure that ServerId is configured for XPCO systems where we don't know extra properties
                if (EnvironmentManager.Instance.MasterSite != null &&
                    EnvironmentManager.Instance.MasterSite.ServerId.Id == System.Guid.Empty &&
                    EnvironmentManager.Instance.MasterSite.ServerId.ServerHostname == new System.Uri(_url).DnsSafeHost)
                {
                    // Copies the login Guid into the master site id only when that id is still
                    // empty and its host matches the host of _url.
                    EnvironmentManager.Instance.MasterSite.ServerId.Id = _systemInfo.LoginSettings.Guid;
                }
            }
            catch (System.Exception ex) // login failed, usually authentication failure
            {
                EnvironmentManager.Instance.Log(true, "PerformLogin-ServerClient", ex.Message, ex);
            }

        }

        /// <summary>
        /// This is an internal method, please ignore.
        /// </summary>
        /// <returns></returns>
        public void TryReconnect()
        {
            try
            {
                // Tries to renew using the current token. Any failure clears the token instead of
                // letting the exception escape.
                LoginInfo = _serverService.Login(InstanceGuid, LoginInfo.Token);
            }
            catch
            {
                LoginInfo.Token = "";
            }
        }


        /// <summary>
        /// Called from every Connect. UnregisterEvents must list the same three handlers so that a
        /// closed proxy keeps no references. Removing through a new delegate works because delegate
        /// equality compares target and method.
        /// </summary>
        private void RegisterEvents()
        {
            _serverService.LoginCompleted += new VideoOS.Platform.SDK.Proxy.Server.LoginCompletedEventHandler(ServerCommandServiceLoginCompleted);
            _serverService.BookmarkSearchTimeCompleted += new VideoOS.Platform.SDK.Proxy.Server.BookmarkSearchTimeCompletedEventHandler(_serverService_BookmarkSearchTimeCompleted);
            _serverService.BookmarkSearchFromBookmarkCompleted += new VideoOS.Platform.SDK.Proxy.Server.BookmarkSearchFromBookmarkCompletedEventHandler(_serverService_BookmarkSearchFromBookmarkCompleted);
        }


        private void UnregisterEvents()
        {
            _serverService.LoginCompleted -= new VideoOS.Platform.SDK.Proxy.Server.LoginCompletedEventHandler(ServerCommandServiceLoginCompleted);
            _serverService.BookmarkSearchTimeCompleted -= new VideoOS.Platform.SDK.Proxy.Server.BookmarkSearchTimeCompletedEventHandler(_serverService_BookmarkSearchTimeCompleted);
            _serverService.BookmarkSearchFromBookmarkCompleted -= new VideoOS.Platform.SDK.Proxy.Server.BookmarkSearchFromBookmarkCompletedEventHandler(_serverService_BookmarkSearchFromBookmarkCompleted);
        }


        /// <summary>
        /// Forwards the proxy's completion to the subscriber, with this object as the sender
        /// instead of the proxy.
        /// </summary>
        void _serverService_BookmarkSearchTimeCompleted(object sender, VideoOS.Platform.SDK.Proxy.Server.BookmarkSearchTimeCompletedEventArgs e)
        {
            if (m_BookmarkSearchTimeCompletedEventHandler != null)
                m_BookmarkSearchTimeCompletedEventHandler(this, e);
        }


        /// <summary>
        /// Same forwarding as above, for searches that start from a bookmark.
        /// </summary>
        void _serverService_BookmarkSearchFromBookmarkCompleted(object sender, VideoOS.Platform.SDK.Proxy.Server.BookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            if (m_BookmarkSearchFromBookmarkCompletedEventHandler != null)
                m_BookmarkSearchFromBookmarkCompletedEventHandler(this, e);
        }
        

        /// <summary>
        /// Pings first, so an unreachable host costs no SOAP timeout. The enterprise path is tried
        /// before the corporate one, and the corporate probe is skipped entirely for NT
        /// authentication. For example, NT authentication against a corporate-only host returns
        /// UNKNOWN.
        /// </summary>
        private ServerTypes GetServerType(string Host, int Port, AuthenticationType authenticationType)
        {
            if (!PingUtil.IsReachable(Host))
            {
                return ServerTypes.UNKNOWN;
            }
            string url = String.Format(SERVER_URL_FORMAT_STRING_ENTERPRISE, Host, Port);
            //First check for ES/EE
            if (GetServerVersion(url))
            {
                return ServerTypes.ENTERPRISE;
            }
            if (authenticationType != AuthenticationType.NT)
            {
                // If not ES/EE then check for CE
                url = String.Format(SERVER_URL_FORMAT_STRING_CORPORATE, Host, Port);
                if (GetServerVersion(url))
                {
                    return ServerTypes.CORPORATE;
                }
            }
            return ServerTypes.UNKNOWN;
        }

        /// <summary>
        /// Repoints the shared proxy at url as a side effect. The 7000 probe timeout is put back to
        /// 15000 on every path except an exception thrown from the handlers themselves.
        /// </summary>
        private bool GetServerVersion(string url)
        {
            _serverService.Url = url;
            bool retval;
            try
            {
                _serverService.Timeout = 7000;
                if (_serverService.GetVersion() > 0)
                {
                    retval = true;
                }
                else
                {
                    retval = false;
                }
                // The status code is recorded as OK even when GetVersion returned zero or less and
                // retval is false.
                _systemInfo.LastStatusCode = HttpStatusCode.OK;
            }
            catch (WebException wex)
            {
                HttpWebResponse webResponse = wex.Response as HttpWebResponse;
                if (webResponse != null)
                {
                    _systemInfo.LastStatusCode = webResponse.StatusCode;
                    // A 401 response still counts as found: something answered at that path and
                    // only the credentials were refused. Every other HTTP status counts as not
                    // found.
                    retval = webResponse.StatusCode == HttpStatusCode.Unauthorized;
                }
                else
                    retval = false;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.GetType() + ": " + ex.Message);
                retval = false;
            }
            _serverService.Timeout = 15000;
            return retval;
        }

        /// <summary>
        /// Get version(url) from newly selected server
        /// </summary>
        /// <param name="serverAddress"></param>
        public string GetUrl(System.Uri serverAddress)
        {
            // UNKNOWN and ENTERPRISE both produce the enterprise path.
            string url = "";
            switch (ServerType)
            {
                case ServerTypes.ENTERPRISE:
                default:
                    url = String.Format(SERVER_URL_FORMAT_STRING_ENTERPRISE, serverAddress.Host, serverAddress.Port);
                    break;
                case ServerTypes.CORPORATE:
                    url = String.Format(SERVER_URL_FORMAT_STRING_CORPORATE, serverAddress.Host, serverAddress.Port);
                    break;
            }
            return url;
        }


        /// <summary>
        /// Returns null when the host is unreachable. Otherwise it fetches systeminfo.xml with
        /// caching disabled and credentials pre-sent. If the userok check fails, it retries once
        /// with an explicit Basic header. The document from that retry is returned whether or not
        /// its userok says "yes".
        /// </summary>
        public XmlDocument GetImageServerDocument(System.Uri serverAddress, System.Net.ICredentials credentials, bool masterOnly)
        {
            if (!PingUtil.IsReachable(serverAddress.DnsSafeHost))
                return null;
            UriBuilder builder;
            if (masterOnly)
                builder = new UriBuilder("http", serverAddress.Host, serverAddress.Port, "/systeminfo.xml", "?suppress-slave-info=yes");
            else
                builder = new UriBuilder("http", serverAddress.Host, serverAddress.Port, "/systeminfo.xml");

            Uri uri = builder.Uri;

            HttpRequestCachePolicy policy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);

            HttpWebRequest wreq = (HttpWebRequest)WebRequest.Create(uri);
            wreq.Credentials = credentials;
            wreq.CachePolicy = policy;
            wreq.PreAuthenticate = true;

            bool loginOK = false;
            System.Xml.XmlDocument doc = null;
            try
            {
                doc = DoGetImageServerDocument(wreq);
                if (doc != null)
                {
                    XmlNode userok = doc.SelectSingleNode("/methodresponse/userok");
                    if (userok == null || !userok.InnerText.Equals("yes"))
                    {
                        loginOK = false;
                    }
                    else
                    {
                        loginOK = true;
                    }
                }
            }
            catch (System.Exception)
            {
                loginOK = false;
            }

            // give another try with basic authentication instead of Windows NT
            if (!loginOK)
            {
                // The retry happens only if the credentials yield an entry for the "Basic" scheme
                // at this address. Otherwise the first document, or null, is returned.
                NetworkCredential nPU = credentials.GetCredential(serverAddress, "Basic");
                if (nPU != null)
                {
                    // The Basic scheme header value is the Base64 of the ASCII bytes of
                    // "user:password".
                    string epi = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(nPU.UserName + ":" + nPU.Password));
                     
                    // The second request has no cache policy and no Credentials set, and any
                    // exception it throws propagates to the caller.
                    HttpWebRequest wreq2 = (HttpWebRequest)WebRequest.Create(uri);
                    wreq2.Headers.Add("Authorization", "Basic " + epi);

                    doc = DoGetImageServerDocument(wreq2);
                }
            }
            return doc;
        }

        /// <summary>
        /// Builds a WSHttpBinding with Windows message credentials. Message and string quotas are
        /// raised to int.MaxValue so large server information responses are not rejected.
        /// </summary>
        protected Binding GetBinding()
        {
            var binding = new WSHttpBinding();

            WSHttpSecurity security = binding.Security;
            security.Message.ClientCredentialType = MessageCredentialType.Windows;
            binding.MaxBufferPoolSize = 524288;
            binding.MaxReceivedMessageSize = 2147483647; // int.MaxValue
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

            return binding;
        }

        /// <summary>
        /// Wraps the action in a function that returns null, so both overloads share one retry
        /// path.
        /// </summary>
        private void CallWithRetry(Action<VideoOS.Platform.SDK.Proxy.Server.ServerCommandService> call)
        {
            CallWithRetry(s =>
                              {
                                  call(s);
                                  return null as string;
                              });
        }

        /// <summary>
        /// Reconnects first if the proxy is null. SOAP faults whose detail text is 50000 or 51000
        /// become NotAuthorizedDRARIVELException, and other SOAP faults become DRARIVELException. A
        /// communication or disposal failure closes and rebuilds the proxy and calls once more. A
        /// second failure propagates unwrapped.
        /// </summary>
        private TResult CallWithRetry<TResult>(Func<VideoOS.Platform.SDK.Proxy.Server.ServerCommandService, TResult> call)
        {
            try
            {
                if (_serverService == null)
                    Connect();
                return call(_serverService);
            }
            catch (SoapException ex)
            {
                if (ex.Detail != null)
                {
                    if (ex.Detail.InnerText == "50000" || ex.Detail.InnerText == "51000")
                        throw new NotAuthorizedDRARIVELException(ex.Message, ex);
                }

                throw new DRARIVELException(ex.Message, ex);
            }
            catch (CommunicationException)
            {
                CloseConnection();
                Connect();

                return call(_serverService);
            }
            catch (ObjectDisposedException)
            {
                CloseConnection();
                Connect();

                return call(_serverService);
            }
        }

        /// <summary>
        /// Overwrites _serverService without disposing the old proxy. CallWithRetry calls
        /// CloseConnection first, so the old handlers are detached before the new proxy registers
        /// its own.
        /// </summary>
        private void Connect()
        {
            _serverService = new VideoOS.Platform.SDK.Proxy.Server.ServerCommandService();
            _serverService.Credentials = _credentialCache;
            _serverService.Timeout = 15000;

            RegisterEvents();
        }

        /// <summary>
        /// Detaches the events, then disposes the proxy, aborting it if Dispose throws. Finally it
        /// clears the field so CallWithRetry knows it must reconnect.
        /// </summary>
        internal protected virtual void CloseConnection()
        {
            if (_serverService != null)
            {
                UnregisterEvents();

                try
                {
                    _serverService.Dispose();
                }
                catch
                {
                    _serverService.Abort();
                }

                _serverService = null;
            }
        }

        /// <summary>
        /// The subscriber list read by the forwarding handler. It changes through either the public
        /// property, which replaces it whole, or the private event accessors, which combine and
        /// remove.
        /// </summary>
        private VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler m_BookmarkSearchTimeCompletedEventHandler = null;

        private event VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _bookmarkSearchTimeCompletedEventHandler
        {
            // Lock-free add: the compare-exchange only stores the new list if the field still
            // holds the list that was read. Otherwise it retries with the newer list, so
            // concurrent adds are not lost.
            add
            {
                VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _originalHandler;
                VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _currentHandler = m_BookmarkSearchTimeCompletedEventHandler;
                do
                {
                    _originalHandler = _currentHandler;
                    VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _newHandler = (VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler)System.Delegate.Combine(_originalHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref m_BookmarkSearchTimeCompletedEventHandler, _newHandler, _originalHandler);
                }
                while ((object)_currentHandler != (object)_originalHandler);
            }
            // Lock-free remove with the same retry loop. Removing a handler that is not present
            // leaves the list unchanged.
            remove
            {
                VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _originalHandler;
                VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _currentHandler = m_BookmarkSearchTimeCompletedEventHandler;
                do
                {
                    _originalHandler = _currentHandler;
                    VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler _newHandler = (VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler)System.Delegate.Remove(_originalHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref m_BookmarkSearchTimeCompletedEventHandler, _newHandler, _originalHandler);
                }
                while ((object)_currentHandler != (object)_originalHandler);
            }
        }

        /// <summary>
        /// The setter replaces all subscribers at once, bypassing the interlocked accessors.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompletedEventHandler
        {
            get { return this.m_BookmarkSearchTimeCompletedEventHandler; }
            set { this.m_BookmarkSearchTimeCompletedEventHandler = value; }
        }

        /// <summary>
        /// The subscriber list for searches that start from a bookmark, kept in the same way as the
        /// time search list.
        /// </summary>
        private VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler m_BookmarkSearchFromBookmarkCompletedEventHandler = null;

        private event VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _bookmarkSearchFromBookmarkCompletedEventHandler
        {
            add
            {
                VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _originalHandler;
                VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _currentHandler = m_BookmarkSearchFromBookmarkCompletedEventHandler;
                do
                {
                    _originalHandler = _currentHandler;
                    VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _newHandler = (VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler)System.Delegate.Combine(_originalHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref m_BookmarkSearchFromBookmarkCompletedEventHandler, _newHandler, _originalHandler);
                }
                while ((object)_currentHandler != (object)_originalHandler);
            }
            remove
            {
                VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _originalHandler;
                VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _currentHandler = m_BookmarkSearchFromBookmarkCompletedEventHandler;
                do
                {
                    _originalHandler = _currentHandler;
                    VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler _newHandler = (VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler)System.Delegate.Remove(_originalHandler, value);
                    _currentHandler = System.Threading.Interlocked.CompareExchange(ref m_BookmarkSearchFromBookmarkCompletedEventHandler, _newHandler, _originalHandler);
                }
                while ((object)_currentHandler != (object)_originalHandler);
            }
        }

        /// <summary>
        /// The setter replaces the whole list, just like the time search property.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompletedEventHandler
        {
            get { return this.m_BookmarkSearchFromBookmarkCompletedEventHandler; }
            set { this.m_BookmarkSearchFromBookmarkCompletedEventHandler = value; }
        }

        /// <summary>
        /// Each interface MediaDeviceType is cast to the proxy enum by underlying value. Null
        /// optional filters become empty arrays or an empty string. The results arrive through the
        /// completed event, and searchData travels with the call as user state.
        /// </summary>
        public void BookmarkSearchFromBookmarkAsync(System.Guid fromBookmarkId, VideoOS.Platform.SDK.Proxy.Server.TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object searchData)
        {
            var deviceTypesSoap = new VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; ++i)
                deviceTypesSoap[i] = (VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType) deviceTypes[i];

            CallWithRetry(client => client.BookmarkSearchFromBookmarkAsync(_systemInfo.Token, fromBookmarkId, timeLimit, countLimit, deviceTypesSoap, optDeviceIds ?? new Guid[0], optUsers ?? new string[0], optSearchStr ?? "", searchData));
        }

        /// <summary>
        /// Same conversion and null handling as the bookmark-based async search. Here the search is
        /// anchored at a point in time.
        /// </summary>
        public void BookmarkSearchTimeAsync(System.DateTime time, VideoOS.Platform.SDK.Proxy.Server.TimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object searchData)
        {
            var deviceTypesSoap = new VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; ++i)
                deviceTypesSoap[i] = (VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType)deviceTypes[i];

            CallWithRetry(client => client.BookmarkSearchTimeAsync(_systemInfo.Token, time, timeLimit, countLimit, deviceTypesSoap, optDeviceIds ?? new Guid[0], optUsers ?? new string[0], optSearchStr ?? "", searchData));
        }

        /// <summary>
        /// Uses LoginInfo.Token rather than _systemInfo.Token. There is no retry: errors are logged
        /// and null is returned.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IChange[] QueryChanges(System.DateTime changesFrom)
        {
            try
            {
                return _serverService.QueryChanges(LoginInfo.Token, changesFrom);
            }
            catch (System.Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "LoginServer.QueryChanges", ex.Message, null);
            }
            return null;
        }

        /// <summary>
        /// Same contract as QueryChanges: one attempt, and the error is logged and null returned.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IRecorderInfo QueryRecorderInfo(System.Guid recorderId)
        {
            try
            {
                return _serverService.QueryRecorderInfo(LoginInfo.Token, recorderId);
            }
            catch (System.Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "LoginServer.QueryRecorderInfo", ex.Message, null);
            }
            return null;
        }

        /// <summary>
        /// Wraps the single device guid in an array. The ITimeDuration arguments are cast directly
        /// to the proxy TimeDuration, which succeeds only for objects of that type. There is no
        /// retry, and exceptions propagate.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IAlertOccurrence[] GetAlerts(Guid guid, DateTime time, VideoOS.Platform.SDK.Interface.ITimeDuration timeBefore, int maxCountBefore, VideoOS.Platform.SDK.Interface.ITimeDuration timeAfter, int maxCountAfter)
        {
            return _serverService.AlertsGetAroundWithSpan(_systemInfo.Token, 
                new System.Guid[] { guid }, 
                time, 
                (VideoOS.Platform.SDK.Proxy.Server.TimeDuration)timeBefore, 
                maxCountBefore, 
                (VideoOS.Platform.SDK.Proxy.Server.TimeDuration)timeAfter, 
                maxCountAfter);
        }

        /// <summary>
        /// A direct proxy call with no retry, so a closed proxy or a fault reaches the caller as
        /// is.
        /// </summary>
        public void MatrixMonitorActivateCamera(System.Guid matrixGuid, System.Guid cameraGuid)
        {
            _serverService.MatrixMonitorActivateCamera(_systemInfo.Token, matrixGuid, cameraGuid);
        }

        /// <summary>
        /// A direct call with no retry or fault mapping.
        /// </summary>
        public void EventTrigger(System.Guid eventGuid)
        {
            _serverService.EventTrigger(_systemInfo.Token, eventGuid);
        }

        /// <summary>
        /// Copies each key and value into the proxy's KeyValue type, one to one. A null metadata
        /// array throws before any call is made.
        /// </summary>
        public void EventTriggerWithMetadata(System.Guid eventGuid, VideoOS.Platform.SDK.Interface.IKeyValue[] metadata)
        {
            var metadataSoap = new VideoOS.Platform.SDK.Proxy.Server.KeyValue[metadata.Length];

            for (int i = 0; i < metadata.Length; i++)
            {
                metadataSoap[i] = new VideoOS.Platform.SDK.Proxy.Server.KeyValue()
                                      {
                                          Key = metadata[i].Key, 
                                          Value = metadata[i].Value
                                      };
            }
            _serverService.EventTriggerWithMetadata(_systemInfo.Token, eventGuid, metadataSoap);
        }

        /// <summary>
        /// A direct call. A SOAP fault reaches the caller unmapped.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.ICustomSetting GetCustomSettingDataGlobal(Guid platformDefinitionId)
        {
            return _serverService.GetCustomSettingDataGlobal(_systemInfo.Token, platformDefinitionId);
        }

        /// <summary>
        /// Goes through CallWithRetry, so authorization faults arrive as
        /// NotAuthorizedDRARIVELException.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            return CallWithRetry(client=>client.BookmarkGetNewReference(_systemInfo.Token, deviceId, live));
        }

        public void BookmarkDelete(Guid bookmarkId)
        {
            CallWithRetry(client => client.BookmarkDelete(_systemInfo.Token, bookmarkId));
        }

        public VideoOS.Platform.SDK.Interface.IBookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return CallWithRetry(client => client.BookmarkCreate(_systemInfo.Token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <summary>
        /// Copies MicroSeconds into a new proxy TimeDuration instead of casting, so any
        /// ITimeDuration implementation is accepted.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark[] BookmarkSearchTime(DateTime time, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            var deviceTypesSoap = new VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; ++i)
                deviceTypesSoap[i] = (VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType)deviceTypes[i];

            return CallWithRetry(client => client.BookmarkSearchTime(_systemInfo.Token, time, new VideoOS.Platform.SDK.Proxy.Server.TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit, deviceTypesSoap, optDeviceIds ?? new Guid[0], optUsers ?? new string[0], optSearchStr ?? ""));
        }

        public VideoOS.Platform.SDK.Interface.IBookmark BookmarkGet(Guid bookmarkId)
        {
            return CallWithRetry(client => client.BookmarkGet(_systemInfo.Token, bookmarkId));
        }

        public VideoOS.Platform.SDK.Interface.IBookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return CallWithRetry(client => client.BookmarkUpdate(_systemInfo.Token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        /// <summary>
        /// Same conversions as the time search. The anchor is an existing bookmark id instead of a
        /// time.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, VideoOS.Platform.SDK.Interface.ITimeDuration timeLimit, int countLimit, VideoOS.Platform.SDK.Interface.MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            var deviceTypesSoap = new VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType[deviceTypes.Length];
            for (int i = 0; i < deviceTypes.Length; ++i)
                deviceTypesSoap[i] = (VideoOS.Platform.SDK.Proxy.Server.MediaDeviceType)deviceTypes[i];

            return CallWithRetry(client => client.BookmarkSearchFromBookmark(_systemInfo.Token, fromBookmarkId, new VideoOS.Platform.SDK.Proxy.Server.TimeDuration { MicroSeconds = timeLimit.MicroSeconds }, countLimit, deviceTypesSoap, optDeviceIds ?? new Guid[0], optUsers ?? new string[0], optSearchStr ?? ""));
        }

        /// <summary>
        /// Retried call that returns the data of a single view group.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IViewGroup GetViewGroupData(Guid groupId)
        {
            return CallWithRetry(client => client.GetViewGroupData(_systemInfo.Token, groupId));
        }

        /// <summary>
        /// Retried call that lists the view groups for this token.
        /// </summary>
        public VideoOS.Platform.SDK.Interface.IViewGroupInfo[] GetViewGroups()
        {
            return CallWithRetry(client => client.GetViewGroups(_systemInfo.Token));
        }

        public VideoOS.Platform.SDK.Interface.IPresetInfo[] GetPresets(Guid deviceId)
        {
            return CallWithRetry(client => client.GetPresets(_systemInfo.Token, deviceId));
        }

        public void DeletePreset(Guid id, Guid deviceId)
        {
            CallWithRetry(client => client.DeletePreset(_systemInfo.Token, id, deviceId));
        }

        public void UpdatePresetName(Guid id, Guid deviceId, string newName)
        {
            CallWithRetry(client => client.UpdatePresetName(_systemInfo.Token, id, deviceId, newName));
        }

        public void UpdatePresetPosition(Guid id, Guid deviceId)
        {
            CallWithRetry(client => client.UpdatePresetPosition(_systemInfo.Token, id, deviceId));
        }

        /// <summary>
        /// Returns the id of the new preset from the server. A failure surfaces through the fault
        /// mapping in CallWithRetry.
        /// </summary>
        public Guid CreatePreset(Guid deviceId, string name)
        {
            return CallWithRetry(client => client.CreatePreset(_systemInfo.Token, deviceId, name));
        }

        /// <summary>
        /// Passes the ids in the order the caller wants. The server applies that order to the
        /// device's presets.
        /// </summary>
        public void OrderPresets(Guid deviceId, Guid[] ids)
        {
            CallWithRetry(client => client.OrderPresets(_systemInfo.Token, deviceId, ids));
        }
    }
}
