/*
 * Runs an ASP.NET Core web host on HTTP.sys at the URL prefix given to the constructor. The
 * constructor checks every dependency and builds the host at once, handing the caller's own
 * instances to it as singletons, so whatever the host resolves shares state with the rest of the
 * server. Start starts that host and logs the outcome, Stop asks it to stop, and Dispose releases
 * it. The host is built only once, and all three act on that one instance.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.Common.UserAuthentication;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Common.Infrastructure.Clients;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.EventServer.Common.Domain.UserValidation;

namespace VideoOS.EventServer.Maps.SoapApi
{
    /// <summary>
    /// The maps SOAP API (MapServiceToken2): map elements and map plug-in items for a token-checked
    /// user, hosted beside the maps status SOAP API in the same way.
    /// </summary>
    public sealed class MapsSoapApiService : IRestApiService, IDisposable
    {
        /// <summary>
        /// Create MapsSoapApiService instance
        /// </summary>
        public MapsSoapApiService(IClientValidator clientValidator,
            ILogger logger,
            string prefix,
            IUserAuthenticationAsync userAuthenticationAsync,
            IUserAuthentication userAuthentication,
            IVmoClient vmoClient,
            IVisualElementManager visualElementManager,
            IMapPlugInManager mapPlugInManager,
            ISessionCacheManager sessionCacheManager,
            IPerformanceCounter mapRequestsPerSecPerformanceCounter,
            IFullyQualifiedIdentifierProvider fqidProvider)
        {
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _userAuthenticationAsync = userAuthenticationAsync ?? throw new ArgumentNullException(nameof(userAuthenticationAsync));
            _userAuthentication = userAuthentication ?? throw new ArgumentNullException(nameof(userAuthentication));
            _prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
            _vmoClient = vmoClient ?? throw new ArgumentNullException(nameof(vmoClient));
            _visualElementManager = visualElementManager ?? throw new ArgumentNullException(nameof(visualElementManager));
            _mapPlugInManager = mapPlugInManager ?? throw new ArgumentNullException(nameof(mapPlugInManager));
            _sessionCacheManager = sessionCacheManager ?? throw new ArgumentNullException(nameof(sessionCacheManager));
            _mapRequestsPerSecPerformanceCounter = mapRequestsPerSecPerformanceCounter ?? throw new ArgumentNullException(nameof(mapRequestsPerSecPerformanceCounter));
            _fqidProvider = fqidProvider ?? throw new ArgumentNullException(nameof(fqidProvider));
            // This must come after every assignment above, because the delegates in
            // CreateWebHostBuilder read this instance's fields when the host is built.
            IWebHostBuilder webHostBuilder = CreateWebHostBuilder();
            _webHost = webHostBuilder.Build();
        }

        /// <summary>
        /// Cached LoggerMessage delegates parse their template once here instead of on every call;
        /// both events carry the name Start, with event ids 1 and 2.
        /// </summary>
        private static readonly Action<ILogger, string, Exception> _startupFailedLog = LoggerMessage.Define<string>(LogLevel.Error, new EventId(1, nameof(Start)), "Starting MAPS SOAP API service on {Prefix} failed");
        private static readonly Action<ILogger, string, Exception> _serviceStartedLog = LoggerMessage.Define<string>(LogLevel.Information, new EventId(2, nameof(Start)), "MAPS SOAP API service started on {Prefix}");

        /// <summary>
        /// Start service
        /// </summary>
        public void Start()
        {
            try
            {
                _webHost.Start();
            }
            catch (Exception ex)
            {
                // The failure is logged with the prefix and then rethrown unchanged, so the caller
                // still sees why the host could not start, and the started message is not written.
                _startupFailedLog(_logger, _prefix, ex);
                throw;
            }

            _serviceStartedLog(_logger, _prefix, null);
        }

        /// <summary>
        /// Stop service
        /// </summary>
        public void Stop()
        {
            // Stop returns without waiting for the task that StopAsync hands back.
            _webHost?.StopAsync();
        }

        private IWebHostBuilder CreateWebHostBuilder()
        {
            IWebHostBuilder webHostBuilder = WebHost.CreateDefaultBuilder();
            webHostBuilder.UseHttpSys(options =>
            {
                // Synchronous reads and writes of request and response bodies are refused, so
                // handlers must use the async stream APIs.
                options.AllowSynchronousIO = false;
                // HTTP.sys does no Windows authentication and lets every request through; any
                // check of the caller is left to the application, which gets VmoTokenValidation
                // and the client validator from the container below.
                options.Authentication.Schemes = AuthenticationSchemes.None;
                options.Authentication.AllowAnonymous = true;
                // Null leaves the connection limit to HTTP.sys's machine-wide setting instead of
                // fixing one here.
                options.MaxConnections = null;
                // Request bodies are capped at 30,000,000 bytes; larger ones are refused.
                options.MaxRequestBodySize = 30000000;
                options.UrlPrefixes.Add(_prefix);
            });

            webHostBuilder.UseStartup<Startup>();

            webHostBuilder.ConfigureServices(services =>
            {
                // Instances are registered, not types, so the host's services use the very objects
                // the server holds. ILogger goes in under the non-generic interface, and
                // VmoTokenValidation is the one object created here, from the logger and both user
                // authentication services.
                services.AddSingleton<ILogger>(_logger)
                    .AddSingleton(_clientValidator)
                    .AddSingleton(_userAuthenticationAsync)
                    .AddSingleton(_vmoClient)
                    .AddSingleton(_visualElementManager)
                    .AddSingleton(_mapPlugInManager)
                    .AddSingleton<VmoTokenValidation>(new VmoTokenValidation(_logger, _userAuthentication, _userAuthenticationAsync))
                    .AddSingleton(_sessionCacheManager)
                    .AddSingleton(_mapRequestsPerSecPerformanceCounter)
                    .AddSingleton(_fqidProvider);
            });

            return webHostBuilder;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            _webHost.Dispose();
        }

        private readonly IClientValidator _clientValidator;
        private readonly IVmoClient _vmoClient;
        private readonly ILogger _logger;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        /// <summary>
        /// Used only to construct the VmoTokenValidation registered with the host.
        /// </summary>
        private readonly IUserAuthentication _userAuthentication;
        private readonly string _prefix;
        private readonly IWebHost _webHost;
        private readonly IVisualElementManager _visualElementManager;
        private readonly IMapPlugInManager _mapPlugInManager;
        private readonly ISessionCacheManager _sessionCacheManager;
        private readonly IPerformanceCounter _mapRequestsPerSecPerformanceCounter;
        private readonly IFullyQualifiedIdentifierProvider _fqidProvider;
    }
}
