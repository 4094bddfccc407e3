using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using VideoOS.Common.EnvironmentServices;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain.Security;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Configuration.UserToAlarmDefinitionOwner;
using VideoOS.EventServer.Alarms.Domain.Diagnostics;
using VideoOS.EventServer.Alarms.Domain.Disable;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.RuleEngine;
using VideoOS.EventServer.Alarms.Domain.Services;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Alarms.Infrastructure;
using VideoOS.EventServer.Alarms.Infrastructure.Configuration;
using VideoOS.EventServer.Alarms.Infrastructure.Diagnostics;
using VideoOS.EventServer.Alarms.Infrastructure.PropertyUpdate;
using VideoOS.EventServer.Alarms.Infrastructure.Repository;
using VideoOS.EventServer.Alarms.Infrastructure.Config;
using VideoOS.EventServer.Alarms.Launcher.Properties;
using VideoOS.EventServer.Alarms.RestApi;
using VideoOS.EventServer.Alarms.Security.Credentials.SoapApi;
using VideoOS.EventServer.Alarms.Security.SoapApi;
using VideoOS.EventServer.Alarms.SoapApi;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Registration;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.TimeProfiles;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Cache;
using VideoOS.EventServer.Common.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;

namespace VideoOS.EventServer.Alarms.Launcher
{
    /// <summary>
    /// Owns every alarm component it builds and exposes several of them through read-only
    /// properties. The properties for objects created in InitializeFeature return null when the
    /// feature flag was false at construction.
    /// </summary>
    public sealed class AlarmFeatureLauncher : IDisposable
    {
        #region Readonly and Private variables
        /// <summary>
        /// One counter set shared across components; for example, AlarmRequestsPerSec is handed to
        /// the message, history, snapshot and statistics repositories and to the alarm repository,
        /// so they all report into the same counter.
        /// </summary>
        private readonly AlarmsPerformanceCounters _alarmsPerformanceCounters = new AlarmsPerformanceCounters();
        /// <summary>
        /// Holds either the full AlarmsRestApiService or a NotLicensedRestApiService, depending on
        /// the feature flag. It is not readonly because InitializeFeature assigns it outside the
        /// constructor body.
        /// </summary>
        private IRestApiService _alarmsRestApiService;
        /// <summary>
        /// Set once the first Dispose call has run, so later calls do nothing.
        /// </summary>
        private bool disposedValue;
        private readonly IClientValidator _clientValidator;
        private readonly AlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly AlarmRepository _alarmRepository;
        private readonly IFullyQualifiedIdentifierProvider _fqidProvider;
        private readonly AlarmProcessor _alarmProcessor;
        private readonly AlarmDataSettingsManager _alarmSettingsRepository;
        private readonly AlarmSnapshotsRepository _alarmSnapshotsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly SoundManager _soundManager;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly IPermissionManager _permissionManager;
        private readonly AlarmLineFetchManager _alarmLineFetchManager;
        private readonly AlarmSecurityManager _alarmSecurityManager;
        /// <summary>
        /// Created only in InitializeFeature, so it stays null when the feature is disabled; the
        /// same holds for _alarmRetentionCleaner and the four hosting-service fields below.
        /// </summary>
        private AlarmConfigurationSettingsService _alarmSettingsConfig;
        /// <summary>
        /// Either "https" or "http", chosen by whether a server certificate exists, and used to
        /// build all three endpoint addresses.
        /// </summary>
        private readonly string _scheme;
        /// <summary>
        /// Port read from WebServiceSettings; the REST, SOAP and security endpoints, the feature
        /// address and the hosting services all use this one port.
        /// </summary>
        private readonly int _port;
        private readonly DisableManager _disableAlarmManager;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly IItemRepository _itemStatus;
        /// <summary>
        /// Fixed at construction and read again by Start and Stop, so the components built and the
        /// components started or stopped always follow the same flag.
        /// </summary>
        private readonly bool _featureEnabled;
        private readonly AlarmMessageManager _alarmMessageManager;
        private readonly ILogger _logger;
        private AlarmRetentionCleaner _alarmRetentionCleaner;
        /// <summary>
        /// One controller shared by the alarm repository, the line-fetch manager and the retention
        /// cleaner.
        /// </summary>
        private readonly AlarmLineFetchUpdateController _alarmLineFetchUpdateController;
        /// <summary>
        /// One notifier shared by the alarm repository, the processor and the retention cleaner.
        /// </summary>
        private readonly AlarmChangeNotifier _alarmChangeNotifier;
        private readonly AlarmMessageRepository _alarmMessageRepository;
        private readonly AlarmHistoryRepository _alarmHistoryRepository;

