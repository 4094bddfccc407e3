/*
 * Loads the management server's settings from an XML configuration file into one shared object,
 * plus a log service URL from the registry, and reloads them whenever the file is written.
 * Initialize picks the file path, preferring a copy next to the running assembly, and parses it.
 * Each top-level element goes to either a private reader here or the matching sub-configuration's
 * own Initialize. A FileSystemWatcher is then created whose change events queue a delayed reload
 * on the thread pool, and that reload runs Initialize again. Structural problems raise
 * ServerConfigInvalidException, and Initialize wraps every other exception in it, so callers
 * handle a single exception type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Common.Integration;
using VideoOS.Server.ConfigExtensions;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server
{
    /// <summary>
    /// Disposable because it owns the FileSystemWatcher that drives reloads; most properties have
    /// private setters and change only while a file is being loaded.
    /// </summary>
    internal sealed class ServerConfig : IServerConfig, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Full registry path, hive included, read on every load for the LogServiceUrl value.
        /// </summary>
        private const string _primaryRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Server\Common";
        private LogConfig _logConfiguration;
        private RecorderCommunicationConfig _recorderCommunicationConfiguration;
        private VmoCommunicationConfig _vmoCommunicationConfiguration;
        private RulesConfig _rulesConfiguration;
        private WebApiConfig _webApiConfig;
        /// <summary>
        /// These three sub-configurations are readonly and are never replaced, so a reload
        /// re-initializes the same objects that callers already hold.
        /// </summary>
        private readonly LogDataQueueManagerConfig _logDataQueueManagerConfig;
        private readonly EvidenceLockUpdateConfig _evidenceLockUpdateConfig;
        private readonly EvidenceLockOldRecorderConfig _evidenceLockOldRecorderConfig;
        /// <summary>
        /// UTC time of the last change event that queued a reload, used to drop events less than
        /// 700 ms later; MinValue lets the first event through.
        /// </summary>
        private DateTime lastReloadTaskStarted;
        /// <summary>
        /// Replaced on each successful Initialize and disposed by Dispose; null before the first
        /// successful load.
        /// </summary>
        private FileSystemWatcher fileSystemWatcher;
#endregion Private fields

        #region Internal static variables
        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        private static ServerConfig _instance;
        #endregion

        #region Constructor
        public ServerConfig()
        {
            // These defaults stay in effect until a loaded file overrides them; the readers for
            // optional nodes leave them unchanged when their node is missing.
            ClientRegistrationId = Guid.Empty;
            MaxCommandsToBulk = 1000;
            VmoClientPoolKeepAlive = TimeSpan.FromSeconds(300);
            NotificationTokenTimeout = 120;
            GarbageCollectInterval = TimeSpan.Zero;
            MemoryLogInterval = TimeSpan.Zero;
            IncludeMacAddressInLicenseRequest = true;
            OnlineActivationRequestTimeout = 360;
            AutomaticActivationDelaySec = 300;
            // 24 * 3600 = 86400 seconds, one day between automatic activation retries.
            AutomaticActivationRetryDelaySec = 24 * 3600;
            _logConfiguration = new LogConfig();
            _recorderCommunicationConfiguration = new RecorderCommunicationConfig();
            _vmoCommunicationConfiguration = new VmoCommunicationConfig();
            _rulesConfiguration = new RulesConfig();
            _webApiConfig = new WebApiConfig();
            _logDataQueueManagerConfig = new LogDataQueueManagerConfig();
            _evidenceLockUpdateConfig = new EvidenceLockUpdateConfig();
            _evidenceLockOldRecorderConfig = new EvidenceLockOldRecorderConfig();
            // SNMP settings come from SnmpConfig at construction and are not reread when the file
            // loads or reloads.
            Snmp = SnmpConfig.ServerSnmpConfig();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The singleton instance of the <see cref="ServerConfig"/> class.
        /// </summary>
        public static ServerConfig Instance
        {
            get
            {
                //no lock needed, it only matters if an extra instance is being created or not
                if (_instance == null)
                {
                    // The instance is only constructed here; it holds constructor defaults until
                    // someone calls Initialize on it.
                    _instance = new ServerConfig();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Upper bound on commands processed in one bulk request; loading rejects values of zero or
        /// below.
        /// </summary>
        public int MaxCommandsToBulk { get; private set; }

        /// <summary>
        /// The connection string of the server's database, as the stored connection of the server
        /// gives it (the server's SQL connection manager reads the same storage).
        /// </summary>
        public string DatabaseConnectionString => new VideoOS.Utilities.Database.DatabaseConnectionInfoFromStorage(VideoOS.Utilities.Database.SqlConnectionServerType.ManagementServer).ConnectionString;

        /// <summary>
        /// Stored as a TimeSpan; the file gives it in whole seconds.
        /// </summary>
        public TimeSpan VmoClientPoolKeepAlive { get; private set; }
        public int NotificationTokenTimeout { get; private set; }
        public int ServerPort { get; private set; }
        public int ProxyPort { get; private set; }
        public int TrayControllerPort { get; private set; }
        public TimeSpan GarbageCollectInterval { get; private set; }
        public TimeSpan MemoryLogInterval { get; private set; }
        public bool IncludeMacAddressInLicenseRequest { get; private set; }
        public int OnlineActivationRequestTimeout { get; private set; }
        public int AutomaticActivationDelaySec { get; private set; }
        public int AutomaticActivationRetryDelaySec { get; private set; }
        public int MoveHardwareSimultaneousTasks { get; private set; }
        public TimeSpan MoveHardwarePrepareMoveHardwareTimeout { get; private set; }
        public Uri LogServiceUrlDevOnly { get; private set; }
        public string BackupShareFolderName { get; private set; }
        public string BackupShareFolderPath { get; private set; }
        /// <summary>
        /// Each sub-configuration is exposed through its interface while this class keeps the
        /// concrete object so it can call Initialize on it.
        /// </summary>
        public ILogConfig LogConfiguration => _logConfiguration;
        public IRecorderCommunicationConfig RecorderCommunicationConfiguration => _recorderCommunicationConfiguration;
        public IVmoCommunicationConfig VmoCommunicationConfiguration => _vmoCommunicationConfiguration;
        public IWebApiConfig WebApiConfig => _webApiConfig;
        public IRulesConfig RulesConfiguration => _rulesConfiguration;
        public ILogDataQueueManagerConfig LogDataQueueManagerConfig => _logDataQueueManagerConfig;
        public IEvidenceLockUpdateConfig EvidenceLockUpdateConfig => _evidenceLockUpdateConfig;
        public IEvidenceLockOldRecorderConfig EvidenceLockOldRecorderConfig => _evidenceLockOldRecorderConfig;
        public Guid ClientRegistrationId { get; private set; }
        internal SnmpConfig Snmp { get; private set; }
        #endregion

        #region File storage
        public static string FileStorageFolderName => "FileStorage";

        public static string FileStorageFolderPath
        {
            get
            {
                // Rooted in the OEM common application data folder; CreateDirectory does nothing
                // when the folder already exists, so every read of this property is idempotent.
                var directory = Path.Combine(OemResources.Instance.Server.CommonApplicationDataFolder, FileStorageFolderName);
                Directory.CreateDirectory(directory);
                return directory;
            }
        }

        public uint FileStorageQuotaMBLimit { get; private set; }
        public TimeSpan FileStoragePersistedEntryDuration { get; private set; }
        public TimeSpan FileStorageTemporaryEntryDuration { get; private set; }
        #endregion

        #region Failover
        public bool IsFailoverClusterMember { get; private set; }
        public Uri ClusterLocalWebserverUri { get; private set; }
        public string ClusterModuleName { get; private set; }
        public string VirtualAddress { get; set; }
        public string EncodedClusterPassword { get; private set; }
        #endregion

        /// <summary>
        /// The path to the directory where offline files are kept.
        /// </summary>
        public string OfflineFolder
        {
            get
            {
                // Same pattern as FileStorageFolderPath: every read ensures the Offline folder
                // exists, which InitializeLogSettings relies on when it resolves a relative cache
                // file.
                var directory = Path.Combine(OemResources.Instance.Server.CommonApplicationDataFolder, "Offline");
                Directory.CreateDirectory(directory);
                return directory;
            }
        }

        /// <summary>
        /// Returns the path of the config file. If a copy in the application directory exists, it will be used.
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                // Only the file name is taken from the OEM data path; the ?? throws
                // ArgumentNullException when Path.GetFileName gives null.
                var dataConfigFilePath = OemResources.Instance.Server.ConfigFilePath;
                var fileName = Path.GetFileName(dataConfigFilePath) ?? throw new ArgumentNullException();
                var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var assemblyConfigFilePath = Path.Combine(dir ?? throw new ArgumentNullException(), fileName);
                // A file of the same name beside the executing assembly takes precedence;
                // otherwise the OEM data path is returned even if no file exists there, and the
                // load then fails inside Initialize.
                if (File.Exists(assemblyConfigFilePath))
                {
                    return assemblyConfigFilePath;
                }
                return dataConfigFilePath;
            }
        }

        #region Initialise
        /// <summary>
        /// Initializes an instance of the <see cref="ServerConfig"/> class.
        /// </summary>
        /// <param name="vmoPort">The port which server config will listen to manage the recording server.</param>
        public void Initialize(int vmoPort)
        {
            // Puts the caller's port into the VMO settings, then does the normal load and watcher
            // setup.
            _vmoCommunicationConfiguration.OverwritePort(vmoPort);
            Initialize();

        }

        /// <summary>
        /// Initializes an instance of the <see cref="ServerConfig"/> class.
        /// </summary>
        public void Initialize()
        {
            try
            {
                // The file is loaded before the watcher is rebuilt, so if loading throws, the
                // previous watcher, if any, stays active and a later edit can still trigger a
                // reload.
                InternalInitialize(ConfigFilePath);
                EnsureWatcherConfigured();
            }
            catch (ServerConfigInvalidException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Catches anything else, such as an XmlException from malformed XML, a
                // FormatException from Convert.ToInt32, or an IOException, and reports it as
                // ServerConfigInvalidException with the original as inner exception.
                throw new ServerConfigInvalidException("An unexpected exception occurred when reading the server configuration file.", ex);
            }
        }

        /// <summary>
        /// Initializes the server configuration.
        /// </summary>
        /// <param name="configFilePath">The path of the server configuration file.</param>
        private void InternalInitialize(string configFilePath)
        {
            XmlDocument xmlDocument = null;
            XmlTextReader xmlTextReader = null;

            try
            {
                xmlDocument = new XmlDocument();
                // The reader is closed in the finally block even when a section reader throws
                // partway through.
                xmlTextReader = new XmlTextReader(configFilePath);
                // With a null resolver the reader does not fetch external resources, such as DTDs
                // or entities, that the file refers to.
                xmlTextReader.XmlResolver = null;
                xmlDocument.Load(xmlTextReader);

                // The document element must be named "server"; if it is not, rootNode is null and
                // the first indexer below throws NullReferenceException, which Initialize wraps.
                XmlNode rootNode = xmlDocument["server"];

                // Registry.GetValue returns null when the key or value does not exist, so the
                // whole block is skipped and LogServiceUrlDevOnly keeps whatever it held before.
                var logServiceUrl = (string) Registry.GetValue(_primaryRegistryKey, "LogServiceUrl", null);

                if (!string.IsNullOrEmpty(logServiceUrl))
                {
                    // Only absolute URIs are accepted; a relative or malformed value clears the
                    // property to null.
                    if (Uri.TryCreate(logServiceUrl, UriKind.Absolute, out var uri))
                    {
                        LogServiceUrlDevOnly = uri;
                    }
                    else
                    {
                        LogServiceUrlDevOnly = null;
                    }
                }

                // Sections are applied one after another, so a throw from a later section leaves
                // the earlier ones already updated from the new file. Required here: logsettings,
                // serverport, serverproxycommunication, traycontrollercommunication, MoveHardware,
                // ClientRegistrationId and Failover.
                InitializeLogSettings(rootNode["logsettings"]);
                InitializeMaxCommandsAsBulk(rootNode["MaxCommandsToBulk"]);
                InitializeVmoClientPoolKeepAlive(rootNode["VmoClientPoolKeepAlive"]);
                InitializeTokenTimeout(rootNode["tokentimeout"]);
                InitializeServerPort(rootNode["serverport"]);
                InitializeServerProxyCommunication(rootNode["serverproxycommunication"]);
                InitializeTrayControllerCommunication(rootNode["traycontrollercommunication"]);
                _recorderCommunicationConfiguration.Initialize(rootNode["RecorderCommunication"]);
                _vmoCommunicationConfiguration.Initialize(rootNode["VMOCommunication"]);
                _rulesConfiguration.Initialize(rootNode["Rules"]);
                _webApiConfig.Initialize(rootNode["WebApiConfig"]);
                _logDataQueueManagerConfig.Initialize(rootNode["LogDataQueueManager"]);
                _evidenceLockUpdateConfig.Initialize(rootNode["EvidenceLockUpdate"]);
                _evidenceLockOldRecorderConfig.Initialize(rootNode["EvidenceLockOldRecorder"]);
                _logConfiguration.Initialize(rootNode["IdpLog"]);
                InitializeOnlineActivationSettings(rootNode["OnlineActivation"]);
                InternalInitializeMoveHardware(rootNode["MoveHardware"]);
                InitializeGarbageCollectSettings(rootNode["garbagecollectinterval"]);
                InitializeMemoryLogSettings(rootNode["memoryloginterval"]);
                InitializeBackupSettings(rootNode["backup"]);
                InitializeClientRegistrationId(rootNode["ClientRegistrationId"]);
                InitializeSmartWallConfig(rootNode["SmartWallProcessing"]);
                InitializeFileStorageSettings(rootNode["FileStorage"]);
                InitializeFailoverSettings(rootNode["Failover"]);
            }
            finally
            {
                if (xmlTextReader != null)
                {
                    xmlTextReader.Close();
                    xmlTextReader = null;
                }
            }
        }

        /// <summary>
        /// Reads the SmartWallProcessing section; the whole section and its ProcessingDelay child
        /// are both optional.
        /// </summary>
        private void InitializeSmartWallConfig(XmlElement smartWallElement)
        {
            // Reset to 1000 on every load, so removing the element on a reload restores the
            // default instead of keeping the old value.
            SmartWallProcessDelay = 1000;

            if (smartWallElement != null)
            {
                XmlElement processingDelayElement = smartWallElement["ProcessingDelay"];

                if (processingDelayElement != null)
                {
                    // A value that is not an invariant-culture integer is ignored, and the 1000
                    // default stays.
                    if (int.TryParse(processingDelayElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out int processingDelaySegment))
                    {
                        SmartWallProcessDelay = processingDelaySegment;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes all the different log settings from the configuration file.
        /// </summary>
        /// <param name="logSettings">The log settings node in the configuration XML file.</param>
        /// <exception cref="ServerConfigInvalidException">
        /// The structure of the log setting configuration section of the configuration file was not valid.
        /// </exception>
        private void InitializeLogSettings(XmlElement logSettings)
        {
            // Both the element and its cacheFile attribute are mandatory; either one missing makes
            // the load fail.
            if (logSettings == null)
            {
                throw new ServerConfigInvalidException("Log settings configuration missing.");
            }

            if (!logSettings.HasAttribute("cacheFile"))
            {
                throw new ServerConfigInvalidException("Log settings cache file setting missing.");
            }

            // A relative cache file is resolved under OfflineFolder, for example "logcache.dat"
            // becomes <common app data>\Offline\logcache.dat; a rooted path is kept as written.
            LogConfiguration.CacheFile = logSettings.Attributes["cacheFile"].InnerText;
            if (!Path.IsPathRooted(LogConfiguration.CacheFile))
                LogConfiguration.CacheFile = Path.GetFullPath(Path.Combine(OfflineFolder, LogConfiguration.CacheFile));

            InitializeLogSettingLoggers(logSettings);
        }

        /// <summary>
        /// Builds one LogDefinition for each "log" child and stores it in LogConfiguration.Logs
        /// keyed by log type.
        /// </summary>
        private void InitializeLogSettingLoggers(XmlElement logSettings)
        {
            // SelectNodes returns an empty list when there are no matches, so with no "log"
            // children the loop below runs zero times and no entries change.
            var logNodes = logSettings?.SelectNodes("log");

            if (logNodes == null)
            {
                return;
            }

            foreach (XmlNode logNode in logSettings.SelectNodes("log"))
            {
                // A log element without a name attribute keeps logName null, which the switch
                // below rejects with "Invalid log type (<null>)".
                string logName = null;
                XmlAttribute nameAttribute = logNode.Attributes["name"];
                if (nameAttribute != null)
                {
                    logName = nameAttribute.InnerText;
                }

                // Ordinal comparison, so "Alert" is skipped only with this exact casing; "alert"
                // would reach the switch and fail the load.
                if (string.Equals(logName, "Alert", StringComparison.Ordinal))
                {
                    // The "Alert" log has been deprecated. Skip it.
                    continue;
                }

                string tableName = null;
                XmlNode tableNameNode = logNode["tablename"];
                if (tableNameNode != null)
                {
                    tableName = tableNameNode.InnerText;
                }

                string dateTimeColumn = null;
                XmlNode datetimeColumnNode = logNode["datetimecolumn"];
                if (datetimeColumnNode != null)
                {
                    dateTimeColumn = datetimeColumnNode.InnerText;
                }

                // Defaults to 0 when the element is absent; a present but non-numeric value throws
                // FormatException.
                int millisecondsBetweenDatabaseWrites = 0;
                XmlNode millisecondsBetweenDatabaseWritesNode = logNode["millisecondsbetweendatabasewrites"];
                if (millisecondsBetweenDatabaseWritesNode != null)
                {
                    millisecondsBetweenDatabaseWrites = Convert.ToInt32(millisecondsBetweenDatabaseWritesNode.InnerText, CultureInfo.InvariantCulture);
                }

                LogType logType;
                // Only System, Audit and Rule are accepted, matched case-sensitively; any other
                // name aborts the entire load.
                switch (logName)
                {
                    case "System":
                        logType = LogType.SystemLog;
                        break;
                    case "Audit":
                        logType = LogType.AuditLog;
                        break;
                    case "Rule":
                        logType = LogType.RuleLog;
                        break;
                    default:
                        throw new ServerConfigInvalidException(FormattableString.Invariant($"Invalid log type ({logName ?? "<null>"})"));
                }

                // tableName and dateTimeColumn are passed as null when their elements are missing;
                // the remaining four arguments are the same for every log.
                var newLogDefinition = new LogDefinition(
                    logType,
                    logName,
                    tableName,
                    dateTimeColumn,
                    millisecondsBetweenDatabaseWrites,
                    true,
                    true,
                    60,
                    5);

                // Assigning through the indexer means a later log element with the same name
                // replaces an earlier one instead of throwing.
                LogConfiguration.Logs[logType] = newLogDefinition;
            }
        }

        /// <summary>
        /// Initializes the settings for the maximum commands as bulk allowed from the configuration file.
        /// </summary>
        /// <param name="maxCommandsToBulk">The maximum commands as bulk allowed node in the configuration XML file.</param>
        /// <exception cref="ServerConfigInvalidException">
        /// The structure of the maximum commands as bulk allowed setting of the configuration file was not valid.
        /// </exception>
        private void InitializeMaxCommandsAsBulk(XmlElement maxCommandsToBulk)
        {
            if (maxCommandsToBulk == null)
            {
                // by default config contains maximum 1000 commands for bulk processing in 1 HTTP request, if we can't find the node then by default we will use 1000
                return;
            }

            // Parsed with invariant culture; for example "500" gives 500, while "0" or "-3" reach
            // the check below and fail the load.
            MaxCommandsToBulk = Convert.ToInt32(maxCommandsToBulk.InnerText, CultureInfo.InvariantCulture);
            if (MaxCommandsToBulk <= 0)
            {
                throw new ServerConfigInvalidException("maximum commands that can be bulked cannot be zero or less");
            }
        }

        /// <summary>
        /// Optional; the element text is a whole number of seconds.
        /// </summary>
        private void InitializeVmoClientPoolKeepAlive(XmlElement vmoClientPoolKeepAlive)
        {
            // A missing element or non-integer text leaves the current value, 300 seconds at
            // construction; "60" gives a 60-second keep-alive.
            if (vmoClientPoolKeepAlive != null && int.TryParse(vmoClientPoolKeepAlive.InnerText, out var configVmoClientPoolKeepAlive))
            {
                VmoClientPoolKeepAlive = TimeSpan.FromSeconds(configVmoClientPoolKeepAlive);
                return;
            }
        }

        /// <summary>
        /// Initializes the token timeout setting from the configuration file.
        /// </summary>
        /// <param name="tokenTimeout">The token timeout node in the configuration XML file.</param>
        private void InitializeTokenTimeout(XmlElement tokenTimeout)
        {
            if (tokenTimeout == null)
            {
                // by default config contains notification token timeout is 120 sec 
                return;
            }

            // Only the notification child is read; when it is absent the timeout keeps its current
            // value.
            var notification = tokenTimeout["notification"];
            if (notification != null)
            {
                NotificationTokenTimeout = Convert.ToInt32(notification.InnerText, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Initializes the server port setting from the configuration file.
        /// </summary>
        /// <param name="serverPort">The server port node in the configuration XML file.</param>
        /// <exception cref="ServerConfigInvalidException">The structure of the server port configuration section of the configuration file was not valid.</exception>
        private void InitializeServerPort(XmlElement serverPort)
        {
            // The serverport section and its port child are both required, and the text must parse
            // as an Int32.
            if (serverPort == null)
            {
                throw new ServerConfigInvalidException("Server port missing.");
            }

            XmlNode portPosition = serverPort["port"];
            if (portPosition == null)
            {
                throw new ServerConfigInvalidException("Server port setting missing.");
            }

            // The value is not range-checked here, so any Int32 the text parses to is stored.
            ServerPort = Convert.ToInt32(portPosition.InnerText, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Initializes the server proxy communication setting from the configuration file.
        /// </summary>
        /// <param name="serverProxyCommunication">The server proxy communication node in the configuration XML file.</param>
        /// <exception cref="ServerConfigInvalidException">The structure of the server proxy communication configuration section of the configuration file was not valid.</exception>
        private void InitializeServerProxyCommunication(XmlElement serverProxyCommunication)
        {
            // Same rules as the server port: section and port child required, integer text.
            if (serverProxyCommunication == null)
            {
                throw new ServerConfigInvalidException("Server proxy communication missing.");
            }

            XmlNode portPosition = serverProxyCommunication["port"];
            if (portPosition == null)
            {
                throw new ServerConfigInvalidException("Server proxy communication port setting missing.");
            }

            ProxyPort = Convert.ToInt32(portPosition.InnerText, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Initializes the tray controller communication setting from the configuration file.
        /// </summary>
        /// <param name="serverProxyCommunication">The tray controller communication node in the configuration XML file.</param>
        /// <exception cref="ServerConfigInvalidException">The structure of the tray controller configuration section of the configuration file was not valid.</exception>
        private void InitializeTrayControllerCommunication(XmlElement serverProxyCommunication)
        {
            // Same shape as the proxy section; the parameter name is reused, but the element
            // passed in is traycontrollercommunication.
            if (serverProxyCommunication == null)
            {
                throw new ServerConfigInvalidException("Tray controller communication missing.");
            }

            XmlNode portPosition = serverProxyCommunication["port"];
            if (portPosition == null)
            {
                throw new ServerConfigInvalidException("Tray controller communication port setting missing.");
            }

            TrayControllerPort = Convert.ToInt32(portPosition.InnerText, CultureInfo.InvariantCulture);
        }

        private void InitializeOnlineActivationSettings(XmlElement onlineActivationNode)
        {
            // All four values go back to their defaults on every load, so deleting an attribute on
            // a reload restores its default.
            IncludeMacAddressInLicenseRequest = true;
            OnlineActivationRequestTimeout = 360;
            AutomaticActivationDelaySec = 300;
            AutomaticActivationRetryDelaySec = 24 * 3600;
            // The optional attributes are read only when IncludeMACAddressInRequest is present;
            // without it, RequestTimeout and the delay attributes are ignored even if set.
            if (onlineActivationNode != null && onlineActivationNode.HasAttribute("IncludeMACAddressInRequest"))
            {
                // A non-boolean text such as "yes" fails TryParse and leaves the default true.
                if (bool.TryParse(onlineActivationNode.Attributes["IncludeMACAddressInRequest"].Value, out var result))
                {
                    IncludeMacAddressInLicenseRequest = result;
                }
                // The ?. yields null for a missing attribute, and int.TryParse of null returns
                // false, so a missing attribute keeps its default.
                if (int.TryParse(onlineActivationNode.Attributes["RequestTimeout"]?.Value, out var value2))
                {
                    // Clamped to 30..600: "10" becomes 30, "900" becomes 600, "120" stays 120.
                    OnlineActivationRequestTimeout = Math.Min(Math.Max(value2, 30), 600);
                }
                if (int.TryParse(onlineActivationNode.Attributes["ActivationDelaySec"]?.Value, out var value3))
                {
                    // Lower bound of 1 only; "0" or "-5" become 1 and there is no upper cap.
                    AutomaticActivationDelaySec = Math.Max(value3, 1);
                }
                if (int.TryParse(onlineActivationNode.Attributes["ActivationRetryDelaySec"]?.Value, out var value4))
                {
                    AutomaticActivationRetryDelaySec = Math.Max(value4, 1);
                }
            }
        }

        private void InternalInitializeMoveHardware(XmlElement moveHardwareNode)
        {
            // Defaults are assigned before the null check, so they are already in place when a
            // missing section causes the throw.
            MoveHardwareSimultaneousTasks = 8;
            MoveHardwarePrepareMoveHardwareTimeout = TimeSpan.FromSeconds(60);
            if (moveHardwareNode == null)
            {
                throw new ServerConfigInvalidException("Move hardware configuration missing.");
            }
            // The extension reports whether the attribute was read as an Int32; when it returns
            // false the default of 8 stays.
            if (XmlElementExtensions.ReadAttributeAsInt32(moveHardwareNode, "SimultaneousTasks", out var value))
            {
                // Clamped to 1..20: "0" becomes 1, "50" becomes 20.
                MoveHardwareSimultaneousTasks = Math.Min(Math.Max(value, 1), 20);
            }
            if (XmlElementExtensions.ReadAttributeAsInt32(moveHardwareNode, "PrepareMoveHardwareTimeoutSeconds", out var value2))
            {
                // Clamped to 1..600 seconds before conversion, so "0" gives 1 second and "1200"
                // gives 10 minutes.
                value2 = Math.Min(Math.Max(value2, 1), 600);
                MoveHardwarePrepareMoveHardwareTimeout = TimeSpan.FromSeconds(value2);
            }
        }

        /// <summary>
        /// Optional; the text is in milliseconds, for example "30000" gives a 30-second interval.
        /// When absent, the current value (TimeSpan.Zero at construction) is kept.
        /// </summary>
        private void InitializeGarbageCollectSettings(XmlElement garbageCollectionInterval)
        {
            if (garbageCollectionInterval != null)
            {
                // Parsed with the current culture rather than invariant culture, unlike most other
                // numeric settings in this file.
                GarbageCollectInterval = TimeSpan.FromMilliseconds(Convert.ToInt32(garbageCollectionInterval.InnerText, CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Same rules as the garbage collect interval: optional, milliseconds, current value kept
        /// when absent.
        /// </summary>
        private void InitializeMemoryLogSettings(XmlElement memoryLogInterval)
        {
            if (memoryLogInterval != null)
            {
                MemoryLogInterval = TimeSpan.FromMilliseconds(Convert.ToInt32(memoryLogInterval.InnerText, CultureInfo.CurrentCulture));
            }
        }

        private void InitializeBackupSettings(XmlElement backupNode)
        {
            // Each of sharename and folderpath falls back to the BackupResources default on its
            // own when missing or empty, and both fall back when the section is absent.
            if (backupNode != null)
            {
                XmlElement shareNameNode = backupNode["sharename"];
                if (shareNameNode != null && !string.IsNullOrEmpty(shareNameNode.InnerText))
                {
                    BackupShareFolderName = shareNameNode.InnerText;
                }
                else
                {
                    BackupShareFolderName = BackupResources.DefaultBackupFolderName;
                }

                XmlElement folderPathNode = backupNode["folderpath"];

                if (folderPathNode != null && !string.IsNullOrEmpty(folderPathNode.InnerText))
                {
                    BackupShareFolderPath = folderPathNode.InnerText;
                }
                else
                {
                    BackupShareFolderPath = BackupResources.DefaultBackupFolderPath;
                }
            }
            else
            {
                BackupShareFolderName = BackupResources.DefaultBackupFolderName;
                BackupShareFolderPath = BackupResources.DefaultBackupFolderPath;
            }
        }

        private void InitializeClientRegistrationId(XmlElement clientRegistrationId)
        {
            // Required and must parse as a Guid; a missing element and a malformed value both
            // throw the same exception.
            if (clientRegistrationId != null && Guid.TryParse(clientRegistrationId.InnerText, out var clientId))
            {
                ClientRegistrationId = clientId;
                return;
            }
            throw new ServerConfigInvalidException("Server configuration is invalid. Invalid client id");
        }

        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Known issue, will be fixed at later stage")]
        private void InitializeFileStorageSettings(XmlElement fileStorageNode)
        {
            // The FileStorage section is optional; the ?. makes every child lookup null when it is
            // absent, so all three defaults apply.
            XmlElement storageQuotaMbLimitElement = fileStorageNode?["storageQuotaMBLimit"];
            if (storageQuotaMbLimitElement != null && !string.IsNullOrEmpty(storageQuotaMbLimitElement.InnerText))
            {
                // Empty, negative, non-numeric or too-large text fails the uint parse and falls
                // back to 1024 MB; "2048" gives 2048 MB.
                if (uint.TryParse(storageQuotaMbLimitElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint granted))
                {
                    FileStorageQuotaMBLimit = granted;
                }
                else
                {
                    FileStorageQuotaMBLimit = 1024; // Default to 1 GB
                }
            }
            else
            {
                FileStorageQuotaMBLimit = 1024; // Default to 1 GB
            }

            XmlElement persistedEntryDurationElement = fileStorageNode?["persistedEntryDurationInSeconds"];
            if (persistedEntryDurationElement != null && !string.IsNullOrEmpty(persistedEntryDurationElement.InnerText))
            {
                // Seconds as an unsigned integer; for example "3600" gives one hour, and a value
                // that fails to parse falls back to 20 minutes.
                if (uint.TryParse(persistedEntryDurationElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint granted))
                {
                    FileStoragePersistedEntryDuration = TimeSpan.FromSeconds(granted);
                }
                else
                {
                    FileStoragePersistedEntryDuration = TimeSpan.FromMinutes(20); // Default to 20 min
                }
            }
            else
            {
                FileStoragePersistedEntryDuration = TimeSpan.FromMinutes(20); // Default to 20 min
            }

            XmlElement temporaryEntryDurationElement = fileStorageNode?["temporaryEntryDurationInSeconds"];
            if (temporaryEntryDurationElement != null && !string.IsNullOrEmpty(temporaryEntryDurationElement.InnerText))
            {
                // Same rules as the persisted duration, with a 5-minute fallback; "60" gives one
                // minute.
                if (uint.TryParse(temporaryEntryDurationElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint granted))
                {
                    FileStorageTemporaryEntryDuration = TimeSpan.FromSeconds(granted);
                }
                else
                {
                    FileStorageTemporaryEntryDuration = TimeSpan.FromMinutes(5); // Default to 5 min
                }
            }
            else
            {
                FileStorageTemporaryEntryDuration = TimeSpan.FromMinutes(5); // Default to 5 min
            }
        }

        private void InitializeFailoverSettings(XmlElement failoverNode)
        {
            // Failover and every child it reads are required elements, even when the server is not
            // a cluster member; the value of a child may still be empty.
            if (failoverNode == null)
            {
                throw new ServerConfigInvalidException("Node 'failover' missing.");
            }

            // The children are read in this order and the first missing one stops the load,
            // leaving any children already read updated.
            ReadClusterMemberValue(failoverNode);
            ReadClusterLocalWebServerUriValue(failoverNode);
            ReadEncodedClusterPasswordStringValue(failoverNode);
            ReadClusterModuleName(failoverNode);
            ReadVirtualAddress(failoverNode);
        }

        private void ReadVirtualAddress(XmlElement failoverNode)
        {
            // The element must exist, but whitespace-only text leaves VirtualAddress as it was,
            // null on a first load; the property's public setter also lets callers change it.
            XmlElement virtualAddessNode = failoverNode["VirtualAddress"];
            if (virtualAddessNode == null)
            {
                throw new ServerConfigInvalidException("Node 'VirtualAddress' missing.");
            }
            if (!string.IsNullOrWhiteSpace(virtualAddessNode.InnerText))
                VirtualAddress = virtualAddessNode.InnerText;
        }

        private void ReadClusterModuleName(XmlElement failoverNode)
        {
            XmlElement moduleNameNode = failoverNode["ClusterModuleName"];
            if (moduleNameNode == null)
            {
                throw new ServerConfigInvalidException("Node 'ClusterModuleName' missing.");
            }
            // Blank text leaves the previous module name in place instead of clearing it.
            if (!string.IsNullOrWhiteSpace(moduleNameNode.InnerText))
                ClusterModuleName = moduleNameNode.InnerText;
        }

        private void ReadClusterMemberValue(XmlElement failoverNode)
        {
            XmlElement isClusterMemberNode = failoverNode["ClusterMember"];
            if (isClusterMemberNode == null)
            {
                throw new ServerConfigInvalidException("Node 'ClusterMember' missing.");
            }

            // Uses bool.TryParse, which accepts "true" or "false" in any casing with surrounding
            // whitespace; anything else, including an empty element, fails the load.
            if (bool.TryParse(isClusterMemberNode.InnerText, out bool isFailoverClusterMember))
            {
                IsFailoverClusterMember = isFailoverClusterMember;
                return;
            }
            throw new ServerConfigInvalidException("Node 'ClusterMember' must contain a boolean value.");
        }

        private void ReadClusterLocalWebServerUriValue(XmlElement failoverNode)
        {
            XmlElement clusterLocalWebserverUriNode = failoverNode["ClusterLocalWebserverUri"];
            if (clusterLocalWebserverUriNode == null)
            {
                throw new ServerConfigInvalidException("Node 'ClusterLocalWebserverUri' missing.");
            }
            // Blank text is allowed and leaves the URI unchanged, but non-blank text must be an
            // absolute URI or the load fails.
            if (string.IsNullOrWhiteSpace(clusterLocalWebserverUriNode.InnerText))
            {
                return;
            }
            if (Uri.TryCreate(clusterLocalWebserverUriNode.InnerText, UriKind.Absolute, out var webServerUri))
            {
                ClusterLocalWebserverUri = webServerUri;
                return;
            }
            throw new ServerConfigInvalidException("Node 'ClusterLocalWebserverUri' must contain a URI value.");
        }

        private void ReadEncodedClusterPasswordStringValue(XmlElement failoverNode)
        {
            XmlElement encodedClusterPasswordNode = failoverNode["FailoverCypher"];
            if (encodedClusterPasswordNode == null)
            {
                throw new ServerConfigInvalidException("Node 'FailoverCypher' missing.");
            }
            // Blank text leaves the stored value unchanged; otherwise the text is kept exactly as
            // written in the file.
            if (string.IsNullOrWhiteSpace(encodedClusterPasswordNode.InnerText))
            {
                return;

            }
            EncodedClusterPassword = encodedClusterPasswordNode.InnerText;

        }

        /// <summary>
        /// Ensures that the <see cref="FileSystemWatcher"/> is configured properly.
        /// </summary>
        private void EnsureWatcherConfigured()
        {
            // Called at the end of every successful Initialize, including reloads, so each load
            // replaces the watcher instead of adding another handler.
            if (fileSystemWatcher != null)
            {
                fileSystemWatcher.Dispose();  // also sets enabled to false
                fileSystemWatcher = null;
            }

            // Resetting the debounce clock ensures the first change seen by the new watcher is
            // never dropped.
            lastReloadTaskStarted = DateTime.MinValue;
            // Watches the same path that was just loaded, so if ConfigFilePath switches between
            // the assembly copy and the data copy, the next load follows the new location.
            string dir = Path.GetDirectoryName(ConfigFilePath);

            string name = Path.GetFileName(ConfigFilePath);
            fileSystemWatcher = new FileSystemWatcher(dir, name);
            fileSystemWatcher.IncludeSubdirectories = false;
            // Only last-write changes on this one file raise events; renames, deletes and
            // attribute changes do not.
            fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
            fileSystemWatcher.Changed += fileSystemWatcher_Changed;
            fileSystemWatcher.EnableRaisingEvents = true;  // turn it on
        }

        /// <summary>
        /// Triggered when the config file changes and tries to reload it.
        /// </summary>
        /// <remarks>
        /// This is setup as an event handler in <see cref="EnsureWatcherConfigured"/>.
        /// </remarks>
        /// <param name="sender">The submitter of this event.</param>
        /// <param name="e">Parameters gathered from the <see cref="FileSystemEventArgs"/> class.</param>
        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // A single save often raises several Changed events; for example, events at t, t+300
            // ms and t+900 ms queue reloads at t and t+900 ms, and the event at t+300 ms is
            // dropped.
            if (DateTime.UtcNow < lastReloadTaskStarted.AddMilliseconds(700))
                return;
            // Not synchronized, so two events raised at nearly the same moment on different
            // threads could each queue a reload.
            lastReloadTaskStarted = DateTime.UtcNow;
            // The reload runs on the thread pool, not on the watcher's event thread, and
            // Initialize then disposes the watcher that raised this event.
            ThreadPool.QueueUserWorkItem(o =>
            {
                Thread.Sleep(1000);// Allow the file to finish saving.
                try
                {
                    // A failed reload can leave the settings partly updated from the new file,
                    // because sections are applied in order until one throws.
                    Initialize();
                }
                catch (ServerConfigInvalidException ex)
                {
                    // Only ServerConfigInvalidException is caught; Initialize wraps every other
                    // exception in that type, so a failed reload is logged rather than escaping
                    // the work item.
                    Server.Instance.Logger.LogError("Failed to load settings on config file change. Exception: {Exception}", ex);
                }
            });
        }
        #endregion

        #region Smart Wall
        /// <summary>
        /// Set from SmartWallProcessing/ProcessingDelay on each load, 1000 when not configured; the
        /// internal setter also lets other code in the assembly change it.
        /// </summary>
        public int SmartWallProcessDelay { get; internal set; }
        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Makes Dispose idempotent; a second call does nothing.
        /// </summary>
        private bool disposedValue;

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposing the watcher stops file change events, so no further reloads are
                    // queued, although one already queued can still run.
                    if (fileSystemWatcher != null)
                    {
                        fileSystemWatcher.Dispose();
                        fileSystemWatcher = null;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Tells the runtime no finalization is needed for this instance.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
