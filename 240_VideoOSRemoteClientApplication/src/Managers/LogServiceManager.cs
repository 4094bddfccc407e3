/*
 * Hands out per-server audit loggers for user actions such as exports, video wall drops, map
 * navigation, PTZ preset management, printing, snapshots, privacy protection, log-out and search.
 * Every logger for a server is built on that server's one shared log client. Every public getter
 * takes _lockObject and returns null when the newer audit log applies to the server. It then looks
 * in its own cache keyed by server id, and only on a miss does it fetch or create the server's log
 * client, ping it and cache a new logger. Log clients are created lazily from the server's
 * registered log service address, get a user id from the login credentials, and stay in
 * _logClients until Clear disposes them. PrepareLogClientAsync creates a client ahead of time on
 * the thread pool, at most once per server between calls to Clear.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Log;
using VideoOS.Log.SmartClient_en_US.SmartClient.Camera;
using VideoOS.Log.SmartClient_en_US.SmartClient.CentralizedSearch;
using VideoOS.Log.SmartClient_en_US.SmartClient.Export;
using VideoOS.Log.SmartClient_en_US.SmartClient.Map;
using VideoOS.Log.SmartClient_en_US.SmartClient.PrintForm;
using VideoOS.Log.SmartClient_en_US.SmartClient.PtzPresets;
using VideoOS.Log.SmartClient_en_US.SmartClient.User;
using VideoOS.Log.SmartClient_en_US.SmartClient.VideoWall;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.ExportLogging;
using CombinedExportLogger = VideoOS.Log.SmartClient_en_US.SmartClient.Export.CombinedExportLogger;

namespace VideoOS.RemoteClient.Application.Managers
{
    public class LogServiceManager
    {
        /// <summary>
        /// Together these form the minimum version 26.1 that DoNotUseOldLogger compares the
        /// server's version against before switching to the newer audit log.
        /// </summary>
        private const int MinimumCorporateMajorVersion = 26;
        private const int MinimumCorporateMinorVersion = 1;

        [NotNull]
        private readonly IControllerManager _controllerManager;
        private readonly Guid _logServiceId = global::VideoOS.Common.Services.ServiceTypes.ServiceType_LogService;
        /// <summary>
        /// Culture passed to every LogClientCulture and used to upper-case basic-auth user ids, so
        /// the casing does not depend on the machine's current culture.
        /// </summary>
        private readonly string _logCulture = "en-US";
        /// <summary>
        /// Guards _logClients and all logger caches; every getter and GetLogClientAsync hold it for
        /// the whole lookup-or-create, so two threads cannot both add the same server key and make
        /// Dictionary.Add throw.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Server ids already queued by PrepareLogClientAsync. It is locked on itself rather than
        /// on _lockObject, so queuing never waits on a slow client creation. Ids stay here until
        /// Clear, so a server is prepared at most once between clears.
        /// </summary>
        private HashSet<Guid> _preparingLogClients = new HashSet<Guid>();

        /// <summary>
        /// One log client per server, shared by every logger type for that server; a failed
        /// creation is not stored, so the next request tries again.
        /// </summary>
        private Dictionary<Guid, LogClientCulture> _logClients = new Dictionary<Guid, LogClientCulture>();
        /// <summary>
        /// Each cache maps a server id to the logger built on that server's client; entries are
        /// only added, never replaced, until Clear empties them.
        /// </summary>
        private Dictionary<Guid, LogEntry<CombinedExportLogger>> _cacheCombined = new Dictionary<Guid, LogEntry<CombinedExportLogger>>();
        private Dictionary<Guid, LogEntry<Drop>> _cacheVideoWall = new Dictionary<Guid, LogEntry<Drop>>();
        private Dictionary<Guid, LogEntry<AVI_JPEG>> _cacheExportAVIJPEG = new Dictionary<Guid, LogEntry<AVI_JPEG>>();
        private Dictionary<Guid, LogEntry<DB>> _cacheExportDB = new Dictionary<Guid, LogEntry<DB>>();
        private Dictionary<Guid, LogEntry<Navigation>> _cacheMap = new Dictionary<Guid, LogEntry<Navigation>>();
        private Dictionary<Guid, LogEntry<Manage>> _cachePtzPresetsManage = new Dictionary<Guid, LogEntry<Manage>>();
        private Dictionary<Guid, LogEntry<DoPrint>> _cachePrint = new Dictionary<Guid, LogEntry<DoPrint>>();
        private Dictionary<Guid, LogEntry<Snapshot>> _cacheCameraSnapshot = new Dictionary<Guid, LogEntry<Snapshot>>();
        private Dictionary<Guid, LogEntry<PrivacyProtection>> _cacheCameraPrivacyProtection =
            new Dictionary<Guid, LogEntry<PrivacyProtection>>();
        private Dictionary<Guid, LogEntry<LogOut>> _cacheUserLogOut =
            new Dictionary<Guid, LogEntry<LogOut>>();
        private Dictionary<Guid, LogEntry<Search>> _cacheSearch =
            new Dictionary<Guid, LogEntry<Search>>();

        internal LogServiceManager([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Unlike the AVI/JPEG and DB export getters, this one does not read the server's
        /// user-access logging option. It yields a logger whenever the old log service applies and
        /// a client can be made.
        /// </summary>
        public CombinedExportLogger GetExportCombinedLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                // Checked before the cache, so a server that now qualifies for the newer audit log
                // gets null even when a logger for it is already cached.
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (_cacheCombined.TryGetValue(serverId, out LogEntry<CombinedExportLogger> logEntry))
                    return logEntry.Logger;

                var logClient = GetLogClient(serverId);
                // The ping runs only on a cache miss, so a log service that becomes unreachable
                // later raises no further warning from here; LogServicePing ignores a null client.
                LogServicePing(logClient, serverId);
                if (logClient != null)
                {
                    logEntry = new LogEntry<CombinedExportLogger>(logClient, new CombinedExportLogger(logClient));
                    _cacheCombined.Add(serverId, logEntry);
                    return logEntry.Logger;
                }
            }

            // Reached only when no log client could be made; the lock has already been released.
            return null;
        }

        public AVI_JPEG GetExportAVIJPEGLogger(Guid serverId)
        {
            return GetLogger(serverId, _cacheExportAVIJPEG, logClient => new AVI_JPEG(logClient));
        }

        public DB GetExportDBLogger(Guid serverId)
        {
            return GetLogger(serverId, _cacheExportDB, logClient => new DB(logClient));
        }

        /// <summary>
        /// As the getters beside it: null when the newer audit log applies, user access logging is off or no log
        /// client can be made; otherwise the server's cached logger, made on first use.
        /// </summary>
        private T GetLogger<T>(Guid serverId, Dictionary<Guid, LogEntry<T>> cache, Func<LogClientCulture, T> create) where T : class
        {
            lock (_lockObject)
            {
                // The option is read on every call and before the cache, so turning user access
                // logging off on the server stops an already cached logger from being returned.
                if (DoNotUseOldLogger(serverId) || !IsLogAuditUserAccessLoggingEnabled(serverId))
                    return null;

                if (cache.TryGetValue(serverId, out LogEntry<T> logEntry))
                    return logEntry.Logger;

                var logClient = GetLogClient(serverId);
                LogServicePing(logClient, serverId);
                if (logClient != null)
                {
                    // create runs under the lock and only on a miss, so each logger type is
                    // constructed at most once per server between calls to Clear.
                    logEntry = new LogEntry<T>(logClient, create(logClient));
                    cache.Add(serverId, logEntry);
                    return logEntry.Logger;
                }
            }

            return null;
        }

        /// <summary>
        /// Same rules as GetLogger, written out in full: the user-access option is checked before
        /// the cache lookup.
        /// </summary>
        public Drop GetVideoWallDropLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (IsLogAuditUserAccessLoggingEnabled(serverId))
                {
                    if (_cacheVideoWall.TryGetValue(serverId, out LogEntry<Drop> logEntry))
                        return logEntry.Logger;

                    var logClient = GetLogClient(serverId);
                    LogServicePing(logClient, serverId);
                    if (logClient != null)
                    {
                        logEntry = new LogEntry<Drop>(logClient, new Drop(logClient));
                        _cacheVideoWall.Add(serverId, logEntry);
                        return logEntry.Logger;
                    }
                }
            }

            return null;
        }

        public Navigation GetMapLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (IsLogAuditUserAccessLoggingEnabled(serverId))
                {
                    if (_cacheMap.TryGetValue(serverId, out LogEntry<Navigation> logEntry))
                        return logEntry.Logger;

                    var logClient = GetLogClient(serverId);
                    LogServicePing(logClient, serverId);
                    if (logClient != null)
                    {
                        logEntry = new LogEntry<Navigation>(logClient, new Navigation(logClient));
                        _cacheMap.Add(serverId, logEntry);
                        return logEntry.Logger;
                    }
                }
            }

            return null;
        }

        public Manage GetPtzPresetsManageLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (IsLogAuditUserAccessLoggingEnabled(serverId))
                {
                    if (_cachePtzPresetsManage.TryGetValue(serverId, out LogEntry<Manage> logEntry))
                        return logEntry.Logger;

                    var logClient = GetLogClient(serverId);
                    LogServicePing(logClient, serverId);
                    if (logClient != null)
                    {
                        logEntry = new LogEntry<Manage>(logClient, new Manage(logClient));
                        _cachePtzPresetsManage.Add(serverId, logEntry);
                        return logEntry.Logger;
                    }
                }
            }

            return null;
        }

        public DoPrint GetPrintLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (IsLogAuditUserAccessLoggingEnabled(serverId))
                {
                    if (_cachePrint.TryGetValue(serverId, out LogEntry<DoPrint> logEntry))
                        return logEntry.Logger;

                    var logClient = GetLogClient(serverId);
                    LogServicePing(logClient, serverId);
                    if (logClient != null)
                    {
                        logEntry = new LogEntry<DoPrint>(logClient, new DoPrint(logClient));
                        _cachePrint.Add(serverId, logEntry);
                        return logEntry.Logger;
                    }
                }
            }

            return null;
        }

        public Snapshot GetCameraSnapshotLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (IsLogAuditUserAccessLoggingEnabled(serverId))
                {
                    if (_cacheCameraSnapshot.TryGetValue(serverId, out LogEntry<Snapshot> logEntry))
                        return logEntry.Logger;

                    var logClient = GetLogClient(serverId);
                    LogServicePing(logClient, serverId);
                    if (logClient != null)
                    {
                        logEntry = new LogEntry<Snapshot>(logClient, new Snapshot(logClient));
                        _cacheCameraSnapshot.Add(serverId, logEntry);
                        return logEntry.Logger;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// PrivacyProtection, LogOut and Search loggers skip the user-access option; they depend
        /// only on DoNotUseOldLogger and on whether a client can be made.
        /// </summary>
        public PrivacyProtection GetCameraPrivacyProtectionLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (_cacheCameraPrivacyProtection.TryGetValue(serverId, out var logEntry))
                    return logEntry.Logger;

                var logClient = GetLogClient(serverId);
                LogServicePing(logClient, serverId);
                if (logClient != null)
                {
                    logEntry = new LogEntry<PrivacyProtection>(logClient, new PrivacyProtection(logClient));
                    _cacheCameraPrivacyProtection.Add(serverId, logEntry);
                    return logEntry.Logger;
                }
            }

            return null;
        }

        public LogOut GetUserLogOutLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (_cacheUserLogOut.TryGetValue(serverId, out var logEntry))
                    return logEntry.Logger;

                var logClient = GetLogClient(serverId);
                LogServicePing(logClient, serverId);
                if (logClient != null)
                {
                    logEntry = new LogEntry<LogOut>(logClient, new LogOut(logClient));
                    _cacheUserLogOut.Add(serverId, logEntry);
                    return logEntry.Logger;
                }
            }

            return null;
        }

        public Search GetSearchLogger(Guid serverId)
        {
            lock (_lockObject)
            {
                if (DoNotUseOldLogger(serverId))
                    return null;

                if (_cacheSearch.TryGetValue(serverId, out var logEntry))
                    return logEntry.Logger;

                var logClient = GetLogClient(serverId);
                LogServicePing(logClient, serverId);
                if (logClient != null)
                {
                    logEntry = new LogEntry<Search>(logClient, new Search(logClient));
                    _cacheSearch.Add(serverId, logEntry);
                    return logEntry.Logger;
                }
            }

            return null;
        }

        /// <summary>
        /// Log client that remembers whether its message culture files were uploaded, so the upload
        /// happens once per client rather than on each use.
        /// </summary>
        private class LogClientCulture : LogClient
        {
            private bool _isCultureFilesUploaded = false;

            public LogClientCulture(string culture) : base(culture)
            {
            }

            public void UploadCultureFilesIfNecessary()
            {
                if (!_isCultureFilesUploaded)
                {
                    // Files are read from a LogServiceMsgs folder beside the executing assembly,
                    // whatever the current working directory is.
                    string directoryPath =
                        System.IO.Path.Combine(
                            System.IO.Path.GetDirectoryName(
                                System.Reflection.Assembly.GetExecutingAssembly().Location),
                            "LogServiceMsgs");

                    bool success = base.UploadCultureFiles(directoryPath, false, false, true);

                    // Set whatever the upload returned, so an upload is tried at most once for
                    // each client.
                    _isCultureFilesUploaded = true;
                }
            }
        }
                
        /// <summary>
        /// Thread-pool callback queued by PrepareLogClientAsync; state is the boxed server id. It
        /// only fills _logClients, so a later getter finds the client already made. It takes
        /// _lockObject because GetLogClient does not lock by itself.
        /// </summary>
        private void GetLogClientAsync(object state)
        {
            Guid serverId = (Guid)state;
            lock (_lockObject)
            {
                GetLogClient(serverId);
            }
        }

        /// <summary>
        /// The two locks are taken one after the other, never nested, so this cannot deadlock with
        /// PrepareLogClientAsync. All logger caches are emptied along with the disposed clients.
        /// </summary>
        internal void Clear()
        {
            lock (_preparingLogClients)
            {
                // Emptying the set lets PrepareLogClientAsync queue each server again once the old
                // clients are disposed.
                _preparingLogClients.Clear();
            }
            lock (_lockObject)
            {
                foreach (var logClient in _logClients.Values)
                {
                    logClient.Dispose();
                }

                _logClients.Clear();

                _cacheVideoWall.Clear();
                _cacheCombined.Clear();
                _cacheExportAVIJPEG.Clear();
                _cacheExportDB.Clear();
                _cacheMap.Clear();
                _cachePtzPresetsManage.Clear();
                _cachePrint.Clear();
                _cacheCameraSnapshot.Clear();
                _cacheCameraPrivacyProtection.Clear();
                _cacheUserLogOut.Clear();
                _cacheSearch.Clear();
            }
        }

        /// <summary>
        /// Formats in UTC with the invariant culture as year-month-day and 24-hour time to whole
        /// seconds; a value whose Kind is Unspecified is treated as local time by ToUniversalTime.
        /// </summary>
        public static string DateTimeToLogText (DateTime dateTime)
        {
            return dateTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Returns at once, and the client is created later on the thread pool. A second call for
        /// the same server is ignored until Clear, even if the first attempt could not make a
        /// client.
        /// </summary>
        public void PrepareLogClientAsync(Guid serverId)
        {
            lock (_preparingLogClients)
            {
                if (_preparingLogClients.Contains(serverId))
                {
                    return;
                }
                else
                {
                    _preparingLogClients.Add(serverId);
                }
            }
            // Queued after the lock on _preparingLogClients is released, so the work item can take
            // _lockObject without both locks ever being held together.
            System.Threading.ThreadPool.QueueUserWorkItem(GetLogClientAsync, serverId);
        }

        /// <summary>
        /// Warns the user only when the server is a recording server and Ping fails; other server
        /// types, an unknown server or a null client produce no message.
        /// </summary>
        private void LogServicePing(LogClientCulture logClient, Guid serverId)
        {
            if (logClient != null)
            {
                IServerInfo serverInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(serverId);
                if (serverInfo != null &&
                    serverInfo.ServerType == ServerTypes.RecordingServer &&
                    !logClient.Ping())
                {
                    _controllerManager.ClientMessageController.AddMessage(Strings.LogServiceCannotBeReachedMessage, ClientMessagePriority.Normal, "LogServiceMessage", MessageType.Warning);
                }
            }
        }

        /// <summary>
        /// The caller must hold _lockObject, because this reads and writes _logClients without
        /// locking. A null address or a failed connection returns null and caches nothing.
        /// </summary>
        private LogClientCulture GetLogClient(Guid serverId)
        {
            if (_logClients.TryGetValue(serverId, out LogClientCulture logClient))
            {
                return logClient;
            }

            string logURI = GetLogServiceAddress(serverId);

            logClient = GetConnectedLogClient(logURI, serverId);
            if (logClient != null)
                _logClients.Add(serverId, logClient);

            return logClient;
        }

        /// <summary>
        /// Only the master server's address can be replaced by the configured LogServerURI; every
        /// other server, and the master when that setting is empty, uses its service registration.
        /// </summary>
        private string GetLogServiceAddress(Guid serverId)
        {
            // Master server may override the log service address
            if (_controllerManager.ServerCommandController.MasterServerInfo.Id.Equals(serverId) &&
                !String.IsNullOrEmpty(ClientApplicationConfiguration.LogServerURI))
            {
                return ClientApplicationConfiguration.LogServerURI;
            }

            try
            {
                // Takes the first URI of the first log service registration; when there is no
                // registration or no URI, the indexing throws and null is returned, which
                // GetConnectedLogClient treats as unable to connect.
                return _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(serverId, _logServiceId)[0].URIs[0];
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Builds a client for logURI and sets its user id from the login credentials before
        /// uploading culture files. An empty address or any exception in these steps gives null.
        /// When the user name is empty outside basic authentication, no user id is set.
        /// </summary>
        private LogClientCulture GetConnectedLogClient(string logURI, Guid serverId)
        {
            if (!String.IsNullOrEmpty(logURI))
            {
                try
                {
                    LogClientCulture logClient = new LogClientCulture(_logCulture);
                    logClient.SetServer(logURI);

                    var loginSettings = _controllerManager.ApplicationController.SystemInformation.LoginSettings;
                    var clientCredentials = loginSettings.Credentials;

                    // With basic authentication the id is [BASIC]\ plus the token cache's user
                    // name, upper-cased in en-US, so a user alice becomes [BASIC]\ALICE; with no
                    // token cache the id is just [BASIC]\.
                    if (clientCredentials.AuthenticationType == global::VideoOS.RemoteClient.Common.Login.AuthenticationType.Basic)
                    {
                        var idTokenCache = _controllerManager.ServerCommandController.GetIdentityTokenCache(serverId);
                        var userName = "[BASIC]\\" + idTokenCache?.UserName;
                        logClient.SetUserId(userName.ToUpper(new CultureInfo(_logCulture)));
                    } 
                    else if (clientCredentials.IsBasicUser)
                    {
                        // LogService only understands NT users and does not support basic users.
                        if (!String.IsNullOrEmpty(clientCredentials.UserName))
                        {
                            logClient.SetUserId(clientCredentials.DomainAndUserName);
                        }
                    }
                    else if (!String.IsNullOrEmpty(clientCredentials.UserName))
                    {
                        // When the server command controller has no DomainAndUser, the id is built
                        // from the credentials: domain dom and user bob give dom\bob, and without
                        // a domain it is just bob. Otherwise VMODomainAndUser is used.
                        if (String.IsNullOrEmpty(_controllerManager.ServerCommandController.DomainAndUser))
                        {
                            string user = "";
                            if (!String.IsNullOrEmpty(clientCredentials.Domain))
                            {
                                user += clientCredentials.Domain;
                                user += "\\";
                            }
                            user += clientCredentials.UserName;
                            logClient.SetUserId(user);
                        }
                        else
                        {   // VMO user
                            logClient.SetUserId(_controllerManager.ServerCommandController.VMODomainAndUser);
                        }
                    }

                    // Runs after the user id is set, and only the first time for this client,
                    // because LogClientCulture keeps a flag.
                    logClient.UploadCultureFilesIfNecessary();

                    return logClient;
                }
                catch (Exception) { }
            }

            // unable to connect
            return null;
        }

        /// <summary>
        /// Returns the server's LogAuditUserAccessLogging option; when system information or server
        /// configuration is not available it returns true, so loggers are still handed out.
        /// </summary>
        private bool IsLogAuditUserAccessLoggingEnabled(Guid serverId)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null &&
                _controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
            {
                ServerOptions serverOptions = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);
                return serverOptions.LogAuditUserAccessLogging;
            }

            return true;    // backwards compatibility; setting not available on old log service
        }

        /// <summary>
        /// True only when the audit log service manager has settings for this server and the server
        /// is at least version 26.1. Both conditions are needed, so an older server with audit
        /// settings still uses these loggers.
        /// </summary>
        private bool DoNotUseOldLogger(Guid serverId)
        {
            if (_controllerManager.ApplicationController.AuditLogServiceManager.HasAuditLogSettings(serverId) &&
                IsCorporateVersionOrLater(serverId, MinimumCorporateMajorVersion, MinimumCorporateMinorVersion))
            {   // Use new DRARIVEL log
                return true;
            }
            return false;
        }

        private bool IsCorporateVersionOrLater(Guid serverId, int requiredMajor, int requiredMinor)
        {
            IServerInfo serverInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(serverId);
            return ServerInfoExtensions.IsVersionOrLater(serverInfo, requiredMajor, requiredMinor);
        }

        /// <summary>
        /// Pairs a cached logger with the log client it was created on; only Logger is read in this
        /// class.
        /// </summary>
        private class LogEntry<T>
        {
            public LogClientCulture LogClient { get; private set; }
            public T Logger { get; private set; }

            public LogEntry(LogClientCulture logClient, T logger)
            {
                LogClient = logClient;
                Logger = logger;
            }
        }
    }
}