        private readonly ISessionCacheManager _sessionCacheManager;
        private readonly IAlarmAuditLogger _alarmAuditLogger;
        private readonly IAuditLogger _auditLogger;
        private readonly ICommunicationServiceHostLog _communicationServiceHostLog;
        private readonly VmoTokenValidation _tokenValidation;
        private readonly VmoCredentialValidation _credentialValidation;
        private readonly PropertyManager _propertyManager;
        private readonly AlarmConfigurationManager _alarmConfigurationManager;
        private readonly string _restApiUri;
        private readonly string _soapApiUri;
        private readonly string _securitySoapApiUri;
        /// <summary>
        /// Alarm cache passed into the alarm repository, reporting its size through the
        /// AlarmQueueSize counter.
        /// </summary>
        private readonly AlarmCache _alarmCache;
        /// <summary>
        /// The three map-cache counters are not null-checked and are only passed on to the settings
        /// service in InitializeFeature.
        /// </summary>
        private readonly IPerformanceCounter _mapCacheMissPerSec;
        private readonly IPerformanceCounter _mapCacheOverflowPerSec;
        private readonly IPerformanceCounter _mapCacheHitsPerSec;
        private readonly AlarmConfigurationRepository _configurationRepository;
        private readonly DeviceAlarmStateManager _deviceAlarmStateManager;
        private readonly AlarmManagementTimeoutManager _alarmManagementTimeoutManager;
        private AlarmSecurityHostingService _alarmSecurityHostingService;
        private AlarmSecurityCredentialsHostingService _alarmSecurityCredentials;
        private AlarmConfigurationHostingService _alarmConfigurationHostingService;
        private AlarmFeatureHostingService _alarmFeatureHostingService;

        private readonly TimeProfileManager _timeProfileManager;
        private readonly ESSConnector _essConnector;
        private readonly FeatureRegistrationHandler _featureRegistrationHandler;
        private readonly IUserIdTransformer _userIdTransformer;
        private readonly IAccessControlRepository _accessControlRepository;
        /// <summary>
        /// Taken from the master site of the environment and used only when registering the feature
        /// endpoint.
        /// </summary>
        private readonly ServerId _serverId;
        private readonly FeatureAddressBuilder _featureAddressBuilder;
        private readonly AlarmPriorityCollector _alarmPriorityCollector;
        private readonly HostResolver _hostResolver;
        private readonly ISecurityPermissionsManager _securityPermissionsManager;

        /// <summary>
        /// Gets the alarm configuration settings service.
        /// This service provides access to alarm-specific configuration settings.
        /// </summary>
        public AlarmConfigurationSettingsService AlarmConfigurationSettingsService => _alarmSettingsConfig;

