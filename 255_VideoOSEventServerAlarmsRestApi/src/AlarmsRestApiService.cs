/*
 * Hosts the alarms REST endpoints in an HttpSys web host and hands that host the alarm domain
 * services. The constructor null-checks and stores the dependencies, creates an
 * AlarmMessageManager over the alarm processor, and builds the host. Building runs the
 * ConfigureServices callback, which registers the stored instances as singletons, so controllers
 * wired by the Startup class share the same objects as this service. Start starts the message
 * manager and then the host, Stop stops them in that same order, and Dispose releases the host.
 * The expected sequence is construct, Start, then Stop and Dispose.
 */
using System;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using WebHost = Microsoft.AspNetCore.WebHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.RestApi
{
    /// <summary>
    /// Alarms REST API provider service for the Event Server.
    /// </summary>
    public sealed class AlarmsRestApiService : IDisposable, IRestApiService
    {
        private readonly IClientValidator _clientValidator;
        private readonly IAlarmMessageRepository _messageRepository;
        private readonly IAlarmHistoryRepository _alarmHistoryRepository;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly IAlarmRepository _alarmRepository;
        private readonly ILogger _logger;
        private readonly IFullyQualifiedIdentifierProvider _fqidProvider;
        private readonly IAlarmProcessor _alarmProcessor;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmSnapshotsRepository _alarmSnapshotsRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly ISoundManager _soundManager;
        private readonly IAlarmDefinitionsRepository _alarmDefinitionsRepository;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly ISuppressAlarmManager _suppressAlarmManager;
        private readonly IPermissionManager _permissionManager;
        private readonly ILineFetchManager<AlarmFilter> _alarmLineFetchManager;
        private readonly IAlarmSecurityManager _alarmSecurityManager;
        private readonly IAlarmConfigurationSettingsService _alarmSettingsConfig;
        private readonly IUserIdTransformer _userIdTransformer;
        /// <summary>
        /// URL prefix handed to HttpSys as the listening address; it also appears in the start-up
        /// log messages.
        /// </summary>
        private readonly string _alarmRestUrl;
        /// <summary>
        /// Built once in the constructor; Start, Stop and Dispose all act on this one instance.
        /// </summary>
        private readonly IWebHost _webHost;
        private readonly IDisableAlarmManager _disableAlarmManager;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly IItemRepository _itemStatus;
        /// <summary>
        /// Created here rather than injected, from the same alarm processor instance that is
        /// registered for the controllers.
        /// </summary>
        private readonly AlarmMessageManager _alarmMessageManager;
        private readonly ISessionCacheManager _sessionCacheManager;
        private readonly ISecurityPermissionsManager _securityPermissionsManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmsRestApiService" /> class.
        /// </summary>
        /// <param name="clientValidator">The client validator.</param>
        /// <param name="messageRepository">The alarm message repository.</param>
        /// <param name="alarmHistoryRepository">The alarm history repository.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="alarmRestUrl">The alarm rest URL.</param>
        public AlarmsRestApiService(
            IClientValidator clientValidator,
            IAlarmMessageRepository messageRepository,
            IAlarmHistoryRepository alarmHistoryRepository,
            ILogger logger,
            string alarmRestUrl,
            IUserAuthenticationAsync userAuthenticationAsync,
            ILineFetchManager<AlarmFilter> alarmLineFetchManager,
            IAlarmStatisticsRepository alarmStatisticsRepository,
            IAlarmRepository alarmRepository,
            IFullyQualifiedIdentifierProvider fqidProvider,
            IAlarmProcessor alarmProcessor,
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmSnapshotsRepository alarmSnapshotsRepository,
            IAlarmAuthorization alarmAuthorization,
            ISoundManager soundManager,
            IAlarmDefinitionsRepository alarmDefinitionsRepository,
            IAlarmSecurityManager alarmSecurityManager,
            IAlarmConfigurationSettingsService alarmSettingsConfig,
            ISuppressAlarmManager suppressAlarmManager,
            IPermissionManager permissionManager,
            IDisableAlarmManager disableAlarmManager,
            IConfigFilterManager configFilterManager,
            IItemRepository itemStatus,
            IUserIdTransformer userIdTransformer,
            ISessionCacheManager sessionCacheManager,
            ISecurityPermissionsManager securityPermissionsManager)
        {
            // Each null-checked dependency throws ArgumentNullException naming its parameter, so a
            // missing dependency fails here, before any host is built.
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _messageRepository = messageRepository ?? throw new ArgumentNullException(nameof(messageRepository));
            _alarmHistoryRepository = alarmHistoryRepository ?? throw new ArgumentNullException(nameof(alarmHistoryRepository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _userAuthenticationAsync = userAuthenticationAsync ?? throw new ArgumentNullException(nameof(userAuthenticationAsync));
            _alarmLineFetchManager = alarmLineFetchManager ?? throw new ArgumentNullException(nameof(alarmLineFetchManager));
            _alarmRestUrl = alarmRestUrl ?? throw new ArgumentNullException(nameof(alarmRestUrl));
            _alarmStatisticsRepository = alarmStatisticsRepository ?? throw new ArgumentNullException(nameof(alarmStatisticsRepository));
            _alarmRepository = alarmRepository ?? throw new ArgumentNullException(nameof(alarmRepository));
            _fqidProvider = fqidProvider ?? throw new ArgumentNullException(nameof(fqidProvider));
            _alarmProcessor = alarmProcessor ?? throw new ArgumentNullException(nameof(alarmProcessor));
            _alarmSettingsRepository = alarmSettingsRepository ?? throw new ArgumentNullException(nameof(alarmSettingsRepository));
            _alarmSnapshotsRepository = alarmSnapshotsRepository ?? throw new ArgumentNullException(nameof(alarmSnapshotsRepository));
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException(nameof(alarmAuthorization));
            _soundManager = soundManager ?? throw new ArgumentNullException(nameof(soundManager));
            _alarmDefinitionsRepository = alarmDefinitionsRepository ?? throw new ArgumentNullException(nameof(alarmDefinitionsRepository));
            _alarmSecurityManager = alarmSecurityManager ?? throw new ArgumentNullException(nameof(alarmSecurityManager));
            _alarmSettingsConfig = alarmSettingsConfig ?? throw new ArgumentNullException(nameof(alarmSettingsConfig));
            _suppressAlarmManager = suppressAlarmManager ?? throw new ArgumentNullException(nameof(suppressAlarmManager));
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _disableAlarmManager = disableAlarmManager ?? throw new ArgumentNullException(nameof(disableAlarmManager));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
            _userIdTransformer = userIdTransformer ?? throw new ArgumentNullException(nameof(userIdTransformer));
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
            _sessionCacheManager = sessionCacheManager;
            _securityPermissionsManager = securityPermissionsManager ?? throw new ArgumentNullException(nameof(securityPermissionsManager));
            // Must follow the _alarmProcessor assignment, because the manager is built from that
            // field.
            _alarmMessageManager = new AlarmMessageManager(_alarmProcessor);

            // Must come after all fields are assigned: the ConfigureServices callback reads these
            // fields when Build runs it, and the HttpSys options callback reads the URL field.
            var builder = CreateWebHostBuilder();

            // Building here means registration and configuration errors surface at construction,
            // while the host only begins listening when Start runs.
            _webHost = builder.Build();
        }

        public void Start()
        {
            try
            {
                // The message manager is started before the host, so it is already running by the
                // time requests can arrive.
                _alarmMessageManager.Start();
                _webHost.Start();
            }
            catch (Exception e)
            {
                // A failure from either start is logged with the URL and the full exception text,
                // then rethrown unchanged so the caller still sees it; the success message below
                // is logged only when both starts return.
                _logger.LogError($"Starting Alarms REST API service on {_alarmRestUrl} failed: {e}");
                throw;
            }
            _logger.LogInformation($"Alarms REST API service started on {_alarmRestUrl}");
        }

        public void Stop()
        {
            _alarmMessageManager.Stop();
            // Stops the message manager first and then asks the host to stop, mirroring the start
            // order.
            _webHost?.StopAsync();
        }

        /// <summary>
        /// Assembles the host in three steps: HttpSys server options first, then the Startup class
        /// for the request pipeline, then registrations of this service's stored instances.
        /// </summary>
        private IWebHostBuilder CreateWebHostBuilder()
        {
            var builder = WebHost.CreateDefaultBuilder()
                .UseHttpSys(options =>
                {
                    options.AllowSynchronousIO = false;
                    // HttpSys performs no Windows authentication and lets every request through;
                    // authentication is left to the Bearer scheme that Startup registers.
                    options.Authentication.Schemes = AuthenticationSchemes.None;
                    options.Authentication.AllowAnonymous = true;
                    options.MaxConnections = null; // no throttling on the connection, default is null (For native sockets (like IIS/HttpSys) this impacts the queue size.
                    // 30,000,000 bytes is about 28.6 MiB; the server rejects request bodies larger
                    // than this.
                    options.MaxRequestBodySize = 30_000_000; // whole body in bytes (30 MB)
                    // The only listening address, taken from the constructor's alarmRestUrl.
                    options.UrlPrefixes.Add(_alarmRestUrl);
                })
                .UseStartup<Startup>();

            // AddSingleton with an instance registers it under the field's declared type, e.g.
            // _messageRepository under IAlarmMessageRepository. A controller that asks for the
            // interface therefore gets the very instance this service holds.
            builder.ConfigureServices(services =>
            {
                services.AddSingleton(_messageRepository);
                services.AddSingleton(_alarmHistoryRepository);
                services.AddSingleton(_logger);
                services.AddSingleton(_clientValidator);
                services.AddSingleton(_userAuthenticationAsync);
                services.AddSingleton(_alarmLineFetchManager);
                services.AddSingleton(_alarmStatisticsRepository);
                services.AddSingleton(_alarmRepository);
                services.AddSingleton(_fqidProvider);
                services.AddSingleton(_alarmProcessor);
                services.AddSingleton(_alarmSettingsRepository);
                services.AddSingleton(_alarmSnapshotsRepository);
                services.AddSingleton(_alarmAuthorization);
                services.AddSingleton(_soundManager);
                services.AddSingleton(_alarmDefinitionsRepository);
                services.AddSingleton(_alarmSecurityManager);
                services.AddSingleton(_alarmSettingsConfig);
                services.AddSingleton(_suppressAlarmManager);
                services.AddSingleton(_permissionManager);
                services.AddSingleton(_disableAlarmManager);
                services.AddSingleton(_configFilterManager);
                services.AddSingleton(_itemStatus);
                services.AddSingleton(_userIdTransformer);
                services.AddSingleton(_sessionCacheManager);
                services.AddSingleton(_securityPermissionsManager);
                // Startup.ConfigureServices registers these same two transient mappings as well.
                services.AddTransient<IHttpRequestHeaderReader, HttpRequestHeaderReader>();
                services.AddTransient<IRestApiAuthorization, RestApiAuthorization>();
            });
            return builder;
        }

        public void Dispose()
        {
            // Only the web host is disposed here; the message manager is stopped through Stop, not
            // by Dispose.
            _webHost.Dispose();
        }
    }
}
