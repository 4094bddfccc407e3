using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Config.Shared;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.Platform
{
    /// <summary>
    /// The configuration of a standalone SDK environment (or of one user context of a multi-user one): the
    /// servers added to it, each as a system info (a management server, or an exported database or bank),
    /// their login, and the items built from their configuration.
    /// </summary>
    internal class SDKConfiguration : Configuration, ISDKConfiguration
    {
        private readonly Dictionary<string, ISystemInfo> _systemInfoList = new Dictionary<string, ISystemInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Exception> _lastExceptions = new Dictionary<string, Exception>(StringComparer.OrdinalIgnoreCase);
        private readonly ConfigurationAsync _configurationAsync;
        private readonly bool _multiUser;

        internal SDKConfiguration(UserContext userContext) : this(userContext, false)
        {
        }

        internal SDKConfiguration(UserContext userContext, bool multiUser)
        {
            UserContext = userContext;
            _multiUser = multiUser;
            _configurationAsync = new ConfigurationAsync(userContext);
        }

        internal UserContext UserContext { get; set; }

        public Dictionary<string, ISystemInfo> SystemInfoList
        {
            get { return _systemInfoList; }
        }

        /// <summary>
        /// The system infos that are logged in, by their server id.
        /// </summary>
        internal Dictionary<Guid, ISystemInfo> OnlineSystemInfos
        {
            get
            {
                lock (_systemInfoList)
                {
                    var result = new Dictionary<Guid, ISystemInfo>();
                    foreach (var systemInfo in _systemInfoList.Values.Where(s => s.IsLoggedIn()))
                        result[systemInfo.Id] = systemInfo;
                    return result;
                }
            }
        }

        private static string Key(Uri uri)
        {
            return uri.ToString();
        }

        /// <summary>
        /// A system info for a management server.
        /// </summary>
        internal static SystemInfo CreateSystemInfo(LoginSettings loginSettings, UserContext userContext, bool masterOnly)
        {
            return new SystemInfo(loginSettings, userContext, masterOnly);
        }

        /// <summary>
        /// A credential cache holding the user for the server: as a basic user, or as a Windows user.
        /// </summary>
        internal static CredentialCache GetNetworkCredentialCache(Uri uri, string userName, SecureString password, bool isBasicUser)
        {
            var credentialCache = new CredentialCache();
            credentialCache.Add(uri, isBasicUser ? "Basic" : "Negotiate", new NetworkCredential(userName, password));
            return credentialCache;
        }

        /// <summary>
        /// Adds a server by its login settings: an exported database, project file or bank for a file path,
        /// else a management server. An added server is logged in with Login.
        /// </summary>
        public void AddConfiguration(LoginSettings loginSettings, bool masterOnly)
        {
            if (loginSettings == null)
                throw new ArgumentNullException(nameof(loginSettings));
            if (loginSettings.Uri == null || string.IsNullOrEmpty(loginSettings.Uri.OriginalString))
                throw new ArgumentException("The server address is empty.", nameof(loginSettings));

            // The login servers of a system info find its login through the user context.
            if (UserContext != null && !UserContext.LoginSettings.Contains(loginSettings))
                UserContext.AddLoginSettings(loginSettings);
            ISystemInfo systemInfo = loginSettings.Uri.IsFile
                ? (ISystemInfo)new DBSystemInfo(loginSettings, UserContext)
                : CreateSystemInfo(loginSettings, UserContext, masterOnly);
            AddConfiguration(systemInfo);
        }

        /// <summary>
        /// Adds the servers of a user context's logins that are not added yet.
        /// </summary>
        public void AddConfiguration(List<LoginSettings> loginSettingsList, bool masterOnly)
        {
            foreach (var loginSettings in loginSettingsList.ToArray())
            {
                if (GetSystemInfo(loginSettings.Uri) == null)
                    AddConfiguration(loginSettings, masterOnly);
            }
        }

        /// <summary>
        /// Adds a system info; one that stands for the same address replaces the earlier one.
        /// </summary>
        internal void AddConfiguration(ISystemInfo systemInfo)
        {
            lock (_systemInfoList)
            {
                _systemInfoList[Key(systemInfo.LoginSettings.Uri)] = systemInfo;
                _lastExceptions.Remove(Key(systemInfo.LoginSettings.Uri));
            }
            if (UserContext != null && !UserContext.LoginSettings.Contains(systemInfo.LoginSettings))
                UserContext.AddLoginSettings(systemInfo.LoginSettings);
            if (!_multiUser && LoginSettingsCache.GetLoginSettings(systemInfo.LoginSettings.Guid) == null)
                LoginSettingsCache.AddLoginSettings(systemInfo.LoginSettings);
        }

        public ISystemInfo GetSystemInfo(Uri serverUri)
        {
            if (serverUri == null)
                return null;
            lock (_systemInfoList)
            {
                ISystemInfo systemInfo;
                return _systemInfoList.TryGetValue(Key(serverUri), out systemInfo) ? systemInfo : null;
            }
        }

        internal ISystemInfo GetSystemInfo(Guid id)
        {
            lock (_systemInfoList)
            {
                return _systemInfoList.Values.FirstOrDefault(s => s.Id == id);
            }
        }

        /// <summary>
        /// The system info of a server id; with includeRecorders also the one whose recorders hold it.
        /// </summary>
        internal ISystemInfo FindSystemInfo(ServerId serverId, bool includeRecorders)
        {
            if (serverId == null)
                return null;
            lock (_systemInfoList)
            {
                var systemInfo = _systemInfoList.Values.FirstOrDefault(s => s.Id == serverId.Id);
                if (systemInfo == null && includeRecorders)
                    systemInfo = _systemInfoList.Values.FirstOrDefault(s => s.Recorders != null && s.Recorders.ContainsKey(serverId.Id));
                return systemInfo;
            }
        }

        /// <summary>
        /// Logs in to an added server and reads its configuration. A failure is kept for LastException and
        /// gives false; an address that was not added gives false with ServerNotFoundDRARIVELException.
        /// </summary>
        public bool Login(Uri uri, bool loadSubSitesAfterwards = true)
        {
            var systemInfo = GetSystemInfo(uri);
            if (systemInfo == null)
            {
                lock (_systemInfoList)
                    _lastExceptions[Key(uri)] = new ServerNotFoundDRARIVELException(uri.DnsSafeHost);
                return false;
            }

            bool loggedIn = systemInfo.Login();
            lock (_systemInfoList)
            {
                if (loggedIn)
                    _lastExceptions.Remove(Key(uri));
                else
                    _lastExceptions[Key(uri)] = systemInfo.LastException;
            }
            if (loggedIn)
                systemInfo.Populate();
            return loggedIn;
        }

        public Exception LastException(Uri serverUri)
        {
            lock (_systemInfoList)
            {
                Exception exception;
                return _lastExceptions.TryGetValue(Key(serverUri), out exception) ? exception : null;
            }
        }

        public bool Logout(Uri serverUri)
        {
            var systemInfo = GetSystemInfo(serverUri);
            return systemInfo != null && systemInfo.Logout();
        }

        public void LogoutAllServers()
        {
            foreach (var systemInfo in SystemInfosCopy())
                systemInfo.Logout();
        }

        public bool IsLoggedIn(Uri serverUri)
        {
            var systemInfo = GetSystemInfo(serverUri);
            return systemInfo != null && systemInfo.IsLoggedIn();
        }

        public bool IsLoggedInAny()
        {
            return SystemInfosCopy().Any(s => s.IsLoggedIn());
        }

        public bool CheckServerConnection(Uri uri)
        {
            var systemInfo = GetSystemInfo(uri);
            return systemInfo != null && systemInfo.ServerConnectionCheck();
        }

        public bool TryLoadConfiguration(Uri serverUri)
        {
            var systemInfo = GetSystemInfo(serverUri);
            return systemInfo != null && systemInfo.Populate();
        }

        public void RefreshServer(FQID serverFQID)
        {
            var systemInfo = FindSystemInfo(serverFQID.ServerId, false);
            if (systemInfo != null && systemInfo.IsLoggedIn())
                systemInfo.RebuildDeviceCollections();
        }

        public List<Item> GetDisabledDevices(Guid serverId)
        {
            var result = new List<Item>();
            var systemInfo = GetSystemInfo(serverId);
            var loginServer = systemInfo?.LoginServer as LoginServerSvc;
            if (loginServer == null)
                return result;
            foreach (IDeviceDisabledInfo disabledInfo in loginServer.GetDisabledDevices() ?? new IDeviceDisabledInfo[0])
            {
                var item = _configurationAsync.LookupItem(disabledInfo.DeviceId, Kind.Camera)
                           ?? _configurationAsync.LookupItem(disabledInfo.DeviceId, Kind.Microphone)
                           ?? _configurationAsync.LookupItem(disabledInfo.DeviceId, Kind.Speaker)
                           ?? _configurationAsync.LookupItem(disabledInfo.DeviceId, Kind.Metadata);
                if (item != null)
                    result.Add(item);
            }
            return result;
        }

        public void RemoveServer(Guid id)
        {
            var systemInfo = GetSystemInfo(id);
            if (systemInfo != null)
                RemoveServer(systemInfo.LoginSettings.Uri);
        }

        public LoginSettings RemoveServer(Uri uri)
        {
            var systemInfo = GetSystemInfo(uri);
            if (systemInfo == null)
                return null;
            systemInfo.Disconnect();
            lock (_systemInfoList)
            {
                _systemInfoList.Remove(Key(uri));
                _lastExceptions.Remove(Key(uri));
            }
            UserContext?.RemoveLoginSettings(systemInfo.LoginSettings);
            if (!_multiUser)
                LoginSettingsCache.RemoveLoginSettings(systemInfo.LoginSettings);
            return systemInfo.LoginSettings;
        }

        public void RemoveAllServers()
        {
            foreach (var systemInfo in SystemInfosCopy())
                RemoveServer(systemInfo.LoginSettings.Uri);
        }

        public void RegisterIntegration(Uri serverUri, Guid integrationId, string integrationName, string version, string manufacturerName)
        {
            var systemInfo = GetSystemInfo(serverUri);
            systemInfo?.RegisterIntegration(UserContext?.InstanceGuid.ToString() ?? Guid.Empty.ToString(), integrationId, integrationName, version, manufacturerName);
        }

        /// <summary>
        /// Gives the system info of a host the id and name its server told at login.
        /// </summary>
        internal void UpdateServerId(string hostName, string name, Guid id, ServerTypes serverType)
        {
            foreach (var systemInfo in SystemInfosCopy().Where(s => string.Equals(s.Hostname, hostName, StringComparison.OrdinalIgnoreCase)))
            {
                systemInfo.UpdateServerId(id);
                if (!string.IsNullOrEmpty(name))
                    systemInfo.Name = name;
            }
        }

        internal void SubscribeToServerOfflineCacheChanged()
        {
            ServerOfflineCache.ServerOfflineCacheChanged -= ServerOfflineCacheChanged;
            ServerOfflineCache.ServerOfflineCacheChanged += ServerOfflineCacheChanged;
        }

        internal void UnsubscribeToServerOfflineCacheChanged()
        {
            ServerOfflineCache.ServerOfflineCacheChanged -= ServerOfflineCacheChanged;
        }

        /// <summary>
        /// A server that comes online again after being offline is logged in again if it was added here.
        /// </summary>
        private void ServerOfflineCacheChanged(object sender, EventArgs e)
        {
            foreach (var systemInfo in SystemInfosCopy())
            {
                if (!systemInfo.IsLoggedIn() && ServerOfflineCache.IsServerOnline(systemInfo.Uri) && systemInfo.LastException != null)
                    Login(systemInfo.Uri);
            }
        }

        internal void UnsubscribeToServerOfflineCacheChanged_IfNotLoggedInToAnyServer()
        {
            if (!IsLoggedInAny())
                UnsubscribeToServerOfflineCacheChanged();
        }

        /// <summary>
        /// The configuration changes of a system since a time (null when the system is not here or does not tell).
        /// </summary>
        internal IChange[] QueryChanges(DateTime changesFrom, Guid systemId)
        {
            return GetSystemInfo(systemId)?.QueryChanges(changesFrom);
        }

        /// <summary>
        /// Reads the recorders that changed again, and tells the environment that the configuration changed.
        /// </summary>
        internal void OnRecorderInfoChange(IChange[] changes)
        {
            foreach (IChange change in changes)
            {
                Guid recorderId;
                if (change?.ChangeType == null || !change.ChangeType.Recorder || !Guid.TryParse(change.Id, out recorderId))
                    continue;
                foreach (var systemInfo in SystemInfosCopy().Where(s => s.Recorders != null && s.Recorders.ContainsKey(recorderId)))
                {
                    IRecorder recorder = systemInfo.Recorders[recorderId];
                    var recorderFqid = new FQID(recorder.ServerId, Guid.Empty, recorderId, FolderType.No, Kind.Server);
                    systemInfo.RefreshRecorder(recorderFqid);
                    EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.System.SystemConfigurationChangedIndication, recorderFqid));
                }
            }
        }

        /// <summary>
        /// How often each logged-in system is checked for changes: its failover check interval (seconds), zero
        /// where it has none, and the given interval where its configuration is not read yet.
        /// </summary>
        internal Dictionary<Guid, TimeSpan> GetFailoverCheckIntervals(TimeSpan defaultInterval)
        {
            var result = new Dictionary<Guid, TimeSpan>();
            foreach (var systemInfo in OnlineSystemInfos.Values)
            {
                var configurationInfo = systemInfo.ConfigurationInfo;
                result[systemInfo.Id] = configurationInfo == null ? defaultInterval : TimeSpan.FromSeconds(Math.Max(0, configurationInfo.FailoverCheckInterval));
            }
            return result;
        }

        internal DateTime GetLastHardwareUpdate(Guid systemId)
        {
            return GetSystemInfo(systemId)?.LastHardwareUpdate ?? DateTime.MinValue;
        }

        internal IEnumerable<IRecorder> GetRecorders(Guid systemId)
        {
            return GetSystemInfo(systemId)?.Recorders;
        }

        private ISystemInfo[] SystemInfosCopy()
        {
            lock (_systemInfoList)
                return _systemInfoList.Values.ToArray();
        }

        #region Configuration

        public override FQID ServerFQID
        {
            get
            {
                var systemInfo = SystemInfosCopy().FirstOrDefault();
                return systemInfo == null ? null : new FQID(systemInfo.ServerId);
            }
        }

        public override string ServerName
        {
            get { return SystemInfosCopy().FirstOrDefault()?.Name ?? ""; }
        }

        public override List<Item> GetItems()
        {
            return _configurationAsync.GetItems(Guid.Empty, ItemHierarchy.SystemDefined);
        }

        public override List<Item> GetItems(ItemHierarchy itemHierarchy)
        {
            return _configurationAsync.GetItems(Guid.Empty, itemHierarchy);
        }

        public override Item GetItem(FQID fqid)
        {
            return _configurationAsync.LookupItem(fqid);
        }

        public override Item GetItem(Guid objectId, Guid kind)
        {
            return _configurationAsync.LookupItem(objectId, kind);
        }

        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind)
        {
            return _configurationAsync.LookupItem(serverId, objectId, kind);
        }

        public override List<Item> GetItemsByKind(Guid kind)
        {
            return _configurationAsync.GetAllOfKind(kind, ItemHierarchy.SystemDefined);
        }

        public override List<Item> GetItemsByKind(Guid kind, ItemHierarchy itemHierarchy)
        {
            return _configurationAsync.GetAllOfKind(kind, itemHierarchy);
        }

        #endregion

        /// <summary>
        /// A live JPEG of a camera from its recorder: the frame's time and the image as Base64.
        /// </summary>
        internal Tuple<DateTime, string> GetliveJpeg(FQID cameraFqid, int width, int height)
        {
            return _configurationAsync.GetLiveJPEG(cameraFqid, width, height);
        }
    }
}