        /// <summary>
        /// Gets the alarm line fetch manager.
        /// This manager is responsible for managing alarm line fetch sessions and updates.
        /// </summary>
        public AlarmLineFetchManager AlarmLineFetchManager => _alarmLineFetchManager;
        /// <summary>
        /// Gets the alarm sound manager.
        /// This manager is responsible for managing alarm sounds and audio notifications.
        /// </summary>
        public SoundManager SoundManager => _soundManager;
        /// <summary>
        /// Gets the alarm message repository.
        /// This repository is responsible for managing alarm messages.
        /// </summary>
        public AlarmMessageRepository AlarmMessageRepository => _alarmMessageRepository;
        /// <summary> 
        /// Gets the alarm history repository.
        /// This repository is responsible for managing alarm history.
        /// </summary>
        public AlarmHistoryRepository AlarmHistoryRepository => _alarmHistoryRepository;
        /// <summary>
        /// Gets the alarm snapshots repository.
        /// This repository is responsible for managing alarm snapshots.
        /// </summary>
        public AlarmSnapshotsRepository AlarmSnapshotsRepository => _alarmSnapshotsRepository;
        /// <summary>
        /// Gets the alarm processor.
        /// This processor is responsible for processing alarm activations and updates.
        /// </summary>
        public AlarmProcessor AlarmProcessor => _alarmProcessor;
        /// <summary>
        /// Gets the alarm statistics repository.
        /// This repository is responsible for managing alarm statistics.
        /// </summary>
        public AlarmStatisticsRepository AlarmStatisticsRepository => _alarmStatisticsRepository;
        /// <summary>
        /// Gets the device alarm state manager.
        /// This manager is responsible for managing the state of device alarms.
        /// </summary>
        public DeviceAlarmStateManager DeviceAlarmStateManager => _deviceAlarmStateManager;
        /// <summary>
        /// Gets the alarm repository.
        /// This repository is responsible for managing alarm data.
        /// </summary>
        public AlarmRepository AlarmRepository => _alarmRepository;
        /// <summary>
        /// Gets the alarm property manager.
        /// This manager is responsible for managing properties related to alarms, such as alarm state and priority.
        /// </summary>
        public PropertyManager AlarmPropertyManager => _propertyManager;
        /// <summary>
        /// Gets the alarm data settings manager.
        /// This manager is responsible for managing settings related to alarm data.
        /// </summary>
        public AlarmDataSettingsManager AlarmDataSettingsManager => _alarmSettingsRepository;
        /// <summary>
        /// Gets the disable alarm manager.
        /// This manager is responsible for managing the disabling of alarms.
        /// </summary>
        public DisableManager DisableManager => _disableAlarmManager;
        /// <summary>
        /// Gets the alarm configuration manager.
        /// This manager is responsible for managing alarm configurations, including alarm definitions and their enabled state.
        /// </summary>
        public AlarmConfigurationManager AlarmConfigurationManager => _alarmConfigurationManager;

