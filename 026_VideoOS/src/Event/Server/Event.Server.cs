/*
 * Runs the event server as a Windows service. Main settles a root folder from the command line,
 * the registry or fallbacks, creates the config, Logs and temp folders under it, and then either
 * hands the service to ServiceBase.Run or, with -window or -x, shows a test form. OnStart starts a
 * background thread that retries every five seconds until the SQL database, the management server,
 * the encryption key and the API gateway all answer, registers the server, and calls
 * StartManagersAndFeatures to build the object graph, start components in a fixed order and open
 * the REST and WebSocket APIs. The SOAP web services for alarms, maps, access control, transact
 * and rules open later, in the map plug-in manager's started handler. ShutDown sets _shuttingDown
 * to end the retry loops, then under _shutDownLock stops the APIs, saves configuration when asked
 * and closes every component.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using VideoOS.Platform.Data;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using Integration::VideoOS.Common.ServerLog;
using Integration::VideoOS.Common.ServerLog.Config;
using VideoOS.Common.Crypto;
using VideoOS.Common.Telemetry;
using VideoOS.Central.Util;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.AccessControl.Domain.Security;
using VideoOS.EventServer.AccessControl.Infrastructure.Repository;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.AccessControl.Plugin.RestService;
using VideoOS.EventServer.AccessControl.Plugin.SoapService;
using VideoOS.EventServer.AccessControl.Plugin.SoapService.Configuration;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;
using VideoOS.EventServer.Alarms.Infrastructure.PropertyUpdate;
using VideoOS.EventServer.Alarms.Infrastructure.Repository;
using VideoOS.EventServer.Alarms.Launcher;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Corporate;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.LocalizationResources;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.Infrastructure.UserValidation;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Common.SoapApi.Configuration;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.RestApi;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.FetchSession;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Events.Infrastructure.Cache;
using VideoOS.EventServer.Events.Infrastructure.Repository;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Services.Logger;
using VideoOS.EventServer.Maps.Domain.Authorization;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication;
using VideoOS.EventServer.Maps.Infrastructure.Repository;
using VideoOS.EventServer.Maps.RestApi;
using VideoOS.EventServer.Maps.Status.SoapApi;
using VideoOS.EventServer.Maps.SoapApi;
using VideoOS.EventServer.MessagesV2.WsApi;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.Messages.Domain.AuthorizationFilters;
using VideoOS.EventServer.Reporting;
using VideoOS.EventServer.Reporting.InterCommunication;
using VideoOS.EventServer.Security;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Security.AuthorizationFetcher;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Util.Resources;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Utils.AuditLog;
using VideoOS.EventServer.WebService;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Messaging;
using VideoOS.Log;
using VideoOS.Platform.Transact.Connector;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using VideoOS.Transact.Server;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.SecurityService;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Clients;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Communication.Corporate;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.DB;
using VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers;
using VideoOS.Event.Server.Event;
using VideoOS.Event.Server.Event.EventDataProviders;
using VideoOS.Event.Server.Event.EventTypeProviders;
using VideoOS.Event.Server.EventHandlers;
using VideoOS.Event.Server.DRARIVEL.Configuration;
using VideoOS.Event.Server.DRARIVEL.Environment;
using VideoOS.Event.Server.DRARIVEL.Plugins;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.Resources.Strings;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.Security.Fips;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using LogWrapper = VideoOS.EventServer.Common.Infrastructure.Logging.LogWrapper;
using WebServiceSettings = VideoOS.ServiceHost.EventServer.WebServiceSettings;
using HttpClient = System.Net.Http.HttpClient;
using DBConnectionManager = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;
using EventServerCommunicationServiceHostLog = VideoOS.EventServer.Common.Infrastructure.Logging.EventServerCommunicationServiceHostLog;
using EncryptionService = VideoOS.EventServer.Common.Infrastructure.Security.EncryptionService;
using AccessControlWebService = VideoOS.EventServer.AccessControl.Plugin.SoapService.AccessControlWebService;
using VideoOS.Event.Server.Utils.VmsTokenProvider;
using TokenCacheDelegatingHandler = VideoOS.Common.Telemetry.TokenCacheDelegatingHandler;
using VideoOS.Event.Server.WebService;
using VideoOS.Event.Server.WebService.InterCommunication.Client;
using ItemType = VideoOS.EventServer.Common.Domain.Items.ItemType;
using VideoOS.Event.Server.Transact;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.Utilities.Telemetry;
using Debouncer = VideoOS.Central.Util.Debouncer<VideoOS.Platform.Messaging.Message>;
using EventCache = VideoOS.EventServer.Events.Infrastructure.Cache.EventCache;
using EventLineFetchUpdateController = VideoOS.EventServer.Events.Domain.FetchSession.EventLineFetchUpdateController;
using EventRetentionManager = VideoOS.EventServer.Events.Domain.Retention.EventRetentionManager;
using IPropertyCollector = VideoOS.EventServer.Alarms.Domain.PropertyUpdate.IPropertyCollector;
using AlarmRepository = VideoOS.EventServer.AccessControl.Infrastructure.Repository.AlarmRepository;
using HttpClientFactory = VideoOS.Common.EnvironmentServices.Web.HttpClientFactory;
using IConfigurable = VideoOS.EventServer.Common.Domain.Config.IConfigurable;
using EventMessageCollector = VideoOS.EventServer.Alarms.Infrastructure.PropertyUpdate.EventMessageCollector;
using ServiceTypes = VideoOS.EventServer.Shared.ServiceTypes;
using HttpResponseMessage = System.Net.Http.HttpResponseMessage;

namespace VideoOS.Event.Server
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    using VideoOS.EventServer.DRARIVEL.Plugins;

    /// <summary>
    /// Initializing the server required by Microsoft, this is the top level process controlling all sub processes
    /// </summary>
    [DesignerCategory("Code")]
    public class Server : ServiceBase
    {
        #region Private fields

        /// <summary>
        /// Filled by ResetAndInit with the list from LoadFeatures; its Is...FeatureEnabled flags
        /// decide which web services, stubs and plug-in features start.
        /// </summary>
        private readonly FeatureFlags _featureFlags = new FeatureFlags();
        /// <summary>
        /// Taken by StartManagersAndFeatures, ShutDown and the plug-in started handler, so building
        /// the component graph, tearing it down and opening the feature web services never overlap.
        /// </summary>
        private readonly object _shutDownLock = new object();
        /// <summary>
        /// In this class the lock is only taken around setting _startUpComplete at the end of
        /// startup.
        /// </summary>
        private readonly object _changedHostLock = new object();
        /// <summary>
        /// Created in the constructor for local telemetry; replaced with NullLoggerFactory.Instance
        /// during startup if it is null, so CreateLogger can be called on it.
        /// </summary>
        private Microsoft.Extensions.Logging.ILoggerFactory _loggerFactory;
        /// <summary>
        /// One host log instance shared by every SOAP hosting service and by the web service
        /// settings reader.
        /// </summary>
        private readonly ICommunicationServiceHostLog _eventServerCommunicationServiceHostLog =
            new EventServerCommunicationServiceHostLog();

        // Server components
        private Container _components;
        private HostResolver _hostResolver;
        private FipsMigrationProcess _fipsMigrationProcess;
        private VideoOS.EventServer.Common.Infrastructure.Configuration.ConfigurationSettingsService _config;
        private StatusAPIHandler _statusApiHandler;
        private EmptyPacketHandler _emptyPacketHandler;
        private ServerController _serverController;
        private ItemRepository _itemRepository;
        private SQLManager _sqlManager;
        private VideoOS.EventServer.Alarms.Domain.Repository.IStatusRepository _statusRepository;
        /// <summary>
        /// Static because Main fills it before the Server is constructed; after Main it always ends
        /// with a backslash and the constructor builds the log folder from it.
        /// </summary>
        private static string _rootPath;
        private VideoOS.ServiceHost.Common.HostingService _alarmWebService;
        /// <summary>
        /// Each hosting service below has a started flag; the Start... methods create and open a
        /// service only while its flag is false, and PreSaveCloseAll closes it only while the flag
        /// is true, then clears both.
        /// </summary>
        private bool _alarmWebServiceStarted;
        private VideoOS.ServiceHost.Common.HostingService _actionWebService;
        private bool _actionWebServiceStarted;
        private VideoOS.ServiceHost.Common.HostingService _eventNotificationWebService;
        private bool _eventNotificationWebServiceStarted;
        private VideoOS.ServiceHost.Common.HostingService _mapWebService;
        private bool _mapWebServiceStarted;
        private VideoOS.ServiceHost.Common.HostingService _interCommunicationWebService;
        private bool _interCommunicationWebServiceStarted;
        private VideoOS.ServiceHost.Common.HostingService _configurationWebService;
        private bool _configurationWebServiceStarted;
        private VideoOS.ServiceHost.Common.HostingService _accessControlWebService;
        /// <summary>
        /// Created in StartManagersAndFeatures but only started by StartAccessControlFeature, so it
        /// can exist without listening.
        /// </summary>
        private AccessControlRestWebService _accessControlRestWebService;
        private bool _accessControlWebServiceStarted;
        /// <summary>
        /// Tracks whether _accessControlRestWebService.Start has run; PreSaveCloseAll stops and
        /// disposes the REST service only when it is set.
        /// </summary>
        private bool _accessControRestWebServiceStarted;
        private TransactEnvironment _transactEnvironment;
        private bool _transactEnvironmentStarted;
        private PermissionManager _permissionManager;
        private PermissionFetcher _permissionFetcher;
        private VisualElementStorageDatabase _visualElementStorageDatabase;
        private VisualElementManager _visualElementManager;
        private VisualElementStatusCalculator _visualElementStatusCalculator;
        private VisualElementAccessManager _visualElementAccessManager;
        private VisualElementStatusCacheManager _visualElementStatusCacheManager;
        private MapPlugInManager _mapPlugInManager;
        private EventCache _eventCache;
        private EventLineFetchUpdateController _eventUpdateController;
        private EventLineFetchManager _eventLineFetchManager;
        private VmoCredentialValidation _vmoCredentialValidation;
        private VmoAdminUserValidation _vmoAdminUserValidation;
        private VmoTokenValidation _vmoTokenValidation;
        private NoValidation _noValidation;
        private AccessControlCredentialValidation _accessControlCredentialValidation;
        private IntercommunicationCommandClientFactory _intercommunicationCommandClientFactory;
        private IntercommunicationCommandTokenClientFactory _intercommunicationCommandTokenClientFactory;
        private ServerRegisteredServices _serverRegisteredServices;
        private ServerChildSites _serverChildSites;
        private AuditLogger _auditLogger;
        private ILocalizedLoggerFactory _auditAndSystemLoggerFactory;
        private ILocalizedLogger _auditAndSystemLogger;
        /// <summary>
        /// Built at construction and shared by AccessControlServiceImplementation,
        /// AccessControlEventRepository and AccessControlWebService, so all of them see the same
        /// downtime data.
        /// </summary>
        private readonly IDowntimesRepository _accessControlDowntimesRepository =
            new AccessControlDowntimesRepository(new LogWrapper(nameof(AccessControlDowntimesRepository)));
        private DiagnosticsListener _telemetryDiagnosticsListener;
        private EventProcessor _eventProcessor;
        private ReportRetriever _reportRetriever;
        private ReportDBManager _reportDBManager;
        private AccessControlManager _accessControlManager;
        private AccessControlServiceImplementation _accessControlServiceImplementation;
        private SessionCache _sessionCache;
        private SessionCacheManager _sessionCacheManager;
        private DbMigrationExecuter _dbMigrationExecuter;
        private RuleSystemCommandPipe _ruleSystemCommandPipe;
        private XPCORuleSystemManager _ruleSystemManager;

        // Drarivel Plugin securities
        private ActionAuthorizationCache _drarivelPluginActionAuthorizationCache;
        /// <summary>
        /// Authorization cache scoped to the access control units security namespace; shared by the
        /// access control security handler and AccessControlManager.
        /// </summary>
        private BulkUpdateAuthorizationTimeoutCache _accessControlItemAuthorizationCache;
        private GisMapEnvironment _gisMapEnvironment;

        /// <summary>
        /// Both names are fixed in the constructor; the domain name is the host name the local DNS
        /// entry resolves to, or the machine name if that lookup throws.
        /// </summary>
        private readonly string _machineName;
        private readonly string _domainName;


        // Flags
        private volatile bool _running;
        /// <summary>
        /// Set only after every component and API has started; blocks a second run of
        /// StartManagersAndFeatures and gates the configuration save in ShutDown.
        /// </summary>
        private volatile bool _startUpComplete;
        /// <summary>
        /// This class only ever sets it to true, in ShutDown; the start thread's retry loops test
        /// it on every pass, so a stop request ends them.
        /// </summary>
        private volatile bool _shuttingDown;
        /// <summary>
        /// Makes Dispose run its cleanup once; later calls only forward to the base class.
        /// </summary>
        private bool _disposed;

        private EventIdList _eventIdList;

        /// <summary>
        /// The single service instance created by Main and passed to ServiceBase.Run or to the test
        /// window.
        /// </summary>
        private static Server _server;
        private static MainForm _main;
        private VmoClientWrapper _vmoClientWrapper;
        private EventRetentionConfig _eventRetentionConfig;
        private EventRetentionManager _eventRetentionManager;
        /// <summary>
        /// Counts user logons that arrive before _alarmFeatureLauncher exists; startup moves this
        /// count into DeviceAlarmStateManager.UserInc once the launcher is running.
        /// </summary>
        private int _temporaryUsersLoggedInCounter;

        /// <summary>
        /// Path the event and status WebSocket server listens on, combined with the scheme, the "+"
        /// host and the events port in StartEssWsApi.
        /// </summary>
        internal const string WebSocketEventPath = "/ws/events/v1/";

        #endregion

        #region APIs
        /// <summary>
        /// Taken from the FeatureEventArgs at startup; its scheme, address and port form the
        /// service registration URI, and it is passed to the alarm feature launcher.
        /// </summary>
        private VideoOS.EventServer.Common.Domain.ConfigHost _configHost;
        private VideoOS.EventServer.Events.RestApi.EventsRestApiService _eventsRestApiService;
        private VideoOS.EventServer.MessagesV2.WsApi.MessagesV2ApiService _messagesV2ApiService;
        private AlarmFeatureLauncher _alarmFeatureLauncher;
        private IFullyQualifiedIdentifierProvider _fqidProvider;
        private VideoOS.EventServer.Common.RestApi.Services.IRestApiService _mapsRestApiService;
        private VideoOS.EventServer.Common.RestApi.Services.IRestApiService _mapsSoapApiService;
        private VideoOS.EventServer.Common.RestApi.Services.IRestApiService _mapsStatusSoapApiService;
        private EventPusher _eventPusher;
        private SystemMonitorStatePusher _systemMonitorStatePusher;
        private InitialItemStatusPusher _initialItemStatusStatePusher;
        private VmsAddressResolver _vmsAddressResolver;
        private EventAndStatusSubscriptionServer _eventAndStatusSubscriptionServer;
        private VmsTokenProvider _vmsTokenProvider;
        private EventRepository _eventRepository;
        private IAlarmAuthorization _alarmAuthorization;
        private IModuleAuthorization _moduleAuthorization;
        private EventsTypeCache _eventsTypeCache;
        private DrarivelMessageSubscriber _drarivelMessageConfChangedSubscr;
        private DrarivelMessageSubscriber _drarivelMessageSysConfChangedSubscr;
        /// <summary>
        /// Collects configuration-changed indications so bursts of them lead to a single event type
        /// cache update; built with a 30 second span and a zero span.
        /// </summary>
        private Debouncer _confChangedMessageDebouncer;
        private AccessControlSecurityHandler _accessControlSecurityHandler;
        private EventTypeProviderFactory _eventTypeProviderFactory;
        private SourceProviderFactory _sourceProviderFactory;
        private IConfigurationChangedHandler _esConfigurationChangedHandler;
        private VideoOS.Event.Server.DRARIVEL.Plugins.PluginHandler _pluginHandler;
        private VideoOS.Event.Server.Alarm.ConfigFilterManager _configFilterManager;
        private SecurityPermissionsManager _securityPermissionsManager;
        private AccessControlRepository _accessControlRepository;
        #endregion
        #region Constructors

        /// <summary>
        /// Hardcoded Microsoft constructor
        /// </summary>
        public Server()
        {
            // Sets ServiceName first so the service is identified correctly before anything else
            // runs.
            InitializeComponent();
            _machineName = Environment.MachineName;
            try
            {
                // Resolves the fully qualified host name through DNS; both catch blocks fall back
                // to the plain machine name, so the constructor never fails on name resolution.
                _domainName = Dns.GetHostEntry("LocalHost").HostName;
            }
            catch (SocketException)
            {
                _domainName = _machineName;
            }
            catch (Exception)
            {
                _domainName = _machineName;
            }

            // _rootPath is already final because Main sets it before constructing the server; for
            // example "C:\Data\" gives "C:\Data\Logs", while an empty root gives the relative
            // "Logs".
            string serverLogDirectory = string.IsNullOrWhiteSpace(_rootPath) ? "Logs" : Path.Combine(_rootPath, "Logs");

            // Telemetry settings live under the common application data folder, in a subfolder
            // named by OemResources.CompanyNameShort, in TelemetrySettings\TelemetrySettings.json.
            string telemetryConfigPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                OemResources.CompanyNameShort,
                "TelemetrySettings",
                "TelemetrySettings.json");

            // This factory writes to the server log folder with a NullLogger as its own fallback
            // logger; it is also published as the process-wide factory so other code shares it.
            _loggerFactory = VideoOS.Common.Telemetry.Telemetry.GetILoggerFactory("EventServer", serverLogDirectory, NullLogger.Instance, telemetryConfigPath, "EventServerService");
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance = _loggerFactory;
            // The listener is built from the same factory and is disposed near the end of Dispose,
            // after the components that were built from it.
            _telemetryDiagnosticsListener = VideoOS.Common.Telemetry.Telemetry.GetOtelExporterDiagnosticsListener(_loggerFactory);
            // Runs in the constructor so the preshutdown flag is already in the accepted commands
            // before the instance is handed to ServiceBase.Run.
            SubscribeForPreShutdownMessages();
        }

        /// <summary>
        /// Only logs the exception text; it does not keep the process alive after an unhandled
        /// exception.
        /// </summary>
        private static void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs events)
        {
            Log.Error("Unhandled", string.Format(CultureInfo.InvariantCulture, "Unhandled exception: {0}", events.ExceptionObject.ToString()));
        }

        /// <summary>
        /// Logs the exception and marks it observed so the runtime does not escalate it further.
        /// </summary>
        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Log.Error("Unobserved task exception", string.Format(CultureInfo.InvariantCulture, "Unobserved task exception: {0}", e.Exception));
            e.SetObserved();
        }

        #endregion

        #region Main/Service routines
        /// <summary>
        /// Main method for the Service
        /// </summary>
        /// <param name="args">arguments passed by services</param>
        public static void Main(string[] args)
        {
            // Becomes true when any argument equals -window or -x, compared case-insensitively.
            bool startAsWindow = false;
            // Both global handlers are removed again in the finally block, including when the
            // window mode returns early.
            AppDomain.CurrentDomain.UnhandledException += AppDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // Used both to store a /ROOTPATH argument and to read the stored root path back.
            RegistryTools registryTools = new RegistryTools();

            // Load & Validate OEM brand resources at application startup
            OemResources.LoadAndValidate();

            try
            {
                // Arguments are checked one by one; a later /ROOTPATH argument overwrites the
                // registry value written by an earlier one.
                if (args.Length > 0)
                {
                    // Check arguments
                    for (int i = 0; i < args.Length; i++)
                    {
                        if (string.Equals(args[i], "-window", StringComparison.OrdinalIgnoreCase) || string.Equals(args[i], "-x", StringComparison.OrdinalIgnoreCase))
                        {
                            // Started in GUI mode
                            // Start as a user application instead
                            startAsWindow = true;
                        }

                        // The test upper-cases only for the comparison; the substring is taken
                        // from the original argument, so "/rootpath=D:\ES" yields "D:\ES" with its
                        // case kept.
                        if (args[i].ToUpper(CultureInfo.InvariantCulture).StartsWith("/ROOTPATH=", StringComparison.OrdinalIgnoreCase))
                        {
                            _rootPath = args[i].Substring("/ROOTPATH=".Length);
                            // A folder that does not exist is stored as an empty string, which
                            // makes the registry read below fall through to the default paths.
                            if (!Directory.Exists(_rootPath))
                            {
                                _rootPath = "";
                            }
                            registryTools.WriteRegistryValue("rootpath", _rootPath);
                        }

                    }
                }

                // The registry is always read, with or without arguments, so a root path stored on
                // an earlier run stays in effect.
                _rootPath = registryTools.ReadRegistryValue("rootpath", null);
                if (string.IsNullOrEmpty(_rootPath))
                {
                    // Fallback order: stored registry value, then OemResources.DataDirectory, then
                    // the folder that holds the running assembly.
                    _rootPath = OemResources.DataDirectory;
                }

                if (string.IsNullOrEmpty(_rootPath))
                {
                    _rootPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                }

                // Normalizes to a trailing backslash, for example "C:\ES" becomes "C:\ES\", so
                // every later use of _rootPath sees the same form.
                if (!_rootPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
                {
                    _rootPath = _rootPath + "\\";
                }

                // The config, Logs and temp folders are created before the server object exists,
                // so logging and configuration can rely on them.
                if (!Directory.Exists(Path.Combine(_rootPath, "config")))
                {
                    Directory.CreateDirectory(Path.Combine(_rootPath, "config"));
                }
                if (!Directory.Exists(Path.Combine(_rootPath, "Logs")))
                {
                    Directory.CreateDirectory(Path.Combine(_rootPath, "Logs"));
                }
                if (!Directory.Exists(Path.Combine(_rootPath, "temp")))
                {
                    Directory.CreateDirectory(Path.Combine(_rootPath, "temp"));
                }

                // Constructed only after _rootPath is final, because the constructor reads it.
                _server = new Server();

                ServiceBase[] servicesToRun = new ServiceBase[] { _server };

                // Window mode blocks on ShowDialog and returns without ServiceBase.Run; the
                // finally block still unhooks the handlers.
                if (startAsWindow)
                {
                    // Just for test
                    _main = new MainForm(_server);
                    _main.ShowDialog();
                    return;
                }

                // Blocks until the service control manager stops the service.
                ServiceBase.Run(servicesToRun);
            }
            finally
            {
                TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
                AppDomain.CurrentDomain.UnhandledException -= AppDomain_UnhandledException;
            }

        }

        /// <summary>
        /// Creates the component container that Dispose releases and sets the service name from
        /// OemResources.
        /// </summary>
        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();
            ServiceName = OemResources.EventServerServiceName;
        }

        /// <summary>
        /// Service dispose method, this have to stop all running process
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Cleanup runs once; null-conditional calls skip any component that never started or
            // that CloseAll already cleared during shutdown.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Subscription servers, plug-in message subscribers and the debouncer are
                    // disposed before the managers and repositories they draw on.
                    _components?.Dispose();
                    _eventAndStatusSubscriptionServer?.Dispose();

                    _drarivelMessageConfChangedSubscr?.Dispose();
                    _drarivelMessageSysConfChangedSubscr?.Dispose();
                    _confChangedMessageDebouncer?.Dispose();
                    _gisMapEnvironment?.Dispose();


                    _dbMigrationExecuter?.Dispose();
                    _configFilterManager?.Dispose();

                    _vmoCredentialValidation?.Dispose();
                    _vmoAdminUserValidation?.Dispose();
                    _vmoTokenValidation?.Dispose();
                    _accessControlCredentialValidation?.Dispose();

                    _accessControlRestWebService?.Dispose();
                    _accessControlWebService?.Dispose();
                    _transactEnvironment?.Dispose();
                    _accessControlManager?.Dispose();

                    _auditLogger?.Dispose();
                    _ruleSystemCommandPipe?.Dispose();
                    _ruleSystemManager?.Dispose();
                    _sessionCache?.Dispose();

                    _drarivelPluginActionAuthorizationCache?.Dispose();

                    _permissionManager?.Dispose();
                    _eventRetentionManager?.Dispose();
                    _itemRepository?.Dispose();
                    _serverController?.Dispose();
                    _eventProcessor?.Dispose();
                    _fipsMigrationProcess?.Dispose();
                    _vmoClientWrapper?.Dispose();

                    // Detaches the handler added in StartManagersAndFeatures before the pusher is
                    // disposed; the detach is skipped when the item repository is already null.
                    if (_systemMonitorStatePusher != null)
                    {
                        if (_itemRepository != null)
                        {
                            _itemRepository.BaseItemAddedEvent -= _systemMonitorStatePusher.OnBaseItemAddedEvent;
                        }

                        _systemMonitorStatePusher.Dispose();
                    }
                    _initialItemStatusStatePusher?.Dispose();
                    _eventPusher?.Dispose();


                    // The hosting services and APIs are disposed after the managers; the token
                    // provider, address resolver, event cache and host resolver follow them.
                    _mapWebService?.Dispose();
                    _interCommunicationWebService?.Dispose();
                    _eventNotificationWebService?.Dispose();
                    _configurationWebService?.Dispose();
                    _alarmWebService?.Dispose();
                    _actionWebService?.Dispose();
                    _eventsRestApiService?.Dispose();
                    _alarmFeatureLauncher?.Dispose();
                    _mapsRestApiService?.Dispose();
                    _mapsSoapApiService?.Dispose();
                    _mapsStatusSoapApiService?.Dispose();
                    _messagesV2ApiService?.Dispose();
                    _vmsTokenProvider?.Dispose();
                    _vmsAddressResolver?.Dispose();
                    _eventCache?.Dispose();
                    _hostResolver?.Dispose();
                    _telemetryDiagnosticsListener?.Dispose();
                    _auditAndSystemLoggerFactory?.Dispose();
                    // The logger factories come last, after every component built from them.
                    _loggerFactory?.Dispose();
                }
                _disposed = true;
            }

            // Always forwarded, also on repeated calls, so the base class can release its own
            // resources.
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Public wrapper that lets code outside the service control manager run the protected
        /// OnStart with no arguments.
        /// </summary>
        public void StartService()
        {
            this.OnStart(null);
        }

        /// <summary>
        /// Public counterpart that runs the protected OnStop.
        /// </summary>
        public void StopService()
        {
            this.OnStop();
        }

        /// <summary>
        /// Machine shutdown follows the same stop path as a service stop, including the
        /// configuration save in ShutDown.
        /// </summary>
        protected override void OnShutdown()
        {
            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "{0} is shutting down.", OemResources.EventServerApplicationNamePlain));
            this.OnStop();
            base.OnShutdown();
        }

        /// <summary>
        /// The real startup can wait a long time on retry loops, so it runs on its own named thread
        /// and OnStart returns at once; _running is set after the thread is launched and makes a
        /// second call return early.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            if (_running)
            {
                return;
            }

            Thread startThread = new Thread(OnStartThread);
            startThread.Name = "Server.StartUp";
            startThread.Start();

            _running = true;
        }

        /// <summary>
        /// Each dependency check below repeats every five seconds until it passes or _shuttingDown
        /// is set, so the service can start before SQL, the management server or the gateway is
        /// ready.
        /// </summary>
        private void OnStartThread(object notUsed)
        {
            // Log output goes under the root path chosen in Main.
            Log.Start(_rootPath);
            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "{0} is starting.", OemResources.EventServerApplicationNamePlain));

            try
            {
                Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Server machine name: {0}, Server domain name: {1}", _machineName, _domainName));

                // Make sure DBManager is constructed when SqlCreateDatabase is constructed
                DBConnectionManager.DbNotInitialized = true;
                // Created right after DbNotInitialized is set to true; CheckSQL sets the flag back
                // to false once a connection opens.
                _sqlManager = new SQLManager();

                (bool result, string message, ServerThreadParameters serverParam) = CheckReadRegistry();
                // The message from CheckReadRegistry is logged after this prefix in both the
                // success and failure cases.
                LogInfo($"Read Management Server address from registry: {message}");
                // With no address ShutDown runs; because it sets _shuttingDown, each retry loop
                // below is skipped.
                if (!result)
                {
                    // Management Server address was not found in registry
                    ShutDown(false);
                }

                // Example: if SQL Server comes up 12 seconds after the service, this loop fails
                // three times, sleeping 5 seconds after each, and succeeds on the fourth try.
                while (!_shuttingDown)
                {
                    (bool isSQLDatabaseCreated, string sqlDatabaseCreatedMessage) = CheckSQL();
                    LogInfo($"SQL Database connection : {sqlDatabaseCreatedMessage}");
                    if (isSQLDatabaseCreated)
                    {
                        break;
                    }

                    Thread.Sleep(5000);
                }

                VideoOS.EventServer.Common.Domain.ConfigHost serverParams = null;

                // Keeps the ConfigHost returned by the first successful CheckVMS; it stays null if
                // shutdown ends the loop first.
                while (!_shuttingDown)
                {
                    (bool validServer, string serverMessage, VideoOS.EventServer.Common.Domain.ConfigHost retServerParams) = CheckVMS(serverParam);
                    LogInfo($"Connection to Management Server (IIS) : {serverMessage}");
                    if (validServer)
                    {
                        serverParams = retServerParams;
                        break;
                    }

                    Thread.Sleep(5000);
                }


                // The key reader uses the SQL connection manager, so it is created only after the
                // database check passed.
                var encryptionKeyReader = KeyManagerFactory.GetEncryptionKeyReader(OemResources.CompanyNameShort, DBConnectionManager.SqlConnectionManager, new LogWrapper(nameof(Server)));
                // Retries until an EncryptionService can be built with this key reader; the
                // failure message tells the operator to enter the password through the tray
                // controller.
                while (!_shuttingDown)
                {
                    (bool validEncryption, string encryptionMessage) = CheckEncryption(encryptionKeyReader);
                    LogInfo($"System configuration password validation: {encryptionMessage}");
                    if (validEncryption)
                    {
                        break;
                    }

                    Thread.Sleep(5000);
                }

                // Checks the well-known URIs under the first address of the config host, then the
                // gateway address that endpoint lists.
                while (!_shuttingDown)
                {
                    (bool apiGatewayFound, string apiGatewayMessage) = CheckAPIGateway(serverParams.URIs[0].Uri);
                    LogInfo($"API Gateway validation : {apiGatewayMessage}");
                    if (apiGatewayFound)
                    {
                        break;
                    }

                    Thread.Sleep(5000);
                }

                // The first registration attempt runs without delay; later attempts follow every
                // 500 milliseconds until one returns true or shutdown starts.
                ServerRegistration serverRegistration = new ServerRegistration(serverParams);
                bool registerResult = serverRegistration.RegisterServerSingleAttempt();
                while (!_shuttingDown && registerResult == false)
                {
                    registerResult = serverRegistration.RegisterServerSingleAttempt();
                    Thread.Sleep(500);
                }

                // When the FIPS event migration completes, FlushAlarmStatisticsCache starts the
                // alarm statistics repository; ShutDown unhooks the handler.
                _fipsMigrationProcess = new FipsMigrationProcess();
                _fipsMigrationProcess.OnFipsEventsMigrationCompleted += FlushAlarmStatisticsCache;

                _statusRepository = new VideoOS.EventServer.Alarms.Infrastructure.Repository.StatusRepository();

                // Needed even when not used by Event Server, windows will find it in any case if this copy fails
                NativeMethods.LoadNativeAssembly(AppDomain.CurrentDomain.BaseDirectory, "SqlServerSpatial160.dll");

                // Feature flags are reset and set from LoadFeatures before any feature code reads
                // them.
                _featureFlags.ResetAndInit(LoadFeatures());

                FeatureEventArgs featureArgs = new FeatureEventArgs(serverParams);
                // Builds and starts every manager and API using the config host that CheckVMS
                // returned.
                StartManagersAndFeatures(featureArgs);
            }
            catch (Exception exc)
            {
                // Any failure in the startup sequence is logged with its stack trace and stops the
                // service without saving configuration.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Fatal error starting service with message: {0} Stacktrace: {1}", exc.Message, exc.StackTrace), exc);
                ShutDown(false);
            }
        }

        /// <summary>
        /// A missing or unparsable XpcoRuleEngineSupport setting counts as enabled; "false" in any
        /// letter case drops XpcoRuleEngine and returns the other five features, while a value such
        /// as "yes" fails to parse and keeps all six.
        /// </summary>
        private Feature[] LoadFeatures()
        {
            bool isRuleEngineEnabled;
            if (!bool.TryParse(ConfigurationManager.AppSettings.Get("XpcoRuleEngineSupport"), out isRuleEngineEnabled))
                isRuleEngineEnabled = true;

            if (!isRuleEngineEnabled)
            {
                return new[]
                {
                    Feature.AlarmSystem,
                    Feature.AlarmPlugIn,
                    Feature.Map,
                    Feature.AccessControl,
                    Feature.Transact
                };

            }
            return new[]
                {
                    Feature.AlarmSystem,
                    Feature.AlarmPlugIn,
                    Feature.Map,
                    Feature.AccessControl,
                    Feature.Transact,
                    Feature.XpcoRuleEngine
                };

        }

        /// <summary>
        /// Logs with this server as the source; used for the startup check messages.
        /// </summary>
        private void LogInfo(string message)
        {
            Log.Info(this, message);
        }

        /// <summary>
        /// Uses reflection to capture the preshutdown message.
        /// </summary>
        private void SubscribeForPreShutdownMessages()
        {
            // Reads the private acceptedCommands field of ServiceBase through reflection; when it
            // is absent the service runs on without preshutdown notification.
            FieldInfo acceptedCommandsFieldInfo = typeof(ServiceBase).GetField("acceptedCommands", BindingFlags.NonPublic | BindingFlags.Instance);
            if (acceptedCommandsFieldInfo == null)
            {
                Log.Info(this, "acceptedCommands field not found");
                return;
            }

            // ORs the preshutdown bit into the existing value, so the commands ServiceBase already
            // accepts stay accepted.
            const int SERVICE_ACCEPT_PRESHUTDOWN = 0x100;   // Accept PRESHUTDOWN
            int value = (int)acceptedCommandsFieldInfo.GetValue(this);
            acceptedCommandsFieldInfo.SetValue(this, value | SERVICE_ACCEPT_PRESHUTDOWN);
        }

        // Handle preshutdown
        private const int SERVICE_CONTROL_PRESHUTDOWN = 0xf;
        /// <summary>
        /// ServiceBase has no override for preshutdown, so it arrives here as a custom command and
        /// stops the server through OnStop; every other command goes to the base class.
        /// </summary>
        protected override void OnCustomCommand(int command)
        {
            if (command == SERVICE_CONTROL_PRESHUTDOWN)
            {
                Log.Info(this, "Windows OS Shuts down");
                OnStop();
            }
            else
            {
                base.OnCustomCommand(command);
            }
        }

        /// <summary>
        /// Cheap check without the lock first, then the same check again inside it, because
        /// ShutDown or an earlier call may have run while this thread waited for _shutDownLock.
        /// </summary>
        private void StartManagersAndFeatures(FeatureEventArgs args)
        {
            if (_shuttingDown || _startUpComplete)
            {
                return;
            }

            lock (_shutDownLock)
            {

                if (_shuttingDown || _startUpComplete)
                {
                    return;
                }

                try
                {
                    // Runs first so the intercommunication certificates are in the store before
                    // any component talks to another event server; errors other than
                    // CryptographicException fall to the catch below.
                    AddInterCommunicationPublicCertificates();

                    // ServerController is created before the event processor, so its
                    // EventProcessor property is filled in later, once the processor exists.
                    _serverController = new ServerController(_statusRepository, new TypeConverterWrapper());
                    _eventIdList = new EventIdList(
                        new VideoOS.Common.EnvironmentServices.DateTimeService(),
                        new BuiltInEventTypesWrapper(),
                        new CorporateEventConverter());
                    _visualElementStorageDatabase = new VisualElementStorageDatabase();
                    _eventUpdateController = new EventLineFetchUpdateController();
                    _configFilterManager = new Alarm.ConfigFilterManager(new ServerConfigManagerProvider());
                    var drarivelStatusNotifier = new DrarivelStatusNotifier();
                    _serverRegisteredServices = new ServerRegisteredServices();
                    _serverChildSites = new ServerChildSites();

                    _configHost = args.ConfigHost;

                    /*The web-server url as configured according to the service-registration api. */
                    var serviceRegistrationUri = new Uri($"{_configHost.Scheme}://{_configHost.Address}:{_configHost.Port}");

                    /*The management server address as per the registry*/
                    var managementServerAddressFromRegistry = new RegistryTools().ReadRegistryValue("ManagementServerAddress", "");
                    // A registry value that is missing or not an absolute URI leaves the
                    // management server address at the service registration URI.
                    if (!Uri.TryCreate(managementServerAddressFromRegistry, UriKind.Absolute, out var vmsAddress))
                    {
                        /*If there is no valid url registered, we use the url we configured in the service-registration api.*/
                        vmsAddress = serviceRegistrationUri;
                    }

                    _vmsAddressResolver = new VmsAddressResolver(new LogWrapper("VmsAddressResolver"), vmsAddress, new HttpClientFactory());

                    DataLocation tokenDataLocation = new DataLocation();
                    // Token secrets are kept in a security folder under the data location; Start
                    // is awaited synchronously so TokenCache is ready for the bearer token
                    // delegates created below.
                    _vmsTokenProvider = new VmsTokenProvider(new SecretHandler(new FileSecretProvider(Path.Combine(tokenDataLocation.AbsolutePath, "security"), "idp.tmp", "idp.sec")), tokenDataLocation, new FileService(), new TokenCacheFactory(), _vmsAddressResolver, new LogWrapper(nameof(VmsTokenProvider)));
                    _vmsTokenProvider.Start().GetAwaiter().GetResult();

                    if (_loggerFactory == null)
                    {
                        // If server log is unable to connect to the logit url this will be null.
                        _loggerFactory = NullLoggerFactory.Instance;
                    }
                    Microsoft.Extensions.Logging.ILogger appLogger = _loggerFactory.CreateLogger("Application");
                    // Refresh delegate for the server logs token cache, used by the handler that
                    // the server logger's HTTP clients go through.
                    Func<CancellationToken, System.Threading.Tasks.Task<JwtSecurityToken>> refreshToken = cancellationToken => _vmsTokenProvider.ServerLogsTokenCache.RefreshToken(cancellationToken);

                    string telemetryConfigDirectory = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        OemResources.CompanyNameShort,
                        "TelemetrySettings");

                    TokenCacheDelegatingHandler tokenCacheDelegatinghandler = new TokenCacheDelegatingHandler(refreshToken, null);


                    // The server logger factory creates each HttpClient on the token cache handler
                    // and falls back to appLogger, using the same TelemetrySettings.json as the
                    // constructor.
                    Microsoft.Extensions.Logging.ILoggerFactory serverLoggerFactory = VideoOS.Common.Telemetry.Telemetry.GetILoggerFactory("Server", () => new System.Net.Http.HttpClient(tokenCacheDelegatinghandler),
                 string.Empty, appLogger, Path.Combine(telemetryConfigDirectory, "TelemetrySettings.json"), "EventServerService");

                    ServerLogSettings serverLogSettings =
                    SettingsHandler.ReadSettingsFile(Path.Combine(telemetryConfigDirectory, "ServerLogSettings.json"));

                    _auditAndSystemLoggerFactory = LocalizedLoggerFactoryProvider.GetLocalizedLoggerFactory(
                        serverLoggerFactory,
                        serverLogSettings);
                    _auditAndSystemLogger = _auditAndSystemLoggerFactory.CreateLocalizedLogger("Server");

                    // ES file logging is used to debug log server, if log server is not used/running no ES file logging is enabled.
                    LogClientInternal.Enabled = _auditAndSystemLogger.BaseLogger.LowestEnabledLogLevel() == Microsoft.Extensions.Logging.LogLevel.None ? false : true;

                    var logClient = new LogClient();
                    // Audit logging combines the server controller, the log client, the localized
                    // logger, the host GUID, the registered services and the visual element
                    // storage.
                    _auditLogger = new AuditLogger(_serverController, logClient, _auditAndSystemLogger, args.ConfigHost.GuidHost, _serverRegisteredServices, _visualElementStorageDatabase, _rootPath, _machineName);

                    // Retention config, retention manager, access control manager and
                    // configuration service share this instance; it is one of the IConfigurable
                    // parts loaded by _config.
                    _eventRetentionConfig = new EventRetentionConfig(_auditLogger, _configFilterManager, drarivelStatusNotifier);

                    // One plug-in repository feeds the event type builder and the event type,
                    // event group and state group providers, so they all read the same plug-in
                    // data.
                    var esPluginRepository = new ESPluginRepository();
                    var eventTypesBuilder = new PluginsEventTypesBuilder(esPluginRepository);
                    var pluginsEventTypesProvider = new PluginsEventTypesProvider(esPluginRepository);
                    var pluginsEventGroupsProvider = new PluginsEventGroupsProvider(esPluginRepository);
                    var pluginsStateGroupsProvider = new PluginsStateGroupsProvider(esPluginRepository);

                    _eventTypeProviderFactory = new EventTypeProviderFactory(pluginsEventTypesProvider,
                        pluginsEventGroupsProvider, pluginsStateGroupsProvider);
                    _sourceProviderFactory = new SourceProviderFactory(pluginsEventTypesProvider);
                    _esConfigurationChangedHandler = new ESConfigurationChangedHandler();

                    var eventRetentionLogger = new LogWrapper("EventRetentionManager");
                    var eventCleanUpRepository = new EventCleanUpRepository(eventRetentionLogger);
                    // The retention manager and the events handler built from it are shared by the
                    // event cache, the event repository and the event processor.
                    _eventRetentionManager = new EventRetentionManager(eventCleanUpRepository, _eventRetentionConfig, _configFilterManager, eventRetentionLogger);

                    var eventsHandler = new EventsHandler(_eventRetentionManager, new AccessControlManagerWrapper(), new EventServerTypes(), new CorporateEventConverter(), new LogWrapper(nameof(EventsHandler)));

                    var eventLineHandler = new EventLineHandler(new LogWrapper(nameof(EventLineHandler)));
                    // The event cache reports line changes through _eventUpdateController and
                    // counts its queue on the EventQueueSize performance counter.
                    _eventCache = new EventCache(_eventUpdateController, new EventSecurityVerifier(), PerformanceCounters.EventQueueSize, eventsHandler, new LogWrapper(nameof(EventCache)));

                    _intercommunicationCommandClientFactory = new IntercommunicationCommandClientFactory();
                    _intercommunicationCommandTokenClientFactory = new IntercommunicationCommandTokenClientFactory();
                    // Wraps the registered-services-changed event as an observable; the handler is
                    // attached only while the item repository holds a subscription.
                    var registeredServicesChangedEvent = Observable.FromEventPattern(h => _serverRegisteredServices.RegisteredServicesChangedEvent += h, h => _serverRegisteredServices.RegisteredServicesChangedEvent -= h);

                    WebServiceSettings webServiceSettings = new WebServiceSettings(_eventServerCommunicationServiceHostLog);

                    int port = webServiceSettings.EventsAndStatePort();
                    // Uses https when the certificate repository under OemResources.DataDirectory
                    // has a server certificate, otherwise http; the value is a scheme despite its
                    // name and is reused for every local API URI.
                    var path = new CertificateRepository(OemResources.DataDirectory, new FileService(), new EventServerCommunicationServiceHostLog()).HasServerCertificate ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                    var uriScheme = LocalRestApiUriBuilder.Build(path, _domainName, port, "/rest/events/v1/");

                    // This client calls the server's own events REST API; each request fetches a
                    // bearer token by blocking on TokenCache.RefreshToken.
                    var client = new VideoOS.EventServer.Events.RestApi.Client.Client(uriScheme, new HttpClient())
                    {
                        BaseUrl = uriScheme,
                        BearerTokenProvider = () => _vmsTokenProvider.TokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult().RawData
                    };
                    // The item repository gets the local events client, the status repository, the
                    // registered-services observable and the access control flag; almost every
                    // component below depends on it.
                    _itemRepository = new ItemRepository(client, _statusRepository, registeredServicesChangedEvent, _auditLogger, _esConfigurationChangedHandler, _configFilterManager, _featureFlags.IsAccessControlFeatureEnabled, new LogWrapper(nameof(ItemRepository)));
                    var commandServiceConverter = new EventConverter(_itemRepository, _itemRepository, new CorporateEventConverter(), new TypeConverterWrapper(), new LogWrapper(nameof(EventConverter)));
                    _eventsTypeCache = new EventsTypeCache(new LogWrapper(nameof(EventsTypeCache)));


                    var baseEventToEventMapper = new BaseEventToEventMapper(new EventFactory(),
                        new MapperEventTypeProvider(_eventsTypeCache),
                        new MapperEventSourceProvider(), new MapperEventDataProvider(), new RestResourceConverter(new TypeConverterWrapper()));
                    // The event-to-base-event mapper receives the event id list and the event
                    // types cache as two lookups, in that order.
                    var eventToBaseEventMapper = new EventToBaseEventMapper(commandServiceConverter,
                        new IDictTryGetValue<Guid, string>[] { _eventIdList, _eventsTypeCache },
                        new RestResourceConverter(new TypeConverterWrapper()));
                    // The proxy's refresh delegate updates _eventsTypeCache synchronously; the two
                    // spans, 15 and 30 seconds, are passed to the proxy as given.
                    var commandServiceEventTypeProvider = new EventTypeProviderProxy(_eventsTypeCache, () => _eventsTypeCache.UpdateAsync().ConfigureAwait(false).GetAwaiter().GetResult(),
                        TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(30), new LogWrapper(nameof(EventTypeProviderProxy)));

                    _securityPermissionsManager = new SecurityPermissionsManager();
                    _eventRepository = new EventRepository(eventsHandler, eventLineHandler, _eventCache, eventToBaseEventMapper, baseEventToEventMapper, _securityPermissionsManager);

                    // Must run before any use of ServerConfigManager.Instance below, which also
                    // gets the default host GUID and the config host here.
                    ServerConfigManager.Init(_statusRepository, _serverController, _itemRepository);
                    ServerConfigManager.Instance.DefaultHostGuid = args.ConfigHost.GuidHost;
                    ServerConfigManager.Instance.SetConfigHost(args.ConfigHost);

                    _drarivelPluginActionAuthorizationCache = new ActionAuthorizationCache();
                    _accessControlItemAuthorizationCache =
                        new BulkUpdateAuthorizationTimeoutCache(Management.Common.SecurityNamespaceIdentifier
                            .AccessControlUnits);

                    _accessControlSecurityHandler =
                        new AccessControlSecurityHandler(_drarivelPluginActionAuthorizationCache,
                            _accessControlItemAuthorizationCache);

                    // Permission checks for items, built from the item repository and a user
                    // repository; maps, alarms, events and the permission fetcher share it.
                    _permissionManager = new PermissionManager(_itemRepository, new ItemAuthorizationFactory(), new VideoOS.EventServer.Common.Infrastructure.UserValidation.UserRepository(new LogWrapper(nameof(VideoOS.EventServer.Common.Infrastructure.UserValidation.UserRepository))));
                    _mapPlugInManager = new MapPlugInManager(_permissionManager, _accessControlSecurityHandler, eventTypesBuilder, esPluginRepository, drarivelStatusNotifier);

                    // The started handler finishes startup by opening the SOAP web services; the
                    // stopped handler closes access control and transact; CloseAll removes both
                    // handlers.
                    _mapPlugInManager.MapPluginManagerStartedEvent += MapPlugInManager_MapPlugInManagerStartedEvent;
                    _mapPlugInManager.MapPluginManagerStoppedEvent += MapPlugInManager_MapPlugInManagerStoppedEvent;

                    // Init alarm settings (before EventCache Start)
                    _alarmAuthorization = new AlarmAuthorization(_permissionManager, _drarivelPluginActionAuthorizationCache,
                        _securityPermissionsManager);

                    _moduleAuthorization = new ModuleAuthorization(_drarivelPluginActionAuthorizationCache, _securityPermissionsManager);
                    // Event line fetching combines permissions, the event repository, module
                    // authorization and the update controller, and counts sessions on the
                    // EventSessions counter.
                    _eventLineFetchManager = new EventLineFetchManager(_permissionManager, _eventRepository, _moduleAuthorization,
                        _accessControlSecurityHandler, _eventUpdateController, new TypeConverterWrapper(), PerformanceCounters.EventSessions);

                    // Observable over line fetch updates; it is passed to the alarm REST API
                    // through EventMessageCollector.
                    var lineFetchUpdateEvent = Observable.FromEventPattern<LineFetchUpdateEventArgs<VideoOS.EventServer.Events.Domain.EventLine>>(h => _eventUpdateController.LineFetchUpdateEvent += h, h => _eventUpdateController.LineFetchUpdateEvent -= h);
                    _hostResolver = new HostResolver(new DeviceProvider(), ServerConfigManager.Instance);
                    _eventProcessor = new EventProcessor(_eventRetentionManager, _eventRepository, _itemRepository,
                        PerformanceCounters.EventsPerSec, PerformanceCounters.EventsAvgProcessDelay,
                        PerformanceCounters.EventsAvgProcessDelayBase, new LogWrapper(nameof(EventProcessor)),
                        _hostResolver, eventToBaseEventMapper);
                    // Closes the loop between ServerController, built earlier, and the event
                    // processor that was built with the controller's dependencies.
                    _serverController.EventProcessor = _eventProcessor;
                    _dbMigrationExecuter = new DbMigrationExecuter(new DbMigrationFactory());

                    // Config REST client for the service registration URI; each call gets a bearer
                    // token from TokenCache, and _eventsTypeCache is initialized with it later.
                    var configRestApiClient =
                        VideoOS.EventServer.Common.ConfigRestApi.Client.ConfigRestApiClientFactory.CreateInstance(serviceRegistrationUri,
                            () => _vmsTokenProvider.TokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult().RawData);

                    // Status API handler shared by the initial item status pusher and the packet
                    // handler provider.
                    _statusApiHandler =
                        new StatusAPIHandler(_serverController, _serverRegisteredServices, _serverChildSites,
                            _visualElementStorageDatabase,
                            _eventIdList, _eventProcessor,
                            _auditLogger, _eventsTypeCache,
                            configRestApiClient, _esConfigurationChangedHandler, _itemRepository, _configFilterManager, ServerConfigManager.Instance,
                            eventConverter: commandServiceConverter,
                            stateEventConverter: new StateEventConverterWrapper(),
                            eventMessageConverter: new EventMessageConverterWrapper(),
                            corporateEventConverter: new CorporateEventConverter(),
                            logger: new LogWrapper(nameof(StatusAPIHandler)));

                    _initialItemStatusStatePusher =
                        new InitialItemStatusPusher(_statusApiHandler, new TypeConverterWrapper());
                    _emptyPacketHandler = new EmptyPacketHandler(_serverController);
                    // Combines the empty packet handler and the status handler; the same provider
                    // is passed to many Start calls and factories below.
                    PacketHandlerProvider packetHandlerProvider = new PacketHandlerProvider(_emptyPacketHandler, _statusApiHandler);

                    _sessionCache = new SessionCache(new DateTimeService());
                    _sessionCacheManager = new SessionCacheManager(_sessionCache);

                    // The OAuth user authentication objects all point at the management server
                    // address from the resolver and use the same token cache.
                    IUserAuthentication userAuthentication = UserAuthenticationFactory.CreateOAuth(_vmsAddressResolver.ManagementServerAddress, _vmsTokenProvider.TokenCache, appLogger);
                    IUserAuthenticationAsync userAuthenticationAsync = UserAuthenticationFactory.CreateOAuthForAsync(_vmsAddressResolver.ManagementServerAddress, _vmsTokenProvider.TokenCache, appLogger);
                    IUserCache userIdCache = UserCacheFactory.CreateOAuth(_vmsAddressResolver.ManagementServerAddress, _vmsTokenProvider.TokenCache, appLogger);
                    // Logons and logoffs seen by the user cache update permissions, map status
                    // users, alarm user counts and access control users through the two handlers
                    // in this class.
                    userIdCache.UserLogOnEvent += UserIdCache_UserLogOn;
                    userIdCache.UserLogOffEvent += UserIdCache_UserLogOff;
                    UserIdProvider userIdProvider = new UserIdProvider(new VmoItemReadSecurityCommunication(_configHost));
                    _noValidation = new NoValidation(userIdCache);
                    _accessControlCredentialValidation = new AccessControlCredentialValidation(_noValidation, ServerConfigManager.Instance, new LogWrapper(nameof(AccessControlCredentialValidation)));
                    // A second key reader for the access control encryption service, logging under
                    // "AccessControlSystem".
                    var encryptionService = new EncryptionService(KeyManagerFactory.GetEncryptionKeyReader(OemResources.CompanyNameShort, DBConnectionManager.SqlConnectionManager, new LogWrapper("AccessControlSystem")));
                    var webServiceHTTPPort = webServiceSettings.WebServicePort;
                    // The alarms REST API shares the scheme, domain name and port of the events
                    // API and differs only in path.
                    var alarmUriScheme = LocalRestApiUriBuilder.Build(path, _domainName, port, "/rest/alarms/v1/");
                    var alarmClient = new VideoOS.EventServer.Alarms.RestApi.Client.Client(alarmUriScheme, new HttpClient())
                    {
                        BaseUrl = alarmUriScheme,
                        BearerTokenProvider = () => _vmsTokenProvider.TokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult().RawData
                    };
                    var alarmSettingsRepository = new AlarmSettingsRepository(alarmClient);
                    // Access control manager built from the credential checks, retention config,
                    // encryption, event processor, user and item handlers, and an alarm repository
                    // on the local alarms client.
                    _accessControlManager = new AccessControlManager(_rootPath, _auditLogger, _noValidation, _accessControlCredentialValidation, _eventRetentionConfig,
                        encryptionService, _eventProcessor, new VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers.UserHandler(), new VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers.ItemHandler(_auditLogger, _configFilterManager), ServerConfigManager.Instance,
                        new AlarmRepository(alarmClient, alarmSettingsRepository), alarmSettingsRepository, _accessControlItemAuthorizationCache, new LogWrapper(nameof(AccessControlManager)));

                    StatusCommandToken2ClientFactory statusCommandToken2ClientFactory = new StatusCommandToken2ClientFactory();
                    XpcoTokenRetrieverFactory xpcoTokenRetrieverFactory = new XpcoTokenRetrieverFactory(new LogWrapper(nameof(XpcoTokenRetrieverFactory)));

                    // Create Maps
                    RemoteStatusRetrieverFactory remoteStatusRetrieverFactory = new RemoteStatusRetrieverFactory(_serverRegisteredServices, _serverChildSites, _intercommunicationCommandClientFactory, statusCommandToken2ClientFactory, xpcoTokenRetrieverFactory, new LogWrapper(nameof(RemoteStatusRetrieverFactory)));

                    _visualElementAccessManager = new VisualElementAccessManager(_visualElementStorageDatabase,
                        _permissionManager, new TypeConverterWrapper());
                    _visualElementStatusCacheManager = new VisualElementStatusCacheManager(_visualElementStorageDatabase, remoteStatusRetrieverFactory);
                    _visualElementManager = new VisualElementManager(_visualElementStorageDatabase,
                        _visualElementAccessManager, _visualElementStatusCacheManager, _permissionManager, _itemRepository, new TypeConverterWrapper(), _auditLogger);
                    _visualElementStatusCalculator = new VisualElementStatusCalculator(_visualElementStorageDatabase, _visualElementStatusCacheManager, _visualElementAccessManager, _itemRepository, _serverController, _mapPlugInManager, _permissionManager, alarmClient, _accessControlManager, _moduleAuthorization, new LocalizationResourceWrapper(EventServerResources.ResourceManager), _configFilterManager);
                    //Add listener to sessioncache
                    _sessionCacheManager.ApplyTransformers(new[] { new AccessControlUserIdTransformer(_accessControlManager) });
                    _vmoCredentialValidation =
                        new VmoCredentialValidation(userAuthentication, userAuthenticationAsync, userIdProvider);
                    _vmoAdminUserValidation =
                        new VmoAdminUserValidation(userAuthentication, userAuthenticationAsync, userIdProvider);
                    _vmoTokenValidation = new VmoTokenValidation(new LogWrapper(nameof(VmoTokenValidation)),userAuthentication, userAuthenticationAsync);

                    _reportDBManager =
                        new ReportDBManager(
                            alarmClient);
                    var remoteReportRetrieverFactory = new VideoOS.EventServer.Reporting.InterCommunication.RemoteReportRetrieverFactory(
                        _serverRegisteredServices, _serverChildSites, _intercommunicationCommandClientFactory,
                        _intercommunicationCommandTokenClientFactory, xpcoTokenRetrieverFactory,
                        new LogWrapper(nameof(RemoteReportRetrieverFactory)));
                    _reportRetriever = new ReportRetriever(remoteReportRetrieverFactory, _reportDBManager);
                    _accessControlServiceImplementation = new AccessControlServiceImplementation(
                        _auditLogger,
                        new VideoOS.EventServer.Common.Infrastructure.UserValidation.UserRepository(new LogWrapper(nameof(VideoOS.EventServer.Common.Infrastructure.UserValidation.UserRepository))),
                        _accessControlDowntimesRepository, _accessControlSecurityHandler,
                        new LogWrapper(nameof(AccessControlServiceImplementation)));

                    // The GIS map audit logger resolves the log server address through
                    // GetLogServerAddress whenever it needs it.
                    var gisMapLogger = new GisMapAuditLogger(_serverController, new LogWrapper(nameof(GisMapAuditLogger)), _rootPath, _machineName, string.Empty, args.ConfigHost.GuidHost, GetLogServerAddress);

                    _gisMapEnvironment = new GisMapEnvironment(_vmoCredentialValidation, _vmoTokenValidation, gisMapLogger, _permissionManager, _itemRepository, _visualElementManager, ServerConfigManager.Instance, _mapPlugInManager, PerformanceCounters.MapRequestsPerSec, _eventServerCommunicationServiceHostLog, new LogWrapper(nameof(GisMapEnvironment)));

                    // Event messages are filtered by event, item and alarm authorization before
                    // the broker passes them on.
                    MessageBroker eventMessageBroker = new MessageBroker(
                        new MessageAuthorizationFilter(
                            new EventAuthorization(_permissionManager, _eventsTypeCache, baseEventToEventMapper),
                            _permissionManager, _alarmAuthorization));
                    DrarivelMessageHandler drarivelMessageHandler = new DrarivelMessageHandler(eventMessageBroker);

                    _permissionFetcher = new PermissionFetcher(ServerConfigManager.Instance,
                       new VideoOS.EventServer.Security.AuthorizationFetcher.ItemAuthorizationFetcherFactory(packetHandlerProvider, _auditLogger, drarivelMessageHandler, _configFilterManager));
                    // The configuration service loads and saves these four IConfigurable parts
                    // together and reports map cache hits, misses and overflows.
                    _config =
                        new VideoOS.EventServer.Common.Infrastructure.Configuration.ConfigurationSettingsService(
                            new ConfigurationRepository(), new IConfigurable[]
                            {
                                _eventRetentionConfig, _visualElementStorageDatabase, _visualElementStatusCalculator, _accessControlManager
                            }, PerformanceCounters.MapCacheMissPerSec, PerformanceCounters.MapCacheOverflowPerSec,
                            PerformanceCounters.MapCacheHitsPerSec, _auditLogger);
                    _systemMonitorStatePusher = new SystemMonitorStatePusher(serviceRegistrationUri, new CurrentStateToEventMapper(_eventsTypeCache, new TypeConverterWrapper()),
                        _vmsTokenProvider.TokenCache);

                    // New base items reach the system monitor state pusher; Dispose detaches this
                    // handler.
                    _itemRepository.BaseItemAddedEvent += _systemMonitorStatePusher.OnBaseItemAddedEvent;

                    // A configuration that fails to load stops startup; ShutDown can take
                    // _shutDownLock here because the lock is reentrant for the thread that holds
                    // it.
                    if (!_config.Load())
                    {
                        ShutDown(false);
                        return;
                    }

                    var logWrapper = new LogWrapper("ESEnvironmentManager");
                    var esLogger = logWrapper;
                    var fqidProvider = new ServerFqidProvider(_vmsAddressResolver, esLogger);
                    var registeredServicesHandler = new VideoOS.EventServer.Common.Domain.Registration.RegisteredServicesHandler();
                    var currentTokenProvider = new CurrentTokenProvider(packetHandlerProvider, fqidProvider);
                    var domainName = string.Empty;
                    var esConfiguration = new EsConfiguration(fqidProvider, domainName, packetHandlerProvider, _itemRepository, logWrapper, registeredServicesHandler);
                    var serverConfigManagerProvider = new ServerConfigManagerProvider();
                    var serverInfoHandler = new CommandServiceProvider(fqidProvider, packetHandlerProvider, serverConfigManagerProvider);
                    _pluginHandler = new PluginHandler(serverInfoHandler);
                    var esEventServerControl = new ESEventServerControl(_mapPlugInManager, _eventProcessor);
                    var esBookmarkService = new ESBookmarkService(serverInfoHandler);
                    var esMessageManager = new ESMessageManager(_visualElementManager, _mapPlugInManager, _eventProcessor,
                        _serverController, serverInfoHandler, drarivelMessageHandler, currentTokenProvider, _configFilterManager);
                    var esEnvironmentManager = new ESEnvironmentManager(_rootPath, _serverController, esMessageManager,
                        eventMessageBroker, esConfiguration, _vmsTokenProvider, _vmsAddressResolver,
                        _pluginHandler, drarivelMessageHandler, _esConfigurationChangedHandler, packetHandlerProvider, drarivelStatusNotifier,_auditAndSystemLogger);

                    // Order matters here: security permissions are initialized before plug-ins are
                    // initialized with the broker and environment manager, and the broker is
                    // initialized last.
                    _securityPermissionsManager.Init();
                    _mapPlugInManager.InitializePlugins(_vmoTokenValidation, eventMessageBroker, esEnvironmentManager);
                    eventMessageBroker.Initialize(esEnvironmentManager);

                    // This reads the platform configuration's server id, which the DRARIVEL environment
                    // fills in through the initialisation above.
                    var serverId = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId;
                    _accessControlRepository =
                        new AccessControlRepository(_itemRepository, serverId, _featureFlags.IsAccessControlFeatureEnabled,
                            _accessControlManager);

                    _eventRetentionConfig.RegisterLprRetentionUpgrader();
                    // Records this server as an enabled item with the parent and host GUIDs from
                    // the config host.
                    _itemRepository.UpdateEnabledItem(args.ConfigHost.GuidParent, args.ConfigHost.GuidHost,
                        ItemType.Server, 0, args.ConfigHost.EngineName);

                    _eventsTypeCache.Initialize(configRestApiClient);
                    // The type cache is filled synchronously here, before the subscribers below
                    // can trigger further updates.
                    _eventsTypeCache.UpdateAsync().Wait();

                    _drarivelMessageConfChangedSubscr = new DrarivelMessageSubscriber(esEnvironmentManager, "Server.ConfigurationChangedIndication");
                    _drarivelMessageSysConfChangedSubscr = new DrarivelMessageSubscriber(esEnvironmentManager, "ManagementServer.ConfigurationChanged");

                    _confChangedMessageDebouncer = new Debouncer(TimeSpan.FromSeconds(30), TimeSpan.Zero);


                    // Server configuration-changed indications go through the debouncer, while
                    // management server configuration changes update the type cache at once; both
                    // paths end in _eventsTypeCache.UpdateAsync.
                    _drarivelMessageConfChangedSubscr.EventHandler += (object sender, MessageEventArgs msgArgs) =>
                       _confChangedMessageDebouncer.OnEvent(sender, msgArgs.Message);
                    _drarivelMessageSysConfChangedSubscr.EventHandler += async (object sender, MessageEventArgs msg) =>
                       await _eventsTypeCache.UpdateAsync().ConfigureAwait(false);
                    _confChangedMessageDebouncer.EventHandler += async (object sender, DebouncerEventArgs<Message> msg) =>
                        await _eventsTypeCache.UpdateAsync().ConfigureAwait(false);

                    // Components start in this order; the config filter manager and retention
                    // manager come before the item repository, and the map plug-in manager starts
                    // near the end, just before the DRARIVEL permission fetch.
                    _configFilterManager.Start(_featureFlags, packetHandlerProvider,
                        pluginsEventTypesProvider, pluginsEventGroupsProvider, _itemRepository);
                    _eventRetentionManager.Start();
                    _itemRepository.Start(ServerConfigManager.Instance, _accessControlRepository);
                    _statusApiHandler.Start();
                    _emptyPacketHandler.Start();
                    _permissionManager.Start(packetHandlerProvider);
                    _sessionCache.Start();
                    _accessControlCredentialValidation.Start();
                    _dbMigrationExecuter.Init();
                    _dbMigrationExecuter.Start();
                    _eventCache.Start();
                    _eventLineFetchManager.Start();
                    _visualElementManager.Start();
                    _serverController.Start(packetHandlerProvider);
                    _drarivelPluginActionAuthorizationCache.Start();
                    _accessControlItemAuthorizationCache.Start();
                    _accessControlManager.Start();
                    _permissionFetcher.Start();
                    _config.Start();
                    _mapPlugInManager.Start();
                    _permissionFetcher.StartDRARIVEL();

                    // Processed base events are pushed to subscribers; the pusher must exist
                    // before StartEssWsApi adds it to the WebSocket server.
                    _eventPusher = new EventPusher(baseEventToEventMapper);
                    _eventProcessor.BaseEventsProcessed +=
                        (sender, arg) => { _eventPusher.Push(arg.Events); };
                    _systemMonitorStatePusher.Start();


                    ClientValidator clientValidation = new ClientValidator(new LogWrapper(nameof(ClientValidator)), _vmsAddressResolver, new OpenIdTokenHandlerFactory());
                    CommandServiceClient commandServiceClient = new CommandServiceClient(serverInfoHandler);
                    // Uses _eventPusher, _systemMonitorStatePusher and
                    // _initialItemStatusStatePusher, so it must follow their creation.
                    StartEssWsApi(path, port, clientValidation, baseEventToEventMapper, vmsAddress);
                    // Clears cached states in the subscription server when the controller asks;
                    // the null-conditional skips this once shutdown has cleared the server.
                    _serverController.ClearStatesForItems += (sender, arg) => { _eventAndStatusSubscriptionServer?.ClearStateCacheForItems(arg); };
                    StartEventsRestApi(path, port, clientValidation, userAuthenticationAsync,
                        commandServiceEventTypeProvider, baseEventToEventMapper, commandServiceClient);
                    StartMessagesWsApi(path, port, clientValidation, userAuthenticationAsync);
                    // Creates _alarmFeatureLauncher, so it must come before the user count
                    // transfer and SetUpEventHandlers below.
                    StartAlarmsRestApi(path, port, new EventMessageCollector(lineFetchUpdateEvent), packetHandlerProvider,
                        clientValidation, userAuthenticationAsync);

                    // Starts after the alarm launcher exists, so the completion handler can reach
                    // its statistics repository.
                    _fipsMigrationProcess.Start();

                    if (_alarmFeatureLauncher?.DeviceAlarmStateManager != null)
                    {
                        // Moves logons counted before the launcher existed; for example, 3 early
                        // logons make Exchange return 3, the counter becomes 0 and UserInc rises
                        // by 3.
                        var previousTemporaryUserLoggedInCounter =
                    Interlocked.Exchange(ref _temporaryUsersLoggedInCounter, 0);

                        for (int i = 0; i < previousTemporaryUserLoggedInCounter; i++)
                        {
                            //This is for logins that occured before alarmFeatureLauncher has been initialized.
                            _alarmFeatureLauncher.DeviceAlarmStateManager.UserInc++;
                        }
                    }

                    // Attaches the alarm, item position, configuration, user deletion, Smart Wall
                    // and communication handlers to the event processor.
                    SetUpEventHandlers(_eventProcessor, _alarmFeatureLauncher.AlarmConfigurationManager,
                        _alarmFeatureLauncher.AlarmProcessor, _itemRepository);

                    _fqidProvider = new FullyQualifiedIdentifierProvider(_itemRepository, ServerConfigManager.Instance, _accessControlRepository);
                    // The FQID provider is shared through the static TypeConverter and the server
                    // controller before the maps APIs are built with it.
                    VideoOS.Event.Server.Utils.TypeConverter.FqidProvider = _fqidProvider;
                    _serverController.SetFQIDProvider(_fqidProvider);

                    // SOAP maps endpoints use the web service port, REST maps uses the events
                    // port.
                    StartMapsAspApis(path, webServiceHTTPPort, port, clientValidation, userAuthenticationAsync, userAuthentication, _mapPlugInManager, _sessionCacheManager);

                    // GIS map REST and access control REST use "+" as the host instead of the
                    // domain name, on the events port.
                    _gisMapEnvironment.ConfigureRest(
                        new UriBuilder(path, "+", port, "/rest/gismap/v1/").ToString(), clientValidation, userAuthenticationAsync);

                    _accessControlRestWebService =
                        new AccessControlRestWebService(
                            new UriBuilder(path, "+", port, "/rest/accessControl/v1/").ToString(),
                            new LogWrapper(nameof(AccessControlRestWebService)), clientValidation,
                            userAuthenticationAsync,
                            _accessControlServiceImplementation, PerformanceCounters.AccessControlRequestsPerSec, _sessionCacheManager);

                    _hostResolver.Start(packetHandlerProvider);

                    // Sends one synthetic configuration-changed indication into the debouncer so
                    // the debounced type cache update path runs once after startup.
                    _confChangedMessageDebouncer.OnEvent(this, new Message("Server.ConfigurationChangedIndication"));
                    lock (_changedHostLock)
                    {
                        // Marked complete only after every step above succeeded; ShutDown saves
                        // configuration only when this is set.
                        _startUpComplete = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(this,
                        string.Format(CultureInfo.InvariantCulture,
                            "Fatal error starting features with message: {0} Stackstace: {1}", ex.Message,
                            ex.StackTrace), ex);
                    // Any failure while building or starting components stops the service without
                    // saving configuration.
                    ShutDown(false);
                }
            }
        }

        /// <summary>
        /// Hosts the event and status WebSocket endpoint; each user validator it creates gets a
        /// security proxy for the management server, using TLS when that URI's scheme is https.
        /// </summary>
        private void StartEssWsApi(string scheme, int port, ClientValidator clientValidation,
            IBaseEventToEventMapper baseEventToEventMapper, Uri secureManagementServerUri)
        {
            var esWsApiFqdn = new UriBuilder(scheme, "+", port, WebSocketEventPath).ToString();
            var userValidatorFactory = new Factory<IUserValidator>(() =>
                new UserValidator(
                    new Factory<ISecurityProxy>(() =>
                        SecurityProxy.CreateNew(secureManagementServerUri.Host, secureManagementServerUri.Port,
                            secureManagementServerUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase),
                            _vmsTokenProvider.TokenCache, null)
                    )
                )
            );
            // Subscribers get data from three pushers: processed events, system monitor state and
            // initial item status.
            _eventAndStatusSubscriptionServer = new EventAndStatusSubscriptionServer(new LogWrapper(nameof(EventAndStatusSubscriptionServer)),
                new EventAuthorization(_permissionManager, _eventsTypeCache, baseEventToEventMapper), clientValidation,
                userValidatorFactory, new IEventPusher[] { _eventPusher, _systemMonitorStatePusher, _initialItemStatusStatePusher },
                new TypeConverterWrapper(), _eventsTypeCache, new AppConfingReader(ConfigurationManager.AppSettings),
                new AccessControlUserIdTransformer(_accessControlManager));
            // Listens on the "+" host with the events port and WebSocketEventPath.
            _eventAndStatusSubscriptionServer.Start(esWsApiFqdn);
        }

        /// <summary>
        /// Creates _vmoClientWrapper, which the maps APIs receive later, so this must run before
        /// StartMapsAspApis.
        /// </summary>
        private void StartEventsRestApi(string scheme, int port, ClientValidator clientValidation,
            IUserAuthenticationAsync userAuthenticationAsync, IEventTypeProvider eventTypeProvider,
            IBaseEventToEventMapper baseEventToEventMapper,
            ICommandServiceClient commandServiceClient)
        {
            // The "+" host form of the same /rest/events/v1/ path the internal events client
            // calls.
            var restApiFqdn = new UriBuilder(scheme, "+", port, "/rest/events/v1/").ToString();
            _vmoClientWrapper = new VmoClientWrapper();
            _eventsRestApiService = new EventsRestApiService(_eventRepository, clientValidation,
                new LogWrapper("EventsRestApiService"),
                restApiFqdn, userAuthenticationAsync, _eventProcessor,
                eventTypeProvider, _vmoClientWrapper, commandServiceClient,
                new TypeConverterWrapper(),
                new EventAuthorization(_permissionManager, _eventsTypeCache, baseEventToEventMapper),
                _eventLineFetchManager, new AccessControlUserIdTransformer(_accessControlManager), _securityPermissionsManager,
                _sessionCacheManager);
            _eventsRestApiService.Start();
        }

        /// <summary>
        /// Messages WebSocket API, configured from app settings and using the performance counter
        /// wrapper.
        /// </summary>
        private void StartMessagesWsApi(string scheme, int port, ClientValidator clientValidation,
            IUserAuthenticationAsync userAuthenticationAsync)
        {
            var restApiFqdn = new UriBuilder(scheme, "+", port, "/ws/messages/v1/").ToString();
            _messagesV2ApiService = new MessagesV2ApiService(clientValidation, new LogWrapper(nameof(MessagesV2ApiService)), restApiFqdn, userAuthenticationAsync, new MessagesV2Settings(ConfigurationManager.AppSettings), new PerformanceCountersWrapper());
            _messagesV2ApiService.Start();
        }

        private void StartAlarmsRestApi(string scheme, int port, IPropertyCollector eventObservable,
            IPacketHandlerProvider packetHandlerProvider, IClientValidator clientValidation,
            IUserAuthenticationAsync userAuthenticationAsync)
        {
            // Reads the platform server id and discards the value; only the read happens here.
            _ = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId;

            // The launcher gets the alarms feature flag, so it is created even when alarms are not
            // enabled; the FlushAlarmStatisticsCache handler, the logon handlers and the web
            // service starters reach its repositories and managers.
            _alarmFeatureLauncher = new AlarmFeatureLauncher(_eventServerCommunicationServiceHostLog, clientValidation,
                PerformanceCounters.MapCacheMissPerSec, PerformanceCounters.MapCacheOverflowPerSec,
                PerformanceCounters.MapCacheHitsPerSec, userAuthenticationAsync, _alarmAuthorization, _permissionManager, _configFilterManager, _itemRepository, _accessControlRepository, _sessionCacheManager, _auditLogger, _auditLogger, _vmoTokenValidation, _vmoCredentialValidation, _accessControlSecurityHandler, _serverController, _serverController, packetHandlerProvider, ServerConfigManager.Instance, new SecurityServiceClientFactoryWrapper(),
                eventObservable, _configHost, new EventConverter(_itemRepository, _itemRepository, new CorporateEventConverter(), new TypeConverterWrapper(), new LogWrapper(nameof(EventConverter))),
                new IDictTryGetValue<Guid, string>[]
                {
                    _eventIdList,
                    _eventsTypeCache
                }, new AccessControlUserIdTransformer(_accessControlManager), _featureFlags.IsAlarmsFeatureEnabled, _securityPermissionsManager);

            _alarmFeatureLauncher.Start();
        }

        /// <summary>
        /// When maps are not enabled, NotLicensedRestApiService instances take the same three URIs
        /// in place of the real services, so all three endpoints still start.
        /// </summary>
        private void StartMapsAspApis(string scheme, int soapApiPort, int restApiPort, ClientValidator clientValidation,
            IUserAuthenticationAsync userAuthenticationAsync, IUserAuthentication userAuthentication, IMapPlugInManager mapPlugInManager, ISessionCacheManager sessionCacheManager)
        {
            var restApiFqdn = new UriBuilder(scheme, "+", restApiPort, "/rest/maps/v1/").ToString();
            var soapApiMapFqdn = new UriBuilder(scheme, "+", soapApiPort, "/Central/MapServiceToken2").ToString();
            var soapApiStatusFqdn = new UriBuilder(scheme, "+", soapApiPort, "/Central/StatusServiceToken2").ToString();
            // The real REST and SOAP maps services share the client wrapper, visual element
            // manager and FQID provider; the status SOAP service uses the status calculator
            // instead.
            if (_featureFlags.IsMapsFeatureEnabled)
            {
                _mapsRestApiService = new MapsRestApiService(clientValidation, new LogWrapper(nameof(MapsRestApiService)),
                    restApiFqdn, userAuthenticationAsync, _vmoClientWrapper, _visualElementManager,
                    _fqidProvider);
                _mapsSoapApiService = new MapsSoapApiService(clientValidation, new LogWrapper(nameof(MapsSoapApiService)),
                    soapApiMapFqdn, userAuthenticationAsync, userAuthentication, _vmoClientWrapper, _visualElementManager,
                    mapPlugInManager, sessionCacheManager, PerformanceCounters.MapRequestsPerSec, _fqidProvider);
                _mapsStatusSoapApiService = new MapsStatusSoapApiService(clientValidation, new LogWrapper(nameof(MapsSoapApiService)),
                    soapApiStatusFqdn, userAuthenticationAsync, userAuthentication, _vmoClientWrapper, _visualElementStatusCalculator,
                    sessionCacheManager, PerformanceCounters.MapRequestsPerSec, _fqidProvider);
            }
            else
            {
                _mapsRestApiService = new NotLicensedRestApiService(new LogWrapper(nameof(NotLicensedRestApiService)),
                    restApiFqdn);
                Log.Info(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Maps REST API did not start because the Maps feature is not enabled.",
                        ""));
                _mapsSoapApiService = new NotLicensedRestApiService(new LogWrapper(nameof(NotLicensedRestApiService)),
                    soapApiMapFqdn);
                Log.Info(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Maps SOAP API (MapServiceToken2) did not start because the Maps feature is not enabled.",
                        ""));
                _mapsStatusSoapApiService = new NotLicensedRestApiService(new LogWrapper(nameof(NotLicensedRestApiService)),
                    soapApiStatusFqdn);
                Log.Info(this,
                    string.Format(CultureInfo.InvariantCulture,
                        "Maps SOAP API (StatusServiceToken2) did not start because the Maps feature is not enabled.", ""));
            }

            // Start runs for whichever implementation was picked above.
            _mapsRestApiService.Start();
            _mapsSoapApiService.Start();
            _mapsStatusSoapApiService.Start();
        }

        /// <summary>
        /// BaseEventsProcessed handlers receive base events, EventsProcessed handlers receive
        /// mapped events; each handler is subscribed here once.
        /// </summary>
        private void SetUpEventHandlers(EventProcessor eventProcessor,
            IAlarmConfigurationManager alarmConfigurationManager, IAlarmProcessor alarmProcessor, ItemRepository itemStatus)
        {
            // The server id provider combines the server configuration and the access control
            // repository.
            var fqidProvider = new ServerIdProvider(ServerConfigManager.Instance, _accessControlRepository);
            var restResourceConverter = new RestResourceConverter(new TypeConverterWrapper());
            eventProcessor.BaseEventsProcessed += new AlarmProcessorEventHandler(alarmProcessor).Handle;
            eventProcessor.EventsProcessed += new DrarivelItemPositionChangedEventHandler(new LogWrapper(nameof(DrarivelItemPositionChangedEventHandler))).Handle;
            eventProcessor.EventsProcessed += new SystemConfigurationChangedEventHandler(new LogWrapper(nameof(SystemConfigurationChangedEventHandler)), restResourceConverter, fqidProvider, _permissionManager, _esConfigurationChangedHandler).Handle;
            eventProcessor.EventsProcessed += new BasicUserDeletedEventHandler(new LogWrapper(nameof(BasicUserDeletedEventHandler)), alarmConfigurationManager, restResourceConverter, fqidProvider).Handle;
            eventProcessor.EventsProcessed += new SmartWallChangedEventHandler(new LogWrapper(nameof(SmartWallChangedEventHandler))).Handle;
            eventProcessor.BaseEventsProcessed += new CommunicationStoppedHandler(itemStatus, eventProcessor).Handle;
        }

        /// <summary>
        /// The LogServerURI app setting wins; otherwise the first URI of the first registered log
        /// service for the default host is used, and null comes back when neither exists.
        /// </summary>
        private string GetLogServerAddress()
        {
            string logServerUri_test = ConfigurationManager.AppSettings.Get("LogServerURI");
            if (logServerUri_test == null)
            {
                RegisteredServiceInfo[] info = _serverRegisteredServices.GetServiceInfo(ServerConfigManager.Instance.DefaultHostGuid, ServiceTypes.ServiceTypeLogService);
                if (info != null && info.Length > 0 && info[0].Uris.Count > 0)
                {
                    logServerUri_test = info[0].Uris[0];
                }
            }

            return logServerUri_test;
        }

        /// <summary>
        /// Runs when the FIPS event migration completes; it starts the alarm statistics repository
        /// of the launcher.
        /// </summary>
        private void FlushAlarmStatisticsCache(object sender, EventArgs args)
        {
            _alarmFeatureLauncher.AlarmStatisticsRepository.Start();
        }

        /// <summary>
        /// Opens the alarm SOAP service on the events and state port once; the started flag keeps a
        /// second plug-in started event from opening it again.
        /// </summary>
        private void StartAlarmFeature()
        {
            if (!_alarmWebServiceStarted)
            {
                // Reads the platform server id and discards the value, as in StartAlarmsRestApi.
                _ = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId;
                WebServiceSettings webServiceSettings = new WebServiceSettings(_eventServerCommunicationServiceHostLog);

                _alarmWebService = new AlarmWebService(
                    webServiceSettings.EventsAndStatePort(), _eventServerCommunicationServiceHostLog,
                    _alarmFeatureLauncher.AlarmProcessor, _eventRepository, _eventRepository, _alarmFeatureLauncher.AlarmMessageRepository,_alarmFeatureLauncher.AlarmHistoryRepository,_vmoCredentialValidation, _vmoTokenValidation, _sessionCacheManager, _alarmFeatureLauncher.AlarmStatisticsRepository, _alarmFeatureLauncher.AlarmRepository, _alarmAuthorization, _alarmFeatureLauncher.AlarmSnapshotsRepository,
                    _eventProcessor, _auditLogger, _alarmFeatureLauncher.AlarmLineFetchManager, _eventLineFetchManager, _accessControlRepository, _alarmFeatureLauncher.AlarmDataSettingsManager, _alarmFeatureLauncher.AlarmConfigurationManager);
                _alarmWebService.Open();
                _alarmWebServiceStarted = true;
            }
        }

        /// <summary>
        /// The rule engine receives both access control events and processed server events as Rx
        /// streams; the access control provider always comes first in each provider list, ahead of
        /// the DRARIVEL providers.
        /// </summary>
        private void StartXPCORuleEnginSupport()
        {
            // The command pipe carries actions and rule configuration changes into the rule system
            // and is also given to the action web service.
            _ruleSystemCommandPipe = new RuleSystemCommandPipe();

            var eventTypeProviders = new List<IDrarivelEventTypeProvider> { EventTypeProviderFactory.CreateACEventTypeProvider() };
            eventTypeProviders.AddRange(_eventTypeProviderFactory.CreateDRARIVELEventTypeProvider());

            var sourceProviders = new List<ISourceProvider> { SourceProviderFactory.CreateAccessControlSourceProvider() };
            sourceProviders.AddRange(_sourceProviderFactory.CreateDRARIVELSourceProvider());

            var actionProviders = new List<IActionProvider> { ActionProviderFactory.CreateACActionProvider() };
            actionProviders.AddRange(ActionProviderFactory.CreateDRARIVELActionProvider());

            _ruleSystemManager = new XPCORuleSystemManager(eventTypeProviders, sourceProviders, actionProviders);

            // Executing events from the access control manager and from the event processor become
            // the two observables the rule system listens to.
            var accessControlBaseEventObservable = Observable.FromEventPattern<VideoOS.EventServer.Events.Domain.Processor.BaseEventArgs>(h => _accessControlManager.ExecutingEvents += h, h => _accessControlManager.ExecutingEvents -= h);
            var eventServerBaseEventObservable = Observable.FromEventPattern<VideoOS.EventServer.Events.Domain.Processor.BaseEventArgs>(h => _eventProcessor.ExecutingEvents += h, h => _eventProcessor.ExecutingEvents -= h);

            _ruleSystemManager.Start(_ruleSystemCommandPipe.Actions, _ruleSystemCommandPipe.RuleConfigurationChanges,
                accessControlBaseEventObservable, eventServerBaseEventObservable);

            // The action web service validates callers as VMO admin users and is opened once.
            if (!_actionWebServiceStarted)
            {
                _actionWebService = new ActionWebService(_eventServerCommunicationServiceHostLog, _vmoAdminUserValidation, _ruleSystemCommandPipe);
                _actionWebService.Open();
                _actionWebServiceStarted = true;
            }
        }

        /// <summary>
        /// Opens the map SOAP service once, with the visual element manager, status calculator,
        /// plug-in manager and credential and token validation.
        /// </summary>
        private void StartMapFeature()
        {
            if (!_mapWebServiceStarted)
            {
                _mapWebService = new MapWebService(_eventServerCommunicationServiceHostLog, _visualElementManager,
                    _visualElementStatusCalculator, _mapPlugInManager, _vmoCredentialValidation, _vmoTokenValidation,_sessionCacheManager);
                _mapWebService.Open();
                _mapWebServiceStarted = true;
            }
        }

        /// <summary>
        /// The SOAP service is created and opened here; the REST service already exists from
        /// startup and is only started, each guarded by its own flag.
        /// </summary>
        private void StartAccessControlFeature()
        {
            if (!_accessControlWebServiceStarted)
            {
                // A fresh access control event repository is built for each opening of the SOAP
                // service, sharing the downtime repository.
                var accessControlEventRepository = new AccessControlEventRepository(_accessControlSecurityHandler, _accessControlDowntimesRepository, new LogWrapper(nameof(AccessControlEventRepository)));
                _accessControlWebService = new AccessControlWebService(_eventServerCommunicationServiceHostLog,
                    accessControlEventRepository,
                    _accessControlDowntimesRepository, _accessControlServiceImplementation, _vmoCredentialValidation,
                    _vmoTokenValidation, _accessControlCredentialValidation, _sessionCacheManager, PerformanceCounters.AccessControlRequestsPerSec, new LogWrapper(nameof(AccessControlWebService)));
                _accessControlWebService.Open();
                _accessControlWebServiceStarted = true;
            }

            if (!_accessControRestWebServiceStarted)
            {
                _accessControlRestWebService.Start();
                _accessControRestWebServiceStarted = true;
            }
        }

        /// <summary>
        /// Creates the transact environment once with credential and token authenticators; its
        /// connectors are registered when initialization completes.
        /// </summary>
        private void StartTransactFeature()
        {
            if (!_transactEnvironmentStarted)
            {
                CredentialsAuthenticator credAuth = new CredentialsAuthenticator(_vmoCredentialValidation);
                TokenAuthenticator tokenAuth = new TokenAuthenticator(_vmoTokenValidation);
                _transactEnvironment = new TransactEnvironment(new TransactLogger(), credAuth, tokenAuth);
                _transactEnvironment.InitializationCompleted += _transactEnvironment_InitializationCompleted;
                _transactEnvironment.Init();
                _transactEnvironmentStarted = true;
            }
        }

        /// <summary>
        /// Registers every transact connector as a plug-in integration that may not register
        /// itself, then unsubscribes so this runs once per environment.
        /// </summary>
        private void _transactEnvironment_InitializationCompleted(object sender, EventArgs e)
        {
            _pluginHandler.RegisterPluginIntegrations(_transactEnvironment.TransactConnectors.Select(tc => new PluginIntegration
            {
                IntegrationId = tc.Id,
                IntegrationName = tc.Name,
                IntegrationVersion = tc.VersionText,
                ManufacturerName = tc.Manufacturer,
                AllowIntegrationRegistration = false
            }).ToList());
            _transactEnvironment.InitializationCompleted -= _transactEnvironment_InitializationCompleted;
        }

        /// <summary>
        /// Adds the intercommunication server and client public certificates to the current user's
        /// TrustedPeople store.
        /// </summary>
        private void AddInterCommunicationPublicCertificates()
        {
            // Use certificate pinning for ES to ES communication to ensure safe communication.
            // Certificate Pinning verify that we communicates with a trusted partner because both parties have an expected certificate file.
            bool createPublicCertificate = true;
            // Only the value FALSE, in any case, turns this off; an absent value or something like
            // "0" keeps the certificates being added.
            string useInterCpublicCertificates = ConfigurationManager.AppSettings["EnableIntercommunicationPublicCertificates"];
            if (!string.IsNullOrWhiteSpace(useInterCpublicCertificates) &&
                useInterCpublicCertificates.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
            {
                Log.Info(this, "EnableIntercommunicationPublicCertificates has been disable by app.config setting");
                createPublicCertificate = false;
            }

            if (createPublicCertificate)
            {
                try
                {
                    X509Store currentUserStore = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
                    // Asserts store permission so the open and add calls pass code access security
                    // checks.
                    new StorePermission(PermissionState.Unrestricted)
                    {
                        Flags = StorePermissionFlags.AddToStore | StorePermissionFlags.OpenStore
                    }.Assert();
                    currentUserStore.Open(OpenFlags.ReadWrite);
                    currentUserStore.Add(X509CertificatesTools.IntercommunicationPublicServerCertificate);
                    currentUserStore.Add(X509CertificatesTools.IntercommunicationPublicClientCertificate);
                }
                catch (CryptographicException ex)
                {
                    // Only cryptographic errors are caught and logged; other exceptions leave this
                    // method and stop the startup.
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error adding public certificates to the current user store, all inter communcation will fail. Error: {0}", ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Returns at once when the server is not running; an exception from ShutDown becomes the
        /// service exit code instead of propagating.
        /// </summary>
        protected override void OnStop()
        {
            if (!_running)
            {
                return;
            }

            try
            {
                ShutDown(true);
            }
            catch (Exception ex)
            {
                ExitCode = ex.HResult;
            }

        }

        /// <summary>
        /// Shared stop path; save is true for normal stops and false for fatal startup errors, and
        /// the method rethrows after logging.
        /// </summary>
        private void ShutDown(bool save)
        {
            try
            {
                // Set before anything else so the start thread's retry loops end on their next
                // check.
                _shuttingDown = true;

                // The SQL manager, FIPS migration and token provider are stopped before taking the
                // lock, so this happens even while StartManagersAndFeatures still holds it.
                _sqlManager?.Close();
                if (_fipsMigrationProcess != null)
                {
                    _fipsMigrationProcess.Stop();
                    _fipsMigrationProcess.OnFipsEventsMigrationCompleted -= FlushAlarmStatisticsCache;
                }
                _vmsTokenProvider?.Stop();

                lock (_shutDownLock)
                {
                    _running = false;
                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "{0} is stopping.", OemResources.EventServerApplicationNamePlain));

                    // The APIs and web services stop before the save and before the components
                    // they use are closed.
                    PreSaveCloseAll();

                    // Saves configuration only on a requested save after a complete startup, so a
                    // partly loaded configuration is not written.
                    if (save && _startUpComplete)
                    {
                        _config?.Save();
                    }

                    CloseAll();

                    // The host resolver closes after CloseAll has released the other components.
                    _hostResolver?.Close();

                    Log.Info(this, string.Format(CultureInfo.InvariantCulture, "{0} has stopped.", OemResources.EventServerApplicationNamePlain));
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Fatal error stopping with message: {0} Stacktrace: {1}", ex.Message, ex.StackTrace), ex);
                throw;
            }
        }

        /// <summary>
        /// Stops client-facing APIs and hosting services, then the configuration service; each
        /// hosting service is closed only when it was started, and its field and flag are reset.
        /// </summary>
        private void PreSaveCloseAll()
        {
            _eventsTypeCache?.Stop();
            _eventAndStatusSubscriptionServer?.Stop();
            _eventsRestApiService?.Stop();
            _alarmFeatureLauncher?.Stop();
            _mapsRestApiService?.Stop();
            _mapsSoapApiService?.Stop();
            _mapsStatusSoapApiService?.Stop();
            _messagesV2ApiService?.Stop();

            if (_mapWebService != null && _mapWebServiceStarted)
            {
                _mapWebService.Close();
                _mapWebService = null;
                _mapWebServiceStarted = false;
            }

            if (_alarmWebService != null && _alarmWebServiceStarted)
            {
                _alarmWebService.Close();
                _alarmWebService = null;
                _alarmWebServiceStarted = false;
            }

            if (_actionWebService != null && _actionWebServiceStarted)
            {
                _actionWebService.Close();
                _actionWebService = null;
                _actionWebServiceStarted = false;
            }

            if (_eventNotificationWebService != null && _eventNotificationWebServiceStarted)
            {
                _eventNotificationWebService.Close();
                _eventNotificationWebService = null;
                _eventNotificationWebServiceStarted = false;
            }

            if (_interCommunicationWebService != null && _interCommunicationWebServiceStarted)
            {
                _interCommunicationWebService.Close();
                _interCommunicationWebService = null;
                _interCommunicationWebServiceStarted = false;
            }

            if (_configurationWebService != null && _configurationWebServiceStarted)
            {
                _configurationWebService.Close();
                _configurationWebService = null;
                _configurationWebServiceStarted = false;
            }

            // The REST service is disposed and cleared here, so the later Dispose finds the field
            // null.
            if (_accessControlRestWebService != null && _accessControRestWebServiceStarted)
            {
                _accessControlRestWebService.Stop();
                _accessControlRestWebService.Dispose();
                _accessControlRestWebService = null;
                _accessControRestWebServiceStarted = false;
            }

            if (_accessControlWebService != null && _accessControlWebServiceStarted)
            {
                _accessControlWebService.Close();
                _accessControlWebService.Dispose();
                _accessControlWebService = null;
                _accessControlWebServiceStarted = false;
            }

            if (_transactEnvironment != null && _transactEnvironmentStarted)
            {
                _transactEnvironment.Close();
                _transactEnvironment = null;
                _transactEnvironmentStarted = false;
            }

            // The GIS map environment is closed and disposed regardless of feature flags, then
            // cleared.
            if (_gisMapEnvironment != null)
            {
                _gisMapEnvironment.Close();
                _gisMapEnvironment.Dispose();
                _gisMapEnvironment = null;
            }

            _config?.Stop();
        }

        /// <summary>
        /// Closes managers and repositories and sets their fields to null; the later Dispose then
        /// finds them null and skips them.
        /// </summary>
        private void CloseAll()
        {
            _configFilterManager?.Close();
            _configFilterManager?.Dispose();
            _configFilterManager = null;

            _eventAndStatusSubscriptionServer?.Dispose();
            _eventAndStatusSubscriptionServer = null;
            _dbMigrationExecuter?.Close();
            _dbMigrationExecuter?.Dispose();
            _ruleSystemManager?.Stop();

            _vmoClientWrapper?.Stop();
            _vmoClientWrapper?.Dispose();
            _vmoClientWrapper = null;

            _eventRetentionManager?.Dispose();
            _eventRetentionManager = null;
            _vmoCredentialValidation?.Dispose();
            _vmoCredentialValidation = null;
            _vmoAdminUserValidation?.Dispose();
            _vmoAdminUserValidation = null;
            _vmoTokenValidation?.Dispose();
            _vmoTokenValidation = null;

            _noValidation = null;
            _accessControlCredentialValidation?.Close();
            _accessControlCredentialValidation = null;

            _sessionCache?.Close();
            _sessionCache?.Dispose();
            _sessionCache = null;

            _visualElementAccessManager?.Close();
            _visualElementAccessManager = null;
            _visualElementStatusCacheManager?.Close();
            _visualElementStatusCacheManager = null;
            _visualElementManager?.Close();
            _visualElementManager = null;
            // Removes the started and stopped handlers so the plug-in manager no longer calls into
            // this server.
            if (_mapPlugInManager != null)
            {
                _mapPlugInManager.Close();
                _mapPlugInManager.MapPluginManagerStartedEvent -= MapPlugInManager_MapPlugInManagerStartedEvent;
                _mapPlugInManager.MapPluginManagerStoppedEvent -= MapPlugInManager_MapPlugInManagerStoppedEvent;
                _mapPlugInManager = null;
            }

            _eventCache?.Close();
            _eventCache = null;

            _permissionManager?.Close();
            _permissionManager?.Dispose();
            _permissionManager = null;

            _statusApiHandler?.Close();
            _statusApiHandler = null;

            _emptyPacketHandler?.Close();
            _emptyPacketHandler = null;

            _serverController?.Close();
            _serverController?.Dispose();
            _serverController = null;
            _eventLineFetchManager?.Close();
            _eventLineFetchManager = null;

            _itemRepository?.Close();
            _itemRepository?.Dispose();
            _itemRepository = null;
            _sqlManager?.Close();
            _sqlManager = null;

            _reportRetriever?.Close();
            _reportRetriever = null;

            _permissionFetcher?.Close();
            _permissionFetcher = null;
            _accessControlManager?.Close();
            _accessControlManager?.Dispose();
            _accessControlManager = null;

            _eventProcessor?.Dispose();
            _eventProcessor = null;

            if (_drarivelPluginActionAuthorizationCache != null)
            {
                _drarivelPluginActionAuthorizationCache.Close();
                _drarivelPluginActionAuthorizationCache.Dispose();
                _drarivelPluginActionAuthorizationCache = null;
            }

            // The configuration service is closed after the components it configures; its fields
            // are cleared last.
            _config?.Close();
            _visualElementStatusCalculator = null;
            _visualElementStorageDatabase = null;
            _config = null;
            _reportDBManager = null;
            _accessControlServiceImplementation = null;
        }

        /// <summary>
        /// Access only used internally
        /// </summary>
        public bool Running
        {
            get
            {
                return _running;
            }
            set
            {
                _running = value;
            }
        }

        #region Private API Callbacks

        /// <summary>
        /// Logon fan-out: permission cache, map status users, alarm user count or the early logon
        /// counter, permission fetcher and access control users.
        /// </summary>
        private void UserIdCache_UserLogOn(object sender, UserEventArgs userEventArgs)
        {
            var user = userEventArgs.User;
            _permissionManager?.FetchCache(user);
            _visualElementStatusCacheManager?.AddUser(user);
            // Before the alarm launcher exists, logons are counted in
            // _temporaryUsersLoggedInCounter and moved into UserInc once startup reaches that
            // step.
            if (_alarmFeatureLauncher?.DeviceAlarmStateManager != null)
            {
                _alarmFeatureLauncher.DeviceAlarmStateManager.UserInc++;
            }
            else
            {
                //This can happen on server start when users logs in before _alarmFeatureLauncher is initiated.
                Interlocked.Increment(ref _temporaryUsersLoggedInCounter);
            }
            _permissionFetcher?.AddUser(user);
            _accessControlManager?.AddUser(user);

            //Set a unique user id for basic users in order to prevent collisions later on
            if (userEventArgs.User.Type == UserType.BasicUser || userEventArgs.User.Type == UserType.AzureUser)
            {
                // Only basic and Azure users that have a Sid and an empty Guid get a new random
                // Guid; a user that already has a Guid keeps it.
                if (userEventArgs.User.Sid != null && userEventArgs.User.Guid == Guid.Empty)
                {
                    userEventArgs.User.Guid = Guid.NewGuid();
                }
            }
        }

        /// <summary>
        /// Logoff reverses the logon steps; the early logon counter is decremented only while
        /// positive, so it cannot drop below zero.
        /// </summary>
        private void UserIdCache_UserLogOff(object sender, UserEventArgs userEventArgs)
        {
            var user = userEventArgs.User;
            _permissionManager?.ClearCache(user);
            _visualElementStatusCacheManager?.RemoveUser(user);
            if (_alarmFeatureLauncher?.DeviceAlarmStateManager != null)
                _alarmFeatureLauncher.DeviceAlarmStateManager.UserInc--;
            if (_temporaryUsersLoggedInCounter > 0)
            {
                Interlocked.Decrement(ref _temporaryUsersLoggedInCounter);
            }
            _permissionFetcher?.RemoveUser(user);
            _accessControlManager?.RemoveUser(user);
        }

        /// <summary>
        /// Finishes startup when the map plug-in manager reports it has started; returns at once
        /// during shutdown and otherwise runs under _shutDownLock so it cannot overlap ShutDown.
        /// </summary>
        private void MapPlugInManager_MapPlugInManagerStartedEvent(object sender, EventArgs e)
        {
            if (_shuttingDown)
            {
                return;
            }

            lock (_shutDownLock)
            {
                _auditLogger.UploadCultureFiles();

                // The intercommunication and configuration services open once, whatever the
                // feature flags; both use objects from _alarmFeatureLauncher, which
                // StartAlarmsRestApi creates.
                if (!_interCommunicationWebServiceStarted)
                {
                    _interCommunicationWebService = new InterCommunicationWebService(
                        _eventServerCommunicationServiceHostLog,
                        _visualElementStatusCalculator, _reportRetriever, _noValidation,
                        _vmoTokenValidation, _config, _alarmFeatureLauncher.AlarmConfigurationSettingsService,
                        _sessionCacheManager, _moduleAuthorization, new LogWrapper("InterCommunicationWebService"));
                    _interCommunicationWebService.Open();
                    _interCommunicationWebServiceStarted = true;
                }

                if (!_configurationWebServiceStarted)
                {
                    WebServiceSettings webServiceSettings = new WebServiceSettings(_eventServerCommunicationServiceHostLog);
                    _configurationWebService = new ConfigurationWebService(
                        webServiceSettings.EventsAndStatePort(), _eventServerCommunicationServiceHostLog,
                        _alarmFeatureLauncher.AlarmDataSettingsManager,
                        _vmoCredentialValidation, _vmoTokenValidation,
                        _alarmFeatureLauncher.AlarmConfigurationManager, _alarmFeatureLauncher.AlarmPropertyManager,
                        _sessionCacheManager,
                        new IHeartbeatDataHandler[]
                        {
                            new AccessControlHeartbeatDataHandler(_accessControlCredentialValidation,
                                _sessionCacheManager,
                                _accessControlServiceImplementation, new LogWrapper(nameof(AccessControlHeartbeatDataHandler)))
                        }, _eventRetentionManager, _eventRetentionConfig, _alarmFeatureLauncher.SoundManager,
                        _alarmFeatureLauncher.AlarmConfigurationSettingsService, _alarmFeatureLauncher.DisableManager,
                        _alarmFeatureLauncher.DisableManager, _itemRepository, _permissionManager, _alarmAuthorization,
                        _configFilterManager);
                    _configurationWebService.Open();
                    _configurationWebServiceStarted = true;
                }

                // Each optional feature starts only when its flag is set, and each Start method
                // opens its services only once.
                if (_featureFlags.IsAlarmsFeatureEnabled)
                    StartAlarmFeature();
                if (_featureFlags.IsMapsFeatureEnabled)
                    StartMapFeature();
                if (_featureFlags.IsAccessControlFeatureEnabled)
                    StartAccessControlFeature();
                if (_featureFlags.IsTransactFeatureEnabled)
                    StartTransactFeature();

                if (_featureFlags.IsRulesFeatureEnabled)
                    StartXPCORuleEnginSupport();
                // The GIS map environment starts after the feature services, and the startup
                // completed message follows it.
                _gisMapEnvironment.Start();

                Log.Info(this,
                    string.Format(CultureInfo.InvariantCulture, "{0} startup sequence completed.",
                        OemResources.EventServerApplicationNamePlain));
            }
        }

        /// <summary>
        /// A plug-in manager stop closes only the access control SOAP service and the transact
        /// environment; the other services stay open.
        /// </summary>
        private void MapPlugInManager_MapPlugInManagerStoppedEvent(object sender, EventArgs e)
        {
            if (_accessControlWebService != null && _accessControlWebServiceStarted)
            {
                _accessControlWebService.Close();
                _accessControlWebService.Dispose();
                _accessControlWebService = null;
                _accessControlWebServiceStarted = false;
            }

            if (_transactEnvironment != null && _transactEnvironmentStarted)
            {
                _transactEnvironment.Close();
                _transactEnvironment = null;
                _transactEnvironmentStarted = false;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Reads the management server address and port; the port defaults to "80", and a
        /// non-numeric port throws and is returned as a failure with the exception message.
        /// </summary>
        private (bool result, string message, ServerThreadParameters parameters) CheckReadRegistry()
        {
            try
            {
                RegistryTools registryTools = new RegistryTools();
                var serverParam = new ServerThreadParameters
                {
                    Address = registryTools.ReadRegistryValue("StatusServerAddress", ""),
                    Port = Convert.ToInt32(registryTools.ReadRegistryValue("StatusServerPort", "80"), CultureInfo.InvariantCulture)
                };
                if (string.IsNullOrEmpty(serverParam.Address))
                {
                    return (false, "Failed - not found", null);
                }

                // A loopback address is replaced by the DNS host name before it is used.
                ReplaceAddressIfLocal(serverParam);
                return (true, "Read Management Server address from registry: Success", serverParam);
            }
            catch (Exception exc)
            {
                return (false, $"Read Management Server address from registry: Failed - {exc.Message}", null);
            }
        }

        /// <summary>
        /// DbNotInitialized becomes false only after a connection opens; any exception is returned
        /// as a failure so the caller retries.
        /// </summary>
        private static (bool result, string message) CheckSQL()
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(sqlConnection =>
                {
                    sqlConnection.Open();
                    DBConnectionManager.DbNotInitialized = false;
                });
            }
            catch (Exception ex)
            {
                return (false, $"Failed with message: {ex.Message}");
            }

            return (true, "Established");
        }

        private static (bool result, string message) CheckAPIGateway(Uri vmsAddress)
        {
            const string wellKnownUrisManagementServer = "ManagementServer/.well-known/uris";
            const string wellKnownUrisApiGateway = ".well-known/uris";
            string data = HTTPRequest(new Uri(string.Format(CultureInfo.InvariantCulture, "{0}{1}", vmsAddress, wellKnownUrisManagementServer)));
            if (data == null)
                return (false, "Management Server not responding");

            // Any missing level in the JSON gives null through the null-conditional chain, which
            // ends in a failure naming an empty gateway.
            var restUrl = JsonObject.Parse(data)?.GetChild("APiGateways")?.GetChildAt(0)?.Value;
            if (restUrl != null)
            {
                data = HTTPRequest(new Uri(string.Format(CultureInfo.InvariantCulture, "{0}{1}", restUrl, wellKnownUrisApiGateway)));
                if (data != null)
                    return (true, "Management Server and API Gateway responding with well-Known information");
            }
            return (false, $"API Gateway not responding on: {restUrl}");
        }

        /// <summary>
        /// Returns the body only for a 200 response; no content, another status, a timeout after 10
        /// seconds or any exception all return null.
        /// </summary>
        private static string HTTPRequest(Uri url)
        {
            using (HttpMessageHandler httpClientHandler = CreateHandler(url))
            {
                // disposeHandler is false because the outer using block disposes the handler.
                using (HttpClient httpClient = new HttpClient(httpClientHandler, disposeHandler: false))
                {
                    try
                    {
                        httpClient.DefaultRequestHeaders.Accept.Clear();
                        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        // Asks the server to close the connection after the response, so each
                        // check starts on a fresh connection.
                        httpClient.DefaultRequestHeaders.ConnectionClose = true;

                        httpClient.Timeout = TimeSpan.FromSeconds(10);

                        using (HttpResponseMessage response = httpClient.GetAsync(url).ConfigureAwait(false).GetAwaiter().GetResult())
                        {
                            if (response.Content == null)
                                return null;

                            var responseData = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                                return null;

                            return responseData;
                        }
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

        }

        /// <summary>
        /// A lease timeout of 0 makes the service point close each connection after its request;
        /// the handler is created new for every call.
        /// </summary>
        private static HttpMessageHandler CreateHandler(Uri url)
        {
            ServicePointManager.FindServicePoint(url).ConnectionLeaseTimeout = 0;

            return new HttpClientHandler();
        }

        /// <summary>
        /// Connects to the management server, builds the ConfigHost from its id and name with an
        /// http address made from the registry address and port, and returns any exception as a
        /// failure.
        /// </summary>
        private static (bool result, string message, VideoOS.EventServer.Common.Domain.ConfigHost serverParams) CheckVMS(
            ServerThreadParameters parameters)
        {
            using (var serverConnection = new global::VideoOS.Management.VmoClient.ServerConnection(parameters.Address) { ServerPort = parameters.Port })
            using (var c = new global::VideoOS.Management.VmoClient.VmoClient(serverConnection))
                try
                {
                    c.ServerConnection.Connect();

                    var managementserver = c.ManagementServer;

                    VideoOS.EventServer.Common.Domain.ConfigHost configHost =
                        new VideoOS.EventServer.Common.Domain.ConfigHost(managementserver.Id,
                            new VideoOS.EventServer.Common.Domain.
                                ConfigHostAddressCollection(
                                    new VideoOS.EventServer.Common.Domain.ConfigHostAddress(new Uri(string.Format(
                                        CultureInfo.InvariantCulture, "http://{0}:{1}/", parameters.Address,
                                        parameters.Port)))), CredentialCache.DefaultNetworkCredentials,
                            managementserver.Name, VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer);
                    Log.Info("Server",
                        OemResources.ProductNameCorporate + " (or similar) detected, Alarm, Map and Access Control feature started");
                    return (true, "Succeeded", configHost);
                }
                catch (Exception ex)
                {
                    return (false, "Failed - " + ex.Message, null);
                }
        }

        /// <summary>
        /// Building an EncryptionService is the test; it throws when the key cannot be read, and
        /// the instance is not used.
        /// </summary>
        private static (bool result, string message) CheckEncryption(IEncryptionKeyReader encryptionKeyReader)
        {
            try
            {
                var enc = new EncryptionService(encryptionKeyReader);
                return (true, "Succeeded");
            }
            catch
            {
                return (false, "Failed - Consider to enter via tray controller");

            }
        }

        /// <summary>
        /// Addresses without "://" are parsed as http; a localhost or loopback address is replaced
        /// with the local DNS host name, and errors are logged while the address stays unchanged.
        /// </summary>
        private void ReplaceAddressIfLocal(ServerThreadParameters parameters)
        {
            try
            {
                Uri address;
                if (parameters.Address.Contains("://"))
                    address = new Uri(parameters.Address);
                else
                    address = new UriBuilder("http", parameters.Address).Uri;

                if (((address.HostNameType == UriHostNameType.Dns) && (address.Host == "localhost")) ||
                    ((address.HostNameType == UriHostNameType.IPv4) && (address.Host == "127.0.0.1")) ||
                    ((address.HostNameType == UriHostNameType.IPv6) &&
                     (address.Host == @"[0000:0000:0000:0000:0000:0000:0000:0001]")))
                    parameters.Address = Dns.GetHostEntry(address.DnsSafeHost).HostName;
            }
            catch (Exception ex)
            {
                Log.Error(this, "Error getting local host entry : " + ex.Message, ex);
            }
        }

        #endregion
    }
}
