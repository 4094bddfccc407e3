/*
 * Logs in to a mobile or SYVENEX server through one MobileConnection and records what it learns in
 * the shared SystemInfo. CoordinateServertype has to run first: it probes the host over plain
 * HTTP, sets ServerType and _uri, and fills LoginSettings with the credentials and the engine name
 * and guid. Login sends the cached Basic credentials through the connection, and the login result
 * comes back through the OnLogin callback, which sets _loginOK and a new token-based LoginInfo.
 * GetSystemInfoAndLogin, also used by TryReconnect, fetches systeminfo.xml with that token and
 * copies engine details into SystemInfo. Sequence queries and PTZ moves are passed on to the
 * connection.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Cache;
using System.Xml;
using VideoOS.Platform.Mobile;
using VideoOS.Platform.SDK.Proxy.Server;
using VideoOS.Platform.SDK.Util;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Tracing;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Platform.SDK.Mobile
{
    /// <summary>
    /// Handles the login to Recording server or Mobile server.
    /// </summary>
    internal class LoginServerMobile : LoginServerBase, ILoginServer
    {
        /// <summary>
        /// Supplied by the caller. Both CoordinateServertype and Login look up the "Basic"
        /// credential in it by the uri they are given.
        /// </summary>
        private readonly CredentialCache _credentialCache;
        /// <summary>
        /// One connection object is kept for the whole life of this instance. It is initialized in
        /// the constructor and reused across Disconnect and Connect cycles.
        /// </summary>
        private readonly MobileConnection _mobileConnection = new MobileConnection ();
        /// <summary>
        /// Starts as the uri the user gave and is replaced by the rebuilt http uri after a
        /// successful Connect. GetSystemInfoAndLogin builds its request from this value.
        /// </summary>
        private Uri _uri;
        /// <summary>
        /// Set to null at the start of every GetSystemInfoAndLogin call. It stays null unless the
        /// server type is SYVENEX and the document could be fetched. It is exposed as
        /// EnterpriseSystemInfo.
        /// </summary>
        private XmlDocument _syvenexSystemInfo;

        /// <summary>
        /// Written only by the OnLogin and OnConnectionLostHandler callbacks. Login and IsLoggedIn
        /// report whatever value those callbacks last set.
        /// </summary>
        private bool _loginOK;

        /// <summary>
        /// Do not use this constructor; use the other constructor instead
        /// </summary>
        internal LoginServerMobile(UserContext userContext, SystemInfo systemInfo, CredentialCache credentialCache)
        {
            // Stays UNKNOWN until CoordinateServertype copies ConfigServerType from a successful
            // connect. Until then GetSystemInfoAndLogin returns false.
            ServerType = ServerTypes.UNKNOWN;
            UserContext = userContext;
            _systemInfo = systemInfo;
            _credentialCache = credentialCache;

            // Init runs before the callbacks are wired. From then on, login results and connection
            // loss reach this class only through OnLogin and OnConnectionLostHandler.
            _mobileConnection.Init ();
            _mobileConnection.OnLoginD = OnLogin;
            _mobileConnection.OnConnectionLost = OnConnectionLostHandler;

        }

        /// <summary>
        /// Null until GetSystemInfoAndLogin has fetched the system info document from a SYVENEX
        /// server.
        /// </summary>
        XmlDocument ILoginServer.EnterpriseSystemInfo
        {
            get { return _syvenexSystemInfo; }
        }


        /// <summary>
        /// Always null; this login server provides no corporate configuration info.
        /// </summary>
        IConfigurationInfo ILoginServer.CorporateSystemInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Always null; no license info is provided here.
        /// </summary>
        ISystemLicenseInfo ILoginServer.GetSystemLicenseInfo()
        {
            return null;
        }

        /// <summary>
        /// Given a (Mobile) Server URI specified by the user without having specified the communication method, we need to find out whether this is a 
        /// mobile server or not. If this method is successful, the uri will be updated with the http uri of the server.
        /// </summary>
        void ILoginServer.CoordinateServertype(Uri uri, bool throwexception)
        {
            // Stored before the probe, so _uri holds the user's uri even when the connect fails or
            // throws.
            _uri = uri;
            try
            {
                // only the name (or IP address) and port (can be inherited from uri if not set to 0).
                int port = (uri.Port == 0) ? 8081 : uri.Port;
                UriBuilder newuri = new UriBuilder(Uri.UriSchemeHttp, uri.Host, port);

                // Closes any earlier session on the shared connection before probing again.
                _mobileConnection.Disconnect(false);

                // ServerType is taken from ConfigServerType, while LoginSettings below gets the
                // connection's ServerType, which is a separate property.
                if (_mobileConnection.Connect(newuri.Uri, ConnectionType.ctHttp))
                {
                    ServerType = _mobileConnection.ConfigServerType;
                    _uri = newuri.Uri;

                    // Looked up by the original uri, not the rebuilt http one. If nothing is
                    // found, the method returns early: ServerType is already set, LoginSettings is
                    // left untouched, and the server type check below is skipped.
                    NetworkCredential nc = _credentialCache.GetCredential(uri, "Basic");
                    if (nc == null)
                    {
                        EnvironmentManager.Instance.Log(true, GetType().Name, "Unable to lookup URI:" + uri.DnsSafeHost);
                        return;
                    }

                    _systemInfo.LoginSettings.ServerType = _mobileConnection.ServerType;
                    _systemInfo.LoginSettings.Uri = _uri;
                    // The credential is copied with an empty domain. It is then stored in a fresh
                    // cache keyed by the rebuilt _uri, so later lookups against the http uri find
                    // it under "Basic".
                    _systemInfo.LoginSettings.NetworkCredential = new NetworkCredential(nc.UserName, nc.Password, "");
                    _systemInfo.LoginSettings.CredentialCache = new CredentialCache();
                    _systemInfo.LoginSettings.CredentialCache.Add(_uri, "Basic", _systemInfo.LoginSettings.NetworkCredential);
                    // Engine info supplies the recorder name and id. If the document or its engine
                    // node is missing, Name and Guid keep their previous values.
                    XmlDocument siteInfo = SiteInfoManager.GetEngineInfoDocument(_uri);
                    if (siteInfo != null)
                    {
                        XmlNode xmlNode = siteInfo.SelectSingleNode(@"methodresponse/engineInfo/engine");
                        //get the name and guid of the recording server
                        if (xmlNode != null)
                        {
                            XmlNode recorderNameNode = xmlNode.SelectSingleNode(@"name");
                            if (recorderNameNode != null)
                            {
                                _systemInfo.LoginSettings.Name = recorderNameNode.InnerText;
                            }

                            recorderNameNode = xmlNode.SelectSingleNode(@"id");
                            // When the id node is missing or does not parse, LoginSettings.Guid is
                            // set to Guid.Empty.
                            Guid id = Guid.Empty;
                            if (recorderNameNode != null)
                            {
                                Guid.TryParse(recorderNameNode.InnerText, out id);
                            }
                            _systemInfo.LoginSettings.Guid = id;
                        }
                    }
                }

                // Also reached when Connect failed; ServerType then keeps its earlier value, which
                // is UNKNOWN on a fresh instance. Any type other than SYVENEX or MOBILE either
                // throws or is recorded in LastException.
                if (ServerType != ServerTypes.SYVENEX && ServerType != ServerTypes.MOBILE)
                {
                    if (throwexception)
                    {
                        throw new ServerNotFoundDRARIVELException(uri.DnsSafeHost);
                    }

                    _systemInfo.LastException = new ServerNotFoundDRARIVELException(uri.DnsSafeHost);
                }
            }
            catch (Exception)
            {
                // When throwexception is false, every exception is swallowed, including lookup and
                // parsing errors, and LastException is not set. When it is true, the exception
                // thrown above passes through here and is rethrown unchanged.
                if (throwexception)
                {
                    throw;
                }
            } 
        }

        public override bool Login(Uri uri)
        {
            // The uri is used only to find the credential. The server contacted is whichever one
            // the last successful Connect in CoordinateServertype reached.
            try
            {
                NetworkCredential nc = _credentialCache.GetCredential(uri, "Basic");
                if (nc == null)
                {
                    EnvironmentManager.Instance.Log(true, GetType().Name, "Unable to lookup URI:" + uri.DnsSafeHost);
                    return false;
                }

                string userNameString = nc.UserName;
                string passwordString = nc.Password;
                // Any login outcome is delivered through OnLogin, not returned by this call.
                _mobileConnection.ConnectToServer(userNameString, passwordString);

                return _loginOK;
            }
            catch (Exception ex)
            {
                // Errors are passed to the environment's exception handler, and the method reports
                // false.
                EnvironmentManager.Instance.ExceptionHandler(GetType().Name, ex);
                return false;
            }
        }

        public override void GetGuidAndName()
        {
        }

        /// <summary>
        /// Reflects _loginOK, which only the connection callbacks change.
        /// </summary>
        public override bool IsLoggedIn()
        {
            return _loginOK;
        }

        public override void Logout()
        {
            // Closes the connection; _loginOK is not changed here.
            _mobileConnection.Disconnect (false);
        }

        public override bool IsServerAvailable(Uri uri)
        {
            // The uri argument is ignored; the check is made on the current connection.
            return _mobileConnection.CheckServerConnection();
        }

        /// <summary>
        /// Gets SYVENEX SystemInfo doc and updates the EnterpriseSystemInfo.
        /// </summary>
        /// <returns>
        /// True (login success) if the server recognizes the ticket.
        /// </returns>
        public bool GetSystemInfoAndLogin()
        {
            // For any server type other than SYVENEX, the method returns false without making a
            // request, and EnterpriseSystemInfo stays null.
            bool success = false;
            _syvenexSystemInfo = null;

            if (ServerType == ServerTypes.SYVENEX)
            {
                try
                {
                    // Null when the host does not answer a ping or the HTTP request failed. Both
                    // cases end as success false.
                    _syvenexSystemInfo = GetImageServerDocument(_uri);
                    XmlNode userokNode = null;

                    if (_syvenexSystemInfo != null)
                    {
                        userokNode = _syvenexSystemInfo.SelectSingleNode("/methodresponse/userok");
                    }

                    // Success requires /methodresponse/userok to hold exactly "yes". The
                    // comparison is ordinal and case-sensitive, so "Yes" counts as a failure.
                    if (userokNode == null || !userokNode.InnerText.Equals("yes"))
                    {
                        success = false;
                    }
                    else
                    {
                        // When UsingLogin is false, LoginInfo is built from the connection token
                        // in the same way as in OnLogin. The TimeToLive is 60 * 1000 = 60000
                        // MicroSeconds.
                        if (!UsingLogin)
                        {
                            LoginInfo = new LoginInfo()
                            {
                                Token = _mobileConnection.Token,
                                RegistrationTime = DateTime.UtcNow,
                                TimeToLive = new TimeDuration
                                {
                                    MicroSeconds = 60*1000
                                }
                            };

                            NewTokenAquired();
                        }

                        // Only the first child of engines is read; any further engines are
                        // ignored.
                        XmlNode nodeengines = _syvenexSystemInfo.SelectSingleNode("/methodresponse/engines");
                        // only the first engine is used
                        XmlNode enginenode = nodeengines.FirstChild;

                        // get engine guid
                        XmlNode guidNode = enginenode.SelectSingleNode("guid");
                        if (guidNode != null)
                        {
                            // A malformed guid text throws FormatException. The catch below then
                            // reports false, but a LoginInfo set above stays in place.
                            Guid guid = new Guid(guidNode.InnerText);
                            if (_systemInfo.ServerId != null)
                            {
                                _systemInfo.ServerId.Id = guid;
                            }
                            if (_systemInfo.LoginSettings != null)
                            {
                                _systemInfo.LoginSettings.Guid = guid;
                            }
                        }

                        // update system MAC address, 
                        XmlNode macAddrNode = enginenode.SelectSingleNode("macaddress");
                        if (macAddrNode != null)
                        {
                            _systemInfo.MacAddress = macAddrNode.InnerText;
                        }

                        // get configuration URL
                        string config = "";
                        XmlNode configurationNode = enginenode.SelectSingleNode("configurationurl");
                        if (configurationNode != null)
                        {
                            config = configurationNode.InnerText;
                        }

                        // Always written. When configurationurl is missing, it becomes an empty
                        // string and overwrites any earlier value.
                        _systemInfo.Properties["ConfigurationUrl"] = config;

                        // disregard masterserver logic, just get us an SLC
                        foreach (XmlAttribute attribute in enginenode.Attributes)
                        {
                            // Unrecognized attribute names are ignored. Names that are absent
                            // leave their Properties entries unchanged. For example, an engine
                            // with only servertype and licensekey updates "ServerType" and "SLC"
                            // and leaves "Master", "ProductVersion" and "ProductName" as they
                            // were.
                            switch (attribute.Name)
                            {
                                case "servertype":
                                    _systemInfo.Properties["ServerType"] = attribute.InnerText;
                                    break;
                                case "master":
                                    _systemInfo.Properties["Master"] = attribute.InnerText;
                                    break;
                                case "licensekey":
                                    _systemInfo.Properties["SLC"] = attribute.InnerText;
                                    break;
                                case "productversion":
                                    _systemInfo.Properties["ProductVersion"] = attribute.InnerText;
                                    break;
                                case "productname":
                                    _systemInfo.Properties["ProductName"] = attribute.InnerText;
                                    break;
                            }
                        }

                        success = true;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is written only to the trace output, and the method reports
                    // false.
                    Trace.WriteLine(ex.GetType() + ": " + ex.Message + "\n" + ex.StackTrace);
                    success = false;
                }
            }

            return success;
        }

        void ILoginServer.TryReconnect()
        {
            // Refetches system info with the current token. It does not call Connect or
            // ConnectToServer, and the bool result is discarded.
            GetSystemInfoAndLogin();
        }

        /// <summary>
        /// Get RecorderInfos - not supported
        /// </summary>
        /// <param name="guids"></param>
        /// <returns></returns>
        public IRecorderInfo[] GetRecorderInfos(Guid[] guids)
        {
            throw new NotImplementedException("Not supported");
        }

        /// <summary>
        /// Get HardwareInfos - not supported
        /// </summary>
        /// <param name="guids"></param>
        /// <returns></returns>
        public IHardwareInfo[] GetHardwareInfos(Guid[] guids)
        {
            throw new NotImplementedException("Not supported");
        }

        public IChange[] QueryChanges(DateTime changesFrom)
        {
            throw new NotImplementedException("Not supported");
        }

        public IRecorderInfo QueryRecorderInfo(Guid recorderId)
        {
            throw new NotImplementedException("Not supported");
        }


        public IAlertOccurrence[] GetAlerts(Guid guid, DateTime time, ITimeDuration timeBefore, int maxCountBefore, ITimeDuration timeAfter, int maxCountAfter)
        {
            throw new NotImplementedException("Not supported");
        }


        public void MatrixMonitorActivateCamera(Guid matrixGuid, Guid cameraGuid)
        {
            throw new NotImplementedException("Not supported");
        }


        public void EventTrigger(Guid eventGuid)
        {
            throw new NotImplementedException("Not supported");
        }

        public void EventTriggerWithMetadata(Guid eventGuid, IKeyValue[] metadata)
        {
            throw new NotImplementedException("Not supported");
        }

        public ICustomSetting GetCustomSettingDataGlobal(Guid platformDefinitionId)
        {
            throw new NotImplementedException("Not supported");
        }

        public ICustomSetting GetCustomSettingDataUser(Guid platformDefinitionId)
        {
            throw new NotImplementedException("Not supported");
        }

        /// <summary>
        /// Gets the item's configuration
        /// </summary>
        /// <param name="platformDefinitionId">Current plugin</param>
        /// <param name="itemKind">item kind</param>
        /// <param name="itemId">item id</param>
        /// <returns>The item's configuration or null if not found</returns>
        public Item GetItemConfiguration(Guid platformDefinitionId, Guid itemKind, Guid itemId)
        {
            return null;
        }

        //***** Bookmarks *****\\

        public IBookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            throw new NotImplementedException("Not supported");
        }

        // Private event that can be set through the platform - not to be used directly
        private event BookmarkSearchTimeCompletedEventHandler _bookmarkSearchTimeCompletedEventHandler;

        /// <summary>
        /// Gets or sets the private event's delegate directly. Setting it replaces every existing
        /// handler instead of adding one.
        /// </summary>
        public BookmarkSearchTimeCompletedEventHandler BookmarkSearchTimeCompletedEventHandler
        {
            get { return _bookmarkSearchTimeCompletedEventHandler; }
            set { _bookmarkSearchTimeCompletedEventHandler = value; }
        }

        // Private event that can be set through the platform - not to be used directly
        private event BookmarkSearchFromBookmarkCompletedEventHandler _bookmarkSearchFromBookmarkCompletedEventHandler;

        /// <summary>
        /// As with the time-search handler, assigning a value replaces all existing handlers.
        /// </summary>
        public BookmarkSearchFromBookmarkCompletedEventHandler BookmarkSearchFromBookmarkCompletedEventHandler
        {
            get { return _bookmarkSearchFromBookmarkCompletedEventHandler; }
            set { _bookmarkSearchFromBookmarkCompletedEventHandler = value; }
        }

        public void BookmarkSearchFromBookmarkAsync(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
                                                    string[] optUsers, string optSearchStr, object searchData)
        {
            throw new NotImplementedException("Not supported");
        }

        public void BookmarkSearchTimeAsync(DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
                                            string[] optUsers, string optSearchStr, object searchData)
        {
            throw new NotImplementedException("Not supported");
        }

        public void BookmarkDelete(Guid bookmarkId)
        {
            throw new NotImplementedException("Not supported");
        }

        public IBookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            throw new NotImplementedException("Not supported");
        }

        public IBookmark[] BookmarkSearchTime(DateTime time, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            throw new NotImplementedException("Not supported");
        }

        public IBookmark BookmarkGet(Guid bookmarkId)
        {
            throw new NotImplementedException("Not supported");
        }

        public IBookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
                                        string reference, string header, string description)
        {
            throw new NotImplementedException("Not supported");
        }

        public IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit,
            IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            throw new NotImplementedException("Not supported");
        }

        //***** View *****\\

        public IViewGroup GetViewGroupData(Guid groupId)
        {
            throw new NotImplementedException("Not supported");
        }

        public IViewGroupInfo[] GetViewGroups()
        {
            throw new NotImplementedException("Not supported");
        }

        public IPresetInfo[] GetPresets(Guid deviceId)
        {
            throw new NotImplementedException("Not supported");
        }

        public void DeletePreset(Guid id, Guid deviceId)
        {
            throw new NotImplementedException("Not supported");
        }

        public void UpdatePresetName(Guid id, Guid deviceId, string newName)
        {
            throw new NotImplementedException("Not supported");
        }

        public void UpdatePresetPosition(Guid id, Guid deviceId)
        {
            throw new NotImplementedException("Not supported");
        }

        public Guid CreatePreset(Guid deviceId, string name)
        {
            throw new NotImplementedException("Not supported");
        }

        public void OrderPresets(Guid deviceId, Guid[] ids)
        {
            throw new NotImplementedException("Not supported");
        }

        #region Sequences

        public override SequenceCollection GetSequences(Guid deviceId, DateTime time, TimeSpan minutesBefore,
                                                         int maxCountBefore, TimeSpan minutesAfter, int maxCountAfter, Guid seqType)
        {
            try
            {
                // Passed on to the connection unchanged.
                return _mobileConnection.GetSequences(deviceId, time, minutesBefore, maxCountBefore, minutesAfter,
                                                      maxCountAfter, seqType);
            }
            catch (Exception ex)
            {
                // On failure the error goes to the exception handler, and an empty
                // SequenceCollection is returned, never null.
                EnvironmentManager.Instance.ExceptionHandler(GetType().Name, ex);
            }
            return new SequenceCollection();
        }

        #endregion

        public void PTZMove(Guid deviceGuid, string direction)
        {
            // Passed on to the connection; exceptions are not caught here.
            _mobileConnection.PtzMove(deviceGuid, direction);
        }

        public IDeviceDisabledInfo[] GetDisabledDevices()
        {
            throw new NotSupportedException();
        }


        //
        // Events
        //

        void OnLogin(bool loggedIn, bool invalidCredentials)
        {
            // Set before the credential check, so a rejected login also updates the flag.
            _loginOK = loggedIn;
            if (invalidCredentials)
            {
                // Invalid credentials are recorded as HTTP 401, and LoginInfo and the token are
                // left unchanged.
                _systemInfo.LastStatusCode = HttpStatusCode.Unauthorized;
                return;
            }

            // Any other outcome, including loggedIn false, replaces LoginInfo with the
            // connection's current token and then raises NewTokenAquired.
            LoginInfo = new LoginInfo {
                Token = _mobileConnection.Token,
                RegistrationTime = DateTime.UtcNow,
                TimeToLive = new TimeDuration { MicroSeconds = 60 * 1000 }
            };
            NewTokenAquired();
        }

        void OnConnectionLostHandler()
        {
            // After a connection loss, IsLoggedIn reports false until OnLogin runs again.
            _loginOK = false;
        }

        //
        // Private Methods
        //
        
        /// <summary>
        /// Ping a valid image server URI to verify that the ticket in the header allows for a response
        /// </summary>
        private XmlDocument GetImageServerDocument(Uri serverAddress)
        {
            // Ping check by DnsSafeHost. An unreachable host returns null without sending an HTTP
            // request.
            if (!PingUtil.IsReachable(serverAddress.DnsSafeHost))
            {
                return null;
            }

            Uri pingUri = new UriBuilder("http", serverAddress.Host, serverAddress.Port, "/Syvenex/Communication/systeminfo.xml").Uri;

            // NoCacheNoStore makes every call go to the server, so userok reflects the token being
            // sent now.
            var policy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            var request = (HttpWebRequest)WebRequest.Create(pingUri);
            request.CachePolicy = policy;
            request.PreAuthenticate = true;
            // The connection token goes in the X-Token header. The server's userok answer in the
            // returned document tells GetSystemInfoAndLogin whether the token was accepted.
            request.Headers.Add("X-Token", _mobileConnection.Token);

            XmlDocument xmlDoc = null;

            try
            {
                // Any request or parse failure is swallowed, and the method returns null.
                xmlDoc = HttpUtil.DoGetImageServerDocument(request);
            }
            catch (Exception)
            {
                // Do nothing - we get exceptions anyway uless we make server changes
            }
            return xmlDoc;
        }
    }
}