        #endregion
        /// <summary>
        /// Builds the entire component graph eagerly. If the flag is set, it also registers the
        /// feature and creates the hosting services, so a launcher built with the flag on has
        /// already registered itself before Start is called.
        /// </summary>
        public AlarmFeatureLauncher(
            ICommunicationServiceHostLog communicationServiceHostLog,
            IClientValidator clientValidator,
            IPerformanceCounter mapCacheMissPerSec,
            IPerformanceCounter mapCacheOverflowPerSec,
            IPerformanceCounter mapCacheHitsPerSec,
            IUserAuthenticationAsync userAuthenticationAsync,
            IAlarmAuthorization alarmAuthorization,
            IPermissionManager permissionManager,
            IConfigFilterManager configFilterManager,
            IItemRepository itemStatus,
            IAccessControlRepository accessControlRepository,
            ISessionCacheManager sessionCacheManager,
            IAlarmAuditLogger alarmAuditLogger,
            IAuditLogger auditLogger,
            VmoTokenValidation tokenValidation,
            VmoCredentialValidation credentialValidation,
            AccessControlSecurityHandler accessControlSecurityHandler,
            IEventActivatorClientProvider eventActivatorClientProvider,
            IServersAlarmStatesUpdater serversAlarmStatesUpdater,
            IPacketHandlerProvider packetHandlerProvider,
            IServerConfigManager serverConfigManager,
            ISecurityServiceClientFactory securityServiceClientFactory,
            IPropertyCollector eventObservable,
            ConfigHost configHost,
            IEventConverter eventConverter,
            IEnumerable<IDictTryGetValue<Guid, string>> eventIdToMessageConvertors,
            IUserIdTransformer userIdTransformer,
            bool isAlarmsFeatureEnabled,
            ISecurityPermissionsManager securityPermissionsManager
            )
        {
            // Most dependencies throw ArgumentNullException when null. The map-cache counters,
            // auditLogger and securityPermissionsManager are stored without a check and can
            // therefore reach the components that receive them as null.
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _userAuthenticationAsync = userAuthenticationAsync ?? throw new ArgumentNullException(nameof(userAuthenticationAsync));
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException(nameof(alarmAuthorization));
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
            _tokenValidation = tokenValidation ?? throw new ArgumentNullException(nameof(tokenValidation));
            _credentialValidation = credentialValidation ?? throw new ArgumentNullException(nameof(credentialValidation));
            _sessionCacheManager = sessionCacheManager ?? throw new ArgumentNullException(nameof(sessionCacheManager));
            _featureEnabled = isAlarmsFeatureEnabled;
            _mapCacheMissPerSec = mapCacheMissPerSec;
            _mapCacheHitsPerSec = mapCacheHitsPerSec;
            _mapCacheOverflowPerSec = mapCacheOverflowPerSec;
            _auditLogger = auditLogger;
            _alarmAuditLogger = alarmAuditLogger ?? throw new ArgumentNullException(nameof(alarmAuditLogger));
            _communicationServiceHostLog = communicationServiceHostLog ?? throw new ArgumentNullException(nameof(communicationServiceHostLog));
            _userIdTransformer = userIdTransformer ?? throw new ArgumentNullException(nameof(userIdTransformer));
            _featureEnabled = isAlarmsFeatureEnabled;
            _accessControlRepository = accessControlRepository ?? throw new ArgumentNullException(nameof(accessControlRepository));
            _securityPermissionsManager = securityPermissionsManager;
            // Read from the global EnvironmentManager instance rather than injected, so the
            // environment must already be set up before this constructor runs.
            _serverId = EnvironmentManager.Instance.MasterSite.ServerId;
            // Creates its own WebServiceSettings from the host log only to read the
            // events-and-state port.
            _port = new WebServiceSettings(_communicationServiceHostLog).EventsAndStatePort();
            var certRepo = new CertificateRepository(OemResources.DataDirectory, new FileService(), new EventServerCommunicationServiceHostLog());
            _scheme = certRepo.HasServerCertificate ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
            var certificateRepository = new CertificateRepository(OemResources.DataDirectory, new FileService(), new EventServerCommunicationServiceHostLog());
            // The address builder gets its own certificate repository and later turns _port into
            // the address that InitializeFeature registers.
            _featureAddressBuilder = new FeatureAddressBuilder(certificateRepository, new LogWrapper(nameof(FeatureAddressBuilder)));
            _featureRegistrationHandler = new FeatureRegistrationHandler(new RegisteredServicesHandler());

            // These repositories share the authorization service and the request-rate counter;
            // none of them depends on other components built here, so they come first.
            _alarmMessageRepository = new AlarmMessageRepository(_alarmsPerformanceCounters.AlarmRequestsPerSec, _alarmAuthorization, new LogWrapper(nameof(AlarmMessageRepository)));
            _alarmHistoryRepository = new AlarmHistoryRepository(_alarmsPerformanceCounters.AlarmRequestsPerSec, _alarmAuthorization, new LogWrapper(nameof(AlarmHistoryRepository)));
            _alarmSettingsRepository = new AlarmDataSettingsManager(AssemblyInfo.CompareVersion);
            _alarmSnapshotsRepository = new AlarmSnapshotsRepository(_alarmAuthorization, new AlarmSnapshotsHandler(new LogWrapper(nameof(AlarmSnapshotsRepository))), _alarmsPerformanceCounters.AlarmRequestsPerSec);
            _soundManager = new SoundManager(_auditLogger);

            _configurationRepository = new AlarmConfigurationRepository();
            // The cache is built before the alarm repository because the repository takes it as a
            // constructor argument.
            _alarmCache = new AlarmCache(new LogWrapper(nameof(AlarmCache)), _alarmsPerformanceCounters.AlarmQueueSize);

            // A single identifier provider, built from item status, server configuration and
            // access control, is reused by the statistics, configuration, disable, security,
            // fetch, processor and connector components.
            _fqidProvider = new FullyQualifiedIdentifierProvider(_itemStatus, serverConfigManager, _accessControlRepository);

            // Built before the alarm repository and the line-fetch manager, which both receive it;
            // it is also started, closed and disposed directly by this class.
            _alarmStatisticsRepository = new AlarmStatisticsRepository(new LogWrapper(nameof(AlarmStatisticsRepository)), _permissionManager, accessControlSecurityHandler, _fqidProvider, _alarmAuthorization, _alarmsPerformanceCounters.AlarmRequestsPerSec);
            _alarmLineFetchUpdateController = new AlarmLineFetchUpdateController();
            _alarmChangeNotifier = new AlarmChangeNotifier();
            // Needs the cache, statistics repository, settings, fetch controller, notifier and
            // audit logger, so all of them must exist first. The retention cleaner is attached
            // later through SetCleaner.
            _alarmRepository = new AlarmRepository(new LogWrapper(nameof(AlarmRepository)), _alarmAuthorization, new FilterConverter(new AlarmDataFieldManager()),
                _alarmsPerformanceCounters.AlarmRequestsPerSec, _alarmsPerformanceCounters.AlarmUpdatesPerSec,
                _alarmCache, _alarmStatisticsRepository, _alarmSettingsRepository, _alarmLineFetchUpdateController, alarmAuditLogger, _alarmChangeNotifier, _itemStatus);

            // Kept in a field because it is shared with the property manager and disposed here
            // separately.
            _alarmPriorityCollector = new AlarmPriorityCollector(_alarmSettingsRepository);

            // Combines alarm state and priority collectors with the injected property collector;
            // it is started after the settings are loaded in Start.
            _propertyManager = new PropertyManager(
                new AlarmStateCollector(_alarmSettingsRepository),
                _alarmPriorityCollector,
                eventObservable);
            // Built before the configuration manager, which takes it; Start starts it first and
            // Stop closes it first.
            _timeProfileManager = new TimeProfileManager(configHost, new LogWrapper(nameof(TimeProfileManager)));
            // Central holder of alarm definitions. The disable manager, processor, connector,
            // timeout manager and the settings and configuration services all take it, so it must
            // precede them.
            _alarmConfigurationManager = new AlarmConfigurationManager(
                _timeProfileManager,
                new UserToAlarmDefinitionOwnerFactory(),
                new StatusRepository(),
                _fqidProvider,
                accessControlRepository,
                _configFilterManager,
                new EventMessageConverterWrapper(),
                auditLogger,
                new LogWrapper(nameof(AlarmConfigurationManager)));
            // Built on top of the configuration manager and given its own RestResourceConverter
            // over the shared identifier provider.
            _disableAlarmManager = new DisableManager(
                _alarmConfigurationManager,
                new RestResourceConverter(_fqidProvider),
                _permissionManager,
                _itemStatus,
                _configFilterManager,
                accessControlRepository,
                _alarmAuthorization,
                auditLogger,
                new LogWrapper(nameof(DisableManager)));

            _alarmSecurityManager = new AlarmSecurityManager(packetHandlerProvider, _alarmAuthorization, serverConfigManager, _fqidProvider, securityServiceClientFactory);
            // Reads through the alarm repository and reports session counts through the
            // AlarmSessions counter.
            _alarmLineFetchManager = new AlarmLineFetchManager(_permissionManager, _alarmRepository, _alarmAuthorization, accessControlSecurityHandler, _alarmLineFetchUpdateController, _fqidProvider, _alarmsPerformanceCounters.AlarmSessions, _alarmAuthorization);
            _hostResolver = new HostResolver(new DeviceProvider(), serverConfigManager);
            // Receives the repository, configuration manager, settings and change notifier, so
            // activations it handles go through the same repository and notifier that the fetch
            // and cleanup paths use.
            _alarmProcessor = new AlarmProcessor(eventActivatorClientProvider, _configFilterManager, _alarmRepository, _alarmConfigurationManager, _alarmSettingsRepository,
                accessControlRepository, _itemStatus, _alarmChangeNotifier,
                _alarmsPerformanceCounters.AlarmUpdatesPerSec, _alarmsPerformanceCounters.AlarmsPerSec, _fqidProvider, new LogWrapper(nameof(AlarmProcessor)), _hostResolver);

            // Receives the processor along with the event converter and the event-id-to-message
            // convertors; it is disposed in Dispose but not started or stopped by this class.
            _essConnector = new ESSConnector(_alarmProcessor, _itemStatus, new RestResourceConverter(_fqidProvider), eventConverter, eventIdToMessageConvertors, _alarmConfigurationManager);
            _alarmMessageManager = new AlarmMessageManager(_alarmProcessor);
            // Reads from the statistics repository and passes results to the injected server
            // alarm-state updater; Stop closes it.
            _deviceAlarmStateManager = new DeviceAlarmStateManager(_alarmStatisticsRepository, serversAlarmStatesUpdater, _itemStatus, new LogWrapper(nameof(DeviceAlarmStateManager)));
            // Has its own timeout repository and uses the configuration manager and the event
            // activator client provider.
            _alarmManagementTimeoutManager = new AlarmManagementTimeoutManager(_alarmConfigurationManager, eventActivatorClientProvider, new AlarmTimeoutRepository(new LogWrapper(nameof(AlarmTimeoutRepository))), new LogWrapper(nameof(AlarmManagementTimeoutManager)));

            _logger = new LogWrapper(nameof(AlarmFeatureLauncher));
            _restApiUri = new UriBuilder(_scheme, "+", _port, "/rest/alarms/v1/").ToString();
            _soapApiUri = new UriBuilder(_scheme, "+", _port, "/Central/AlarmServiceToken").ToString();
            _securitySoapApiUri = new UriBuilder(_scheme, "+", _port, "/Central/AlarmSecurityServiceToken").ToString();

            // The choice made here decides which REST service exists. The component fields were
            // all set above, so they are non-null in either branch.
            if (_featureEnabled)
            {
                InitializeFeature();
            }
            else
            {
                // The disabled path still creates a REST service on the same address, so Start and
                // Stop still run it.
                _alarmsRestApiService = new NotLicensedRestApiService(_logger, _restApiUri);
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Alarms REST API did not start because the Alarms feature is not enabled."));
            }
        }

