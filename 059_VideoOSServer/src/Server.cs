/*
 * Hosts the central server service object as a process-wide singleton that builds and wires its
 * collaborators when constructed: logging, version, timers, recorder communication, messaging,
 * licensing, the rule engine, service discovery and file storage. The constructor creates most
 * parts directly and calls ConfigureServices, which builds the dependency-injection container and
 * assigns LicenseManager before the constructor subscribes to its events. Event handlers keep the
 * pieces linked. One pushes updated license data to recorders through the MessageManager, and
 * another writes connect and disconnect log entries when the recorder communication manager
 * reports a state change. Timer callbacks for garbage collection and memory logging are created
 * idle and share the cached process object and peak-memory field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.ServerLog;
using VideoOS.Server.Licensing;
using System.Threading;
using VideoOS.Rules.Interfaces;
using EventCollector = VideoOS.Server.EventCollector;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.APIGatewayInfo;
using VideoOS.Server.DataComponents;
using System.Diagnostics;
using VideoOS.Server.CommandHandler;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;
using System.Security;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.ServerLog.Configuration;
using VideoOS.Server.Licensing.LicenseIssue;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Rules;
using VideoOS.Common.Telemetry;
using VideoOS.Server.DRARIVEL;
using VideoOS.Utilities.Network;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace VideoOS.Server
{
    /// <summary>
    /// Represents an implementation of the server Service object
    /// </summary>
    internal sealed partial class Server : IServerServiceSupport, IServer, IRuleActionDataProvider, ISecretServerRuleActionDataProvider, IDiscoveryEngine, IServerCommandAPI, IServerEnterpriseServerConnector, IServerManagement
    {
        private object runningRequestsLock = new object();
        private object runningAttachsLock = new object();
        private SecurityToken _serverSecurityToken = null;
        private EvidenceLockUpdateScheduler _evidenceLockUpdateScheduler;
        private readonly List<IBackgroundService> _backgroundServices = new List<IBackgroundService>();
        /// <summary>
        /// The three timers are created with Timeout.Infinite for both due time and period, so none
        /// of their callbacks fires until the timer is changed.
        /// </summary>
        private Timer _GCTimer = null;
        private Timer _licensecheckTimer = null;
        private Timer _MemoryLoggerTimer = null;
        /// <summary>
        /// Highest PrivateMemorySize64 seen so far, kept by MemoryLoggerTimerCallback because
        /// Process reports no peak for private memory.
        /// </summary>
        private long _PeakPrivateMemorySize;
        /// <summary>
        /// Cached once in the constructor and refreshed on each memory log, so the callback does
        /// not fetch a new Process object every time.
        /// </summary>
        private Process _CurrentProcess;
        int runningRequests;
        int runningAttachs;

        private ServiceHost _serverWebService;

        /// <summary>
        /// Is raised when server service raises status messages.
        /// </summary>
        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        public event EventHandler<ShutdownRequestedEventArgs> ShutdownRequested;

        /// <summary>
        /// ServerTokens and and settings for communication with ServerCommandService
        /// </summary>
        public ServerTokenHandler TokenHandler { get; private set; }

        public VideoOS.Utilities.Database.ISqlConnectionManager SqlConnectionManager { get; private set; }

        public IServiceDiscoveryEngine DiscoveryEngine { get; private set; }

        public ISymmetricEncryption CorporateEncryptionSymmetric { get; private set; }

        private IServiceContainer _serviceContainer;
        private static Server _serverInstance;

        private static ILoggerFactory _loggerFactory;
        private static DiagnosticsListener _telemetryDiagnosticsListener;

        internal static ILoggerFactory DebugLoggerFactory
        {
            // Built lazily on first access with no lock, so concurrent first callers could each
            // build a factory. The last one assigned wins.
            get
            {
                if (_loggerFactory == null)
                {
                    // Log folder and telemetry settings file both sit under the common application
                    // data folder, in a company-named subfolder.
                    var fileSystemPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, OemResources.Instance.Server.CommonApplicationDataFolder, "Logs");
                    var telemetrySettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, "TelemetrySettings", "TelemetrySettings.json");
                    _loggerFactory = Telemetry.GetILoggerFactory("ManagementServer", fileSystemPath, NullLogger.Instance, telemetrySettingsPath, "ServerService");
                    // Publishes the factory process-wide and creates the exporter diagnostics
                    // listener from it. The listener is kept in a static field so it is held for
                    // the life of the process.
                    Telemetry.ProcessLoggerFactoryInstance = _loggerFactory;
                    _telemetryDiagnosticsListener = Telemetry.GetOtelExporterDiagnosticsListener(_loggerFactory);
                }
                return _loggerFactory;
            }
        }
        /// <summary>
        /// Get singleton of Server
        /// </summary>
        public static  Server Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both passed the outer check from each
                // constructing a Server.
                if (_serverInstance == null) 
                {
                    lock (_serverLock)
                    {
                        if (_serverInstance == null)
                        {
                            _serverInstance = new Server();
                        }
                    }
                }
                return _serverInstance;
            }
        }

        internal DataComponents.IDataComponentFactory DataComponentFactory { get; private set; }
        internal DataComponents.ISqlLogFactory SqlLogFactory { get; private set; }

        internal Data Data { get; private set; }

        public Guid HomeSiteId { get; private set; }

        internal EventServerCommunicationManager DRARIVELMessageManager { get; private set; }

        /// <summary>
        /// Exposes the same object as DRARIVELMessageManager through the IEventConsumer interface,
        /// so it is null until that property is set.
        /// </summary>
        public IEventConsumer EVSEventConsumer => DRARIVELMessageManager;

        internal EventCollector EventCollector { get; private set; }

        internal MessageManager MessageManager { get; private set; }

        internal RecorderCommunication.IRecorderCommManager RecorderCommManager { get; private set; }

        internal ProxyResponseManager ProxyResponseManager { get; private set; }

        internal NotificationManager NotificationManager { get; private set; }

        internal ILicenseManager LicenseManager { get; private set; }

        /// <summary>
        /// Gets IDP admin client (HTTP). Null until IDP is initialized.
        /// </summary>
        internal IIdpAdminClient IdpAdminClient { get; private set; }

        internal LicenseFeatureChecker LicenseFeatureChecker { get; private set; }

        internal ServiceChannel.ServiceChannelManager ServiceChannelManager { get; private set; }

        internal SnmpManager SNMPManager { get; private set; }

        internal Vms.Utilities.Scheduler.Scheduler Scheduler { get; private set; }

        internal WindowsIdentity ProcessIdentity { get; private set; }

        public bool IsClosing => _closing;

        internal ServerConfigurationLookup ConfigurationLookup { get; private set; }

        internal ITokenCache ServerTokenCache { get; private set; }

        internal ITokenCache ManagementServerTokenCache { get; private set; }

        internal ITokenCache IdpManagementTokenCache { get; private set; }

        internal ITokenCache IdpEventLogTokenCache { get; private set; }

        internal ITokenCache FailoverServerTokenCache { get; private set; }
        internal ITokenCache ServerLogsTokenCache { get; private set; }
        internal IVmoClientFactory VmoClientFactory { get; }

        private CancellationTokenSource _shutdownCts = new CancellationTokenSource();
        /// <summary>
        /// Cancelling _shutdownCts signals every consumer that took this token.
        /// </summary>
        public CancellationToken ShutdownToken => _shutdownCts.Token;
        private VideoOS.Rules.RuleEngine _ruleEngine;
        public IRuleEngine RuleEngine => _ruleEngine;

        public ILogger Logger => logger;

        /// <summary>
        /// Volatile, so IsClosing reads from other threads see the latest write without taking a
        /// lock.
        /// </summary>
        private volatile bool _closing;

        private DeviceDataDistributionManager deviceDataDistributionManager;

        const long MaxTotalMetadataChars = 50000000;

        /// <summary>
        /// File storage interface. Gives production access to file storage operations.
        /// </summary>
        public IServerFileStorage ServerFileStorage { get; private set; }

        /// <summary>
        /// Service for automatic cleanup of expired files - persisted entries.
        /// </summary>
        private IServerFileStorageCleanupService ServerFileStoragePersistedCleanupService { get; set; }

        /// <summary>
        /// Service for automatic cleanup of expired files - temporary entries.
        /// </summary>
        private IServerFileStorageCleanupService ServerFileStorageTemporaryCleanupService { get; set; }

        public bool IsInitialized { get; private set; }

        public IServerStorageManager ServerStorageManager { get; private set; }

        /// <summary>
        /// File retrieval synchronizer. Synchronizes requests for file retrieval while a file is being uploaded.
        /// </summary>
        public IFileUploadSynchronizer FileUploadSynchronizer { get; private set; }

        public ILocalizedLoggerFactory LocalizedLoggerFactory { get; private set; }

        public ILocalizedLogger AuditAndSystemLogger { get; private set; }

        public Version Version { get; private set; }

        public ICallContextInfo CreateServerServiceCallContextUserInfo()
        {
            // The host name is the fallback value. If the DNS lookup throws, or returns an empty
            // address list, ip stays the host name.
            string ip = Dns.GetHostName();
            try
            {
                // Takes only the first resolved address, which may be IPv4 or IPv6 depending on
                // resolver order.
                ip = IPHelper.DnsGetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception) { };
            // Identity comes from the singleton Server.Instance rather than this, and needs
            // ProcessIdentity to have been set by the constructor.
            return new BasicCallContextInfo(Server.Instance.ProcessIdentity.User.ToString(), Server.Instance.ProcessIdentity.Name, ip);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Server()
        {
            // logger is a field of this partial class and must already be usable, because it is
            // read before any other member is set.
            logger.LogInformation("Service starting");
            logger.LogInformation(" Version                     : {DisplayVersion}", AssemblyProductInfo.DisplayVersion);
            logger.LogInformation(" Number of processors        : {ProcessorCount}", Environment.ProcessorCount);
            logger.LogInformation(" Server GC enabled           : {IsServerGC}", System.Runtime.GCSettings.IsServerGC);
            logger.LogInformation(" Platform                    : {Platform}-bit", IntPtr.Size * 8);
            // Version used in e.g. DRARIVEL communication
            var tmpV = VideoOS.Common.Integration.AssemblyProductInfo.Version;
            Version = new Version(tmpV.Major, tmpV.Minor, 0, tmpV.Revision);
            if (CheckDevelopmentRegistry.FakeHigherServerVersion)
            {
                Version = new Version(tmpV.Major + 1, tmpV.Minor, 0, tmpV.Revision);
                logger.LogInformation("Faking server version: {Version}", Version.ToString());
            }


            // Later read by CreateServerServiceCallContextUserInfo for the user SID and account
            // name.
            ProcessIdentity = WindowsIdentity.GetCurrent();

            _evidenceLockUpdateScheduler = new EvidenceLockUpdateScheduler(ServerEnvironment);

            _GCTimer = new Timer(GCCollectTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _licensecheckTimer = new Timer(LicenseCheckTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _MemoryLoggerTimer = new Timer(MemoryLoggerTimerCallback, null, Timeout.Infinite, Timeout.Infinite);

            deviceDataDistributionManager = new DeviceDataDistributionManager(ServerEnvironment);
            Data = new Data();

            ConfigurationLookup = new ServerConfigurationLookup(this);

            DataComponentFactory = new DataComponents.DataComponentFactory();
            SqlLogFactory = new DataComponents.SqlLogFactory();

            string tcpServicePath = string.Format(CultureInfo.InvariantCulture, "http://localhost:{0}/ServerWebService", ServerConfig.Instance.ServerPort);
            _serverWebService = new ServiceHost(typeof(ServerWebService), new Uri(tcpServicePath));

            // The first argument is true only when the OS does not support IPv4.
            SNMPManager = new SnmpManager(!Socket.OSSupportsIPv4, ServerConfig.Instance.Snmp, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(logger));

            VmoClientFactory = new VmoClientsPool(ServerConfig.Instance.VmoCommunicationConfiguration.ServerName,
                ServerConfig.Instance.VmoCommunicationConfiguration.Port, ServerConfig.Instance.VmoClientPoolKeepAlive, logger);
            //Note: Recorder manager is starting to connect to recorders TIFS and registers for events
            RecorderCommManager = new RecorderCommunication.RecorderCommManager(this);
            // Subscribed right after construction, so the handler can receive state changes that
            // occur once the manager begins connecting to recorders.
            RecorderCommManager.CommunicationStateChanged += recorderCommManager_CommunicationStateChanged;
            // Start up Message Manager
            MessageManager = new MessageManager(RecorderCommManager);
            ProxyResponseManager = new ProxyResponseManager();

            NotificationManager = new NotificationManager(this);

            // ConfigureServices assigns LicenseManager as a side effect. The two event
            // subscriptions and LicenseFeatureChecker below would dereference null if this call
            // were moved after them.
            _serviceContainer = ConfigureServices();

            LicenseManager.AutomaticActivationFailed += LicenseManager_AutomaticActivationFailedEventHandler;
            LicenseManager.RecordersNeedLicenseUpdate += LicenseManager_RecordersNeedLicenseUpdate;

            LicenseFeatureChecker = new LicenseFeatureChecker(LicenseManager);

            ServiceChannelManager = new ServiceChannel.ServiceChannelManager(logger, ServerConfig.Instance.VmoCommunicationConfiguration.Port);

            Scheduler = new Vms.Utilities.Scheduler.Scheduler();

            _ruleEngine = new VideoOS.Rules.RuleEngine();
            // The event queue is started before the action and trigger handlers are attached.
            _ruleEngine.StartEventQueue();

            _ruleEngine.RuleActionProcessing += ruleEngine_RuleActionProcessing;
            _ruleEngine.TriggerEventProcessing += ruleEngine_TriggerEventProcessing;

            // Discovery uses the configured check interval and the recorder manager created
            // earlier.
            DiscoveryEngine = new ServiceDiscoveryEngine(ServerConfig.Instance.WebApiConfig.ServiceDiscoveryCheckInterval, RecorderCommManager);

            _CurrentProcess = Process.GetCurrentProcess();

            // Server file storage       :
            ServerFileStoragePersistedCleanupService = new ServerFileStorageCleanupService(TimeSpan.FromSeconds(10), new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));
            ServerFileStorageTemporaryCleanupService = new ServerFileStorageCleanupService(TimeSpan.FromSeconds(10), new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));
            ServerFileStorage = new VideoOS.Common.Integration.ServerFileStorage(new ServerFileAccess(),
                new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger),
                ServerConfig.FileStorageFolderPath,
                new ServerFileStorageQuota((ulong)(ServerConfig.Instance.FileStorageQuotaMBLimit * 1024 * 1024)),
                ServerFileStoragePersistedCleanupService,
                ServerFileStorageTemporaryCleanupService,
                ServerConfig.Instance.FileStoragePersistedEntryDuration,
                ServerConfig.Instance.FileStorageTemporaryEntryDuration);

            ServerStorageManager = new ServerStorageManager();

            // Coordinates reads of a file that is still being uploaded. The one-minute span is
            // passed in as its time limit.
            FileUploadSynchronizer = new FileUploadSynchronizer(new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger), TimeSpan.FromMinutes(1));
        }

        private IServiceContainer ConfigureServices()
        {
            // Besides building the container, this method sets the LicenseManager property, which
            // the constructor relies on right after it returns.
            var services = new ServiceCollection();

            // file path for fallback secret provider
            // the two different files are used for idp, up until 2026.1 idp was constructed and threw exceptions without using secrethandler
            // so that guid is stored in the legacy file.
            const string fileName = "idp.tmp";
            const string legacyFileName = "idp.sec";
            // The secret provider is given a current file name and a legacy file name. Per the
            // comment above, the legacy file holds the value stored by earlier identity-provider
            // setups.
            services.AddSingleton<ISecretProvider>(new FileSecretProvider(OemResources.Instance.Server.CommonApplicationDataFolder, fileName, legacyFileName));
            services.AddSingleton<ISecretHandler, SecretHandler>();

            // One cache instance is registered under both ICachedLicenseInfo and
            // ILicenseManagerCache and passed twice to LicenseManager, so every consumer shares
            // the same cached license state. The constructor receives this in both of its first
            // two parameters.
            var licenseManagerCache = new LicenseManagerCache(this, this);
            services.AddSingleton<ICachedLicenseInfo>(licenseManagerCache);
            services.AddSingleton<ILicenseManagerCache>(licenseManagerCache);
            LicenseManager = new Licensing.LicenseManager(Data, new LicenseManagerComponentsProvider(), ServerEnvironment, licenseManagerCache, licenseManagerCache);
            services.AddSingleton(LicenseManager);
            // Registered by type, so the container builds its own factory on first resolve. That
            // instance is separate from the DataComponentFactory property created with new in the
            // constructor.
            services.AddSingleton<DataComponents.IDataComponentFactory, DataComponents.DataComponentFactory>();
            services.AddSingleton<ILogReceiver>(new ServerLogReceiver(ServerConfig.Instance.LogConfiguration.Logs, ServerConfig.Instance.LogDataQueueManagerConfig.NumberOfLogsToRead));
            return ServiceContainer.CreateInstance(services);
        }

        private void LicenseManager_RecordersNeedLicenseUpdate(object sender, EventArgs e)
        {
            // Each call creates a logger under the "Licensing" category from the process-wide
            // debug factory.
            var debugLogger = Server.DebugLoggerFactory.CreateLogger("Licensing");
            debugLogger?.LogInformation("LicenseManagerOnRecordersNeedLicenseUpdateEventHandler");
            // Each entry pairs a key with license bytes, and the key is used both to look up the
            // license item and as the target of SendCommand. A new ConfigurationManager is loaded
            // from Data for every pair.
            foreach (var pair in (sender as ILicenseManager).RecordersRequiringUpdate)
            {
                using (var cfgMgr = new ConfigurationManager(new ConfigurationDataSetLoader(Server.Instance.Data)))
                {
                    License licenseItem = null;
                    try
                    {
                        // A missing key throws ConfigurationItemNotFoundException, which is caught
                        // so licenseItem stays null and the add branch runs.
                        licenseItem = cfgMgr.Licenses[pair.Key];
                    }
                    catch (ConfigurationItemNotFoundException) { }
                    // Adds a new license entry or overwrites the bytes of the existing one, which
                    // turns the dataset change into either an insert or an update.
                    if (licenseItem == null)
                        cfgMgr.Licenses.Add(pair.Key, pair.Value);
                    else
                        licenseItem.DataAsBytes = pair.Value;
                    // GetChanges returns null when nothing differs, in which case no command is
                    // sent for that pair.
                    VideoOS.Common.Integration.Configuration.ConfigurationDataSet changes = cfgMgr.Dataset.GetChanges();

                    if (changes != null)
                    {
                        ICallContextInfo CallContextInfo = CreateServerServiceCallContextUserInfo();
                        SystemConfigurationDto systemConfigurationDto = new SystemConfigurationDto(changes);
                        UpdateSystemConfigurationCommand command = new UpdateSystemConfigurationCommand(systemConfigurationDto);
                        IMessageManagerResponseCollector collector = null;
                        try
                        {
                            // The collector is disposed immediately in finally, so the command is
                            // sent without waiting on or reading any response. If SendCommand
                            // throws, the exception leaves the loop and the remaining pairs are
                            // not processed.
                            collector = Server.Instance.MessageManager.SendCommand(pair.Key, command, CallContextInfo);
                        }
                        finally
                        {
                            if (collector != null)
                                collector.Dispose();
                        }
                        debugLogger?.LogInformation("LicenseManagerOnRecordersNeedLicenseUpdateEventHandler - Update command sent to {LicenseKey}", pair.Key);
                    }
                }
            }
        }

        public string GetServerVersion()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The version string is derived from the executing assembly, which can differ from the
            // Version property that the constructor builds with Build forced to 0.
            return VideoOS.Common.Integration.ServerAPI.ServerVersion.GetServerVersion(assembly);
        }

        /// <summary>
        /// Timer callback use to garbage collect
        /// </summary>
        /// <param name="state"></param>
        /// <remarks>Garbage Collection done here to provide cleaner memory settings for logging</remarks>
        private void GCCollectTimerCallback(object state)
        {
            // Runs a full blocking collection before memory is logged. Any failure other than
            // OutOfMemoryException is ignored so the timer thread never faults.
            try
            {
                GC.Collect();
            }
            catch (OutOfMemoryException) { throw; }
            catch { }
        }

        /// <summary>
        /// timer callback use to log memory usage
        /// </summary>
        /// <param name="state"></param>
        private void MemoryLoggerTimerCallback(object state)
        {
            try
            {
                // Refresh discards the cached counter values. Without it, every log line would
                // repeat the figures from the first read.
                _CurrentProcess.Refresh();
                // Update peak private memory size
                if (_CurrentProcess.PrivateMemorySize64 > _PeakPrivateMemorySize)
                    _PeakPrivateMemorySize = _CurrentProcess.PrivateMemorySize64;
                // The format indices are not in argument order. Private memory uses arguments 2
                // and 3, virtual uses 4 and 5, working set uses 0 and 1, and paged uses 6 and 7.
                const string logFormat = "Private memory: {2,7:N0} MB;  Peak: {3,7:N0} MB  - Virtual memory: {4,7:N0} MB;  Peak: {5,7:N0} MB   -   Working set: {0,7:N0} MB;  Peak: {1,7:N0} MB  - Paged memory: {6,7:N0} MB;  Peak: {7,7:N0} MB";
                perfLogger.LogInformation(logFormat,
                    _CurrentProcess.WorkingSet64 / 1024.0 / 1024,
                    _CurrentProcess.PeakWorkingSet64 / 1024.0 / 1024,
                    _CurrentProcess.PrivateMemorySize64 / 1024.0 / 1024,
                    _PeakPrivateMemorySize / 1024.0 / 1024,
                    _CurrentProcess.VirtualMemorySize64 / 1024.0 / 1024,
                    _CurrentProcess.PeakVirtualMemorySize64 / 1024.0 / 1024,
                    _CurrentProcess.PagedMemorySize64 / 1024.0 / 1024,
                    _CurrentProcess.PeakPagedMemorySize64 / 1024.0 / 1024);
            }
            catch (OutOfMemoryException) { throw; }
            catch { }
        }

        void recorderCommManager_CommunicationStateChanged(object sender, RecorderCommunication.RecorderCommunicationStateEventArgs e)
        {
            LogEntryId? logEntryId = null;
            // Only a change into Connected from another state, or out of Connected into another
            // state, picks an entry. Connected to Connected, or any change between two
            // non-connected states, leaves logEntryId null and logs nothing.
            if (e.RecorderConnectionStatus == RecorderConnectionStatus.Connected &&
                                (e.PreviousRecorderConnectionStatus != RecorderConnectionStatus.Connected))
            {
                // Recorder Comm Connected        : "Recorder {0} connected".
                logEntryId = LogEntryId.RecorderConnected;
            }
            else if (e.RecorderConnectionStatus != RecorderConnectionStatus.Connected &&
                  (e.PreviousRecorderConnectionStatus == RecorderConnectionStatus.Connected))
            {
                // Recorder Comm Disconnected     : "Recorder {0} disconnected".
                logEntryId = LogEntryId.RecorderDisconnected;
            }
            // The filter is checked before the recorder name is looked up, so a suppressed entry
            // never costs a configuration query.
            if (logEntryId != null && ServerLogManager.ShouldEntryBeLogged(LogManagerBase.GetLogEntry((LogEntryId)logEntryId, "")))
            {
                string recorderName = string.Empty;
                try
                {
                    //When the hardware is initially added, recorderName is empty so we need to get the recorderName from ConfigurationDataManager using recorderId.
                    recorderName = DataComponents.ConfigurationDataManager.FindRecorderNameByRecorderId(e.RecorderId);
                }
                catch (OutOfMemoryException) { throw; }
                catch { }
                // If the lookup failed or found no name, the entry is dropped completely and
                // neither log receives it.
                if (!string.IsNullOrEmpty(recorderName))
                {
                    ServerLogManager.Instance.AddLogEntry((LogEntryId)logEntryId, recorderName);
                    // The message definition is picked inside a lambda from the same entry id, so
                    // a connect event gets RecorderConnected text and a disconnect event gets
                    // RecorderDisconnected text. The machine name is recorded as the source.
                    AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Information, (LogEntryId)logEntryId, Guid.Empty, System.Environment.MachineName, SourceType.Hardware, () => {return (int)logEntryId == (int)LogEntryId.RecorderConnected ? LogDefinitions.RecorderConnected : LogDefinitions.RecorderDisconnected;}, new[] { recorderName });
                }
            }
        }
    }
}
