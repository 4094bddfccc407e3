/*
 * Hosts the Events REST API on HttpSys, using domain services the caller already owns. The
 * constructor rejects any null dependency, stores each one, and builds the web host straight away.
 * The host's container receives those same instances as singletons, so controllers and the
 * services Startup registers share them with the caller. Start must be called before anything
 * listens on the URL prefix. Stop asks the host to shut down, and Dispose releases the host but
 * none of the injected services.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Corporate;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Clients;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Events.RestApi
{
    public sealed class EventsRestApiService : IDisposable
    {
        private readonly IEventRepository _eventRepository;
        private readonly IEventProcessor _eventProcessor;
        private readonly IEventTypeProvider _eventTypeProvider;
        private readonly IClientValidator _clientValidator;
        private readonly IVmoClient _vmoClient;
        private readonly ICommandServiceClient _commandServiceClient;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly ILogger _logger;
        private readonly IEventAuthorization _eventAuthorization;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly ILineFetchManager<EventFilter> _eventLineFetchManager;
        /// <summary>
        /// URL prefix that HttpSys listens on, also written into the start log messages; null is
        /// rejected in the constructor.
        /// </summary>
        private readonly string _prefix;
        /// <summary>
        /// Built once in the constructor and reused by Start, Stop and Dispose.
        /// </summary>
        private readonly IWebHost _webHost;
        private readonly IUserIdTransformer _userIdTransformer;
        private readonly ISecurityPermissionsManager _securityPermissionsManager;
        private readonly ISessionCacheManager _sessionCacheManager;

        public EventsRestApiService(
            IEventRepository eventRepository,
            IClientValidator clientValidator,
            ILogger logger,
            string prefix,
            IUserAuthenticationAsync userAuthenticationAsync,
            IEventProcessor eventProcessor,
            IEventTypeProvider eventTypeProvider,
            IVmoClient vmoClient,
            ICommandServiceClient commandServiceClient,
            IFullyQualifiedIdentifierProvider typeConverter,
            IEventAuthorization eventAuthorization,
            ILineFetchManager<EventFilter> eventLineFetchManager,
            IUserIdTransformer userIdTransformer,
            ISecurityPermissionsManager securityPermissionsManager,
            ISessionCacheManager sessionCacheManager)
        {
            // Each dependency is checked here, so a missing one fails at construction rather than
            // when a request first resolves it from the container.
            _eventRepository = eventRepository ?? throw new ArgumentNullException(nameof(eventRepository));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _userAuthenticationAsync =
                userAuthenticationAsync ?? throw new ArgumentNullException(nameof(userAuthenticationAsync));
            _prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
            _eventTypeProvider = eventTypeProvider ?? throw new ArgumentNullException(nameof(eventTypeProvider));
            _vmoClient = vmoClient ?? throw new ArgumentNullException(nameof(vmoClient));
            _commandServiceClient = commandServiceClient ?? throw new ArgumentNullException(nameof(commandServiceClient));
            _typeConverter = typeConverter ?? throw new ArgumentNullException(nameof(typeConverter));
            _eventAuthorization = eventAuthorization ?? throw new ArgumentNullException(nameof(eventAuthorization));
            _eventLineFetchManager = eventLineFetchManager ?? throw new ArgumentNullException(nameof(eventLineFetchManager));
            _userIdTransformer = userIdTransformer ?? throw new ArgumentNullException(nameof(userIdTransformer));
            _securityPermissionsManager = securityPermissionsManager ??
                                          throw new ArgumentNullException(nameof(securityPermissionsManager));
            _sessionCacheManager = sessionCacheManager ?? throw new ArgumentNullException(nameof(sessionCacheManager));

            // The ConfigureServices callback runs during Build and reads the fields above, so this
            // must stay after every assignment; moved earlier, AddSingleton would receive null
            // instances and fail.
            var webHostBuilder = CreateWebHostBuilder();
            _webHost = webHostBuilder.Build();
        }

        public void Start()
        {
            // Start is synchronous, so the server is listening when it returns. Any startup
            // failure is logged together with the prefix and then rethrown unchanged to the
            // caller.
            try
            {
                _webHost.Start();
            }
            catch (Exception ex)
            {
                _logger.LogError($"Starting Events REST API service on {_prefix} failed: {ex}");
                throw;
            }

            _logger.LogInformation("Events REST API service started on " + _prefix);
        }

        public void Stop()
        {
            // Asks the host to shut down; the host object stays allocated until Dispose.
            _webHost?.StopAsync();
        }

        private IWebHostBuilder CreateWebHostBuilder()
        {
            // Starts from ASP.NET Core's default builder, which supplies configuration and
            // logging, and replaces the server with HttpSys bound to _prefix.
            IWebHostBuilder webHostBuilder = WebHost.CreateDefaultBuilder()
                .UseHttpSys(options =>
                {
                    //Set synchronous IO to false so async IO can be used. This is default in IIS, but needs
                    // to be set explicitly for HttpSys.

                    // With sync io we get a lot of System.ObjectDisposedException and
                    // System.OperationCanceledExceptions. It seems as middle warrant AddMvc() tries a lot of sync io.

                    options.AllowSynchronousIO = false;
                    // HttpSys performs no Windows authentication and lets every request through;
                    // authentication is left to the Bearer scheme that Startup registers.
                    options.Authentication.Schemes = AuthenticationSchemes.None;
                    options.Authentication.AllowAnonymous = true;
                    // Null makes HttpSys use the machine-wide connection limit instead of one set
                    // here.
                    options.MaxConnections = null;

                    // 30,000,000 bytes is roughly 28.6 MiB per request body.
                    options.MaxRequestBodySize = 30000000; // In bytes, null = unlimited
                    options.UrlPrefixes.Add(_prefix);
                })
                .UseStartup<Startup>()
                .ConfigureServices(services =>
                {
                    services.AddSingleton(_logger);
                    services.AddSingleton(_eventRepository);
                    services.AddSingleton(_clientValidator);
                    services.AddSingleton(_userAuthenticationAsync);
                    services.AddSingleton(_eventProcessor);
                    services.AddSingleton(_eventTypeProvider);
                    services.AddSingleton(_vmoClient);
                    services.AddSingleton(_commandServiceClient);
                    services.AddSingleton(_typeConverter);
                    services.AddSingleton(_eventAuthorization);
                    services.AddSingleton(_eventLineFetchManager);
                    services.AddSingleton(_userIdTransformer);
                    services.AddSingleton(_securityPermissionsManager);
                    services.AddSingleton(_sessionCacheManager);

                    // Transient helpers for reading request headers and checking REST API
                    // authorization; Startup registers the same pair.
                    services.AddTransient<IHttpRequestHeaderReader, HttpRequestHeaderReader>();
                    services.AddTransient<IRestApiAuthorization, RestApiAuthorization>();
                });
            return webHostBuilder;
        }

        public void Dispose()
        {
            // Only the host is disposed; the injected services stay owned by whoever passed them
            // in.
            _webHost.Dispose();
        }
    }
}