        /// <summary>
        /// Starts components only when the feature is enabled. Timers and managers start first,
        /// settings are loaded before the property manager and definitions, and the network-facing
        /// hosting services open last. The REST service is started in both modes.
        /// </summary>
        public void Start()
        {
            if (_featureEnabled)
            {
                _timeProfileManager?.Start();
                _disableAlarmManager?.Start();
                _alarmSecurityManager?.Start();
                _alarmCache?.Start();
                // Load and Start of the settings service are separate calls, with property-manager
                // start and definition loading placed between them.
                _alarmSettingsConfig?.Load();
                _propertyManager?.Start();
                // Loads the enabled state of alarm definitions after the property manager has
                // started and before the settings service starts.
                _alarmConfigurationManager?.LoadAlarmDefinitionEnabled();
                _alarmSettingsConfig?.Start();
                _alarmRetentionCleaner?.Start();
                _alarmLineFetchManager?.Start();
                _alarmManagementTimeoutManager?.Start();
                // The security, credentials, feature and configuration hosting services open only
                // after the domain components above are running.
                _alarmSecurityHostingService?.Start();
                _alarmSecurityCredentials?.Open();
                _alarmStatisticsRepository?.Start();
                _alarmFeatureHostingService?.Open();
                _alarmConfigurationHostingService?.Open();
            }
            // Runs in both modes, starting either the full REST service or the not-licensed one
            // built in the constructor.
            _alarmsRestApiService?.Start();
        }

        /// <summary>
        /// Mirrors Start under the same flag but in its own order: time profiles, disable and
        /// security managers and the cache close first, the hosting services later, and the alarm
        /// repository last.
        /// </summary>
        public void Stop()
        {
            if (_featureEnabled)
            {
                _timeProfileManager?.Close();
                _disableAlarmManager?.Close();
                _alarmSecurityManager?.Close();
                _alarmCache?.Close();
                // Closed here although Start does not start it, so it is only closed, never
                // opened, by this class.
                _deviceAlarmStateManager?.Close();
                _alarmLineFetchManager?.Close();
                _alarmRetentionCleaner?.Close();
                _propertyManager?.Close();
                _alarmSecurityHostingService?.Stop();
                _alarmSecurityCredentials?.Close();
                _alarmSettingsConfig?.Close();
                _alarmStatisticsRepository?.Close();
                _alarmManagementTimeoutManager?.Close();
                _alarmFeatureHostingService?.Close();
                _alarmConfigurationHostingService?.Close();
                _alarmRepository?.Close();
            }

            // Stopped in both modes, matching the unconditional start in Start.
            _alarmsRestApiService?.Stop();
        }

        #region IDispose()
        /// <summary>
        /// Releases only the components that this class disposes. The flag makes repeated calls
        /// harmless, and the disposing argument is always true because only the public Dispose
        /// calls it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _timeProfileManager?.Dispose();
                    _alarmsRestApiService?.Dispose();
                    _alarmSecurityHostingService?.Dispose();
                    _alarmSecurityCredentials?.Dispose();
                    _alarmStatisticsRepository?.Dispose();
                    _alarmFeatureHostingService?.Dispose();
                    _alarmConfigurationHostingService?.Dispose();
                    _alarmCache?.Dispose();
                    _disableAlarmManager?.Dispose();
                    _essConnector?.Dispose();
                    _alarmPriorityCollector?.Dispose();
                    _hostResolver?.Dispose();
                }
                // Set even when disposing is false, so the disposal block can run at most once.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Runs only from the constructor when the feature is enabled. It registers the feature
        /// endpoint, then builds the settings service, the cleaner and the hosting services that
        /// depend on it, leaving them ready for Start.
        /// </summary>
        private void InitializeFeature()
        {
            // The address comes from the shared port and the certificate repository given to the
            // address builder.
            var alarmsEndPointAddress = _featureAddressBuilder.BuildFeatureAddress(_port);
            // Registration happens at construction time, before Start opens any hosting service.
            _featureRegistrationHandler.Register(
                VideoOS.Common.Services.ServiceTypes.ServiceType_AlarmsService,
                alarmsEndPointAddress, AlarmsResources.AlarmsServiceName,
            AlarmsResources.AlarmsServiceDescription,
                _serverId
            );
            // The settings service takes the configuration, disable and sound managers together
            // with the possibly null map-cache counters; the cleaner and both command objects
            // below depend on it.
            _alarmSettingsConfig = new AlarmConfigurationSettingsService(
                        _configurationRepository,
                        _alarmConfigurationManager,
                        _disableAlarmManager,
                        _soundManager,
                        _alarmSettingsRepository,
                        _mapCacheMissPerSec, _mapCacheOverflowPerSec, _mapCacheHitsPerSec,
                        _auditLogger);
            // Uses the same fetch controller and notifier as the repository and reads its settings
            // from the service just built, so it must come after that service.
            _alarmRetentionCleaner = new AlarmRetentionCleaner(_alarmLineFetchUpdateController,
                _alarmChangeNotifier,
                _alarmSettingsConfig,
                new AlarmCleanUpHandler(new LogWrapper(nameof(AlarmCleanUpHandler))),
                _alarmStatisticsRepository,
                new LogWrapper(nameof(AlarmRetentionCleaner)));
            // The repository was built in the constructor before the cleaner existed, so the
            // cleaner is attached afterwards; this call must stay after the cleaner is created.
            _alarmRepository.SetCleaner(_alarmRetentionCleaner);


            // Replaces the null field with the full REST service bound to _restApiUri, wired to
            // the same repositories, managers and session cache as the SOAP side.
            _alarmsRestApiService = new AlarmsRestApiService(_clientValidator,
                _alarmMessageRepository,
                _alarmHistoryRepository,
                new LogWrapper(nameof(AlarmsRestApiService)),
                _restApiUri,
                _userAuthenticationAsync,
                _alarmLineFetchManager,
                _alarmStatisticsRepository,
                _alarmRepository,
                _fqidProvider,
                _alarmProcessor,
                _alarmSettingsRepository,
                _alarmSnapshotsRepository,
                _alarmAuthorization,
                _soundManager, _alarmConfigurationManager, _alarmSecurityManager, _alarmSettingsConfig, _disableAlarmManager,
                _permissionManager, _disableAlarmManager,
                _configFilterManager,
                _itemStatus,
                _userIdTransformer, _sessionCacheManager,
                _securityPermissionsManager);
            // Bundles the processor, repositories, token validation, session cache and an update
            // validator into the command object behind the SOAP feature service; it gets a new
            // HttpContextAccessor instance.
            var alarmFeatureToken = new AlarmFeatureCommandToken(_alarmProcessor, _alarmMessageRepository, _alarmHistoryRepository,
                _tokenValidation, _sessionCacheManager,
                _alarmStatisticsRepository,
                _alarmRepository,
                _alarmAuthorization, _alarmSnapshotsRepository, _alarmAuditLogger, _alarmLineFetchManager,
                new LogWrapper(nameof(AlarmFeatureCommandToken)), new HttpContextAccessor(),
                _accessControlRepository, _alarmsPerformanceCounters, _alarmSettingsRepository,
                new AlarmUpdateValidator(_alarmSettingsRepository, _alarmConfigurationManager));
            // Hosts the command token on the shared port.
            _alarmFeatureHostingService =
            new AlarmFeatureHostingService(
                _communicationServiceHostLog,
                alarmFeatureToken,
                _port);

            // Serves the security manager at _securitySoapApiUri using token validation and user
            // authentication.
            _alarmSecurityHostingService = new AlarmSecurityHostingService(_alarmSecurityManager, _tokenValidation, new LogWrapper(nameof(AlarmSecurityHostingService)),
                _securitySoapApiUri, _fqidProvider, _userAuthenticationAsync);
            // Gets its own certificate repository and web-service settings built with the host log
            // and uses credential validation instead of tokens.
            _alarmSecurityCredentials = new AlarmSecurityCredentialsHostingService(
                _communicationServiceHostLog,
                new CertificateRepository(OemResources.DataDirectory, new FileService(), _communicationServiceHostLog),
                new WebServiceSettings(_communicationServiceHostLog),
                _alarmSecurityManager,
                _credentialValidation);

            // The configuration command combines the configuration, disable, settings and property
            // managers for the configuration hosting service.
            var command = new AlarmConfigurationCommand(
                                        _alarmConfigurationManager,
                                        _alarmAuthorization,
                                        _disableAlarmManager,
                                        _disableAlarmManager,
                                        _alarmSettingsRepository, _propertyManager, _alarmSettingsConfig
                                    );

            // Also hosted on the shared port and validated through tokens and the session cache.
            _alarmConfigurationHostingService = new AlarmConfigurationHostingService(_communicationServiceHostLog, _tokenValidation, _sessionCacheManager, command, _port);
        }

        /// <summary>
        /// GC.SuppressFinalize stops the runtime from running a finalizer for this instance after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
