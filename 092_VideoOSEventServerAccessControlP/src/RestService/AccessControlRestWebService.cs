/*
 * Hosts the access control REST API on HTTP.sys at a URL prefix supplied by the caller. The
 * constructor checks its dependencies and builds the web host right away. During that build, the
 * exact instances it was given are placed into the host's container as singletons, so controllers
 * and middleware use the same logger, validators, service implementation, counter and session
 * cache as the code that created this object. Start begins listening, logs the result, and
 * rethrows any failure. Stop requests a shutdown, and Dispose releases the host, which is built
 * only once.
 */
using System;
using System.Threading;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.AccessControl.Plugin.SoapService;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService
{
    public class AccessControlRestWebService : IRestApiService, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IClientValidator _clientValidator;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly AccessControlServiceImplementation _accessControlServiceImplementation;
        private readonly IPerformanceCounter _accessControlRequestsPerSec;
        private readonly ISessionCacheManager _sessionCacheManager;
        private readonly IWebHost _webHost;
        private readonly string _restApiUrlPrefix;

        public AccessControlRestWebService(string restApiUrlPrefix,
            ILogger logger,
            IClientValidator clientValidator,
            IUserAuthenticationAsync userAuthenticationAsync,
            AccessControlServiceImplementation accessControlServiceImplementation,
            IPerformanceCounter accessControlRequestsPerSec,
            ISessionCacheManager sessionCacheManager)
        {
            // The fields must all be assigned before CreateWebHostBuilder runs, because its
            // callbacks read them. The prefix is the only argument not null-checked here.
            _restApiUrlPrefix = restApiUrlPrefix;
            _logger = logger ?? throw new ArgumentNullException("logger");
            _clientValidator = clientValidator ?? throw new ArgumentNullException("clientValidator");
            _userAuthenticationAsync = userAuthenticationAsync ?? throw new ArgumentNullException("userAuthenticationAsync");
            _accessControlServiceImplementation = accessControlServiceImplementation ?? throw new ArgumentNullException("accessControlServiceImplementation");
            _accessControlRequestsPerSec = accessControlRequestsPerSec ?? throw new ArgumentNullException("accessControlRequestsPerSec");
            _sessionCacheManager = sessionCacheManager ?? throw new ArgumentNullException("sessionCacheManager");

            // Build runs the UseHttpSys and ConfigureServices callbacks. Any field they capture
            // must already be set at this point.
            var webHostBuilder = CreateWebHostBuilder();
            _webHost = webHostBuilder.Build();
        }

        private IWebHostBuilder CreateWebHostBuilder()
        {
            var webHostBuilder = WebHost.CreateDefaultBuilder();

            webHostBuilder.UseHttpSys(options =>
            {
                options.AllowSynchronousIO = false;
                // HTTP.sys does no Windows authentication and lets anonymous requests through. The
                // Bearer scheme configured in AccessControlRestApiStartup then decides who the
                // caller is.
                options.Authentication.Schemes = AuthenticationSchemes.None;
                options.Authentication.AllowAnonymous = true;
                // With null, the connection limit is left to the HTTP.sys default instead of a
                // value set here.
                options.MaxConnections = null;
                // Request bodies are limited to 30,000,000 bytes, about 30 MB.
                options.MaxRequestBodySize = 30000000;
                // The host listens only on the prefix given to the constructor.
                options.UrlPrefixes.Add(_restApiUrlPrefix);
            })
            .UseStartup<AccessControlRestApiStartup>()
            .ConfigureServices(services => // We inject some services into the DI container here instead of trying to utilize the configureServices from the RestApiStartup-class.
            {
                // These are registered as existing instances, so anything resolved from the host
                // receives the same objects the caller holds, not newly built ones.
                services.AddSingleton<ILogger>(_logger);
                services.AddSingleton<IClientValidator>(_clientValidator);
                services.AddSingleton<IUserAuthenticationAsync>(_userAuthenticationAsync);
                services.AddSingleton<AccessControlServiceImplementation>(_accessControlServiceImplementation);
                services.AddSingleton<IPerformanceCounter>(_accessControlRequestsPerSec);
                services.AddSingleton<ISessionCacheManager>(_sessionCacheManager);
            });

            return webHostBuilder;
        }

        public void Start()
        {
            try
            {
                // Start binds to the URL prefix. If that fails, the prefix and the exception are
                // logged, and the original exception is rethrown to the caller.
                _webHost.Start();
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format("Starting Access Control REST API service on {0} failed: {1}", _restApiUrlPrefix, e));
                throw;
            }

            _logger.LogInformation("Access Control REST API service started on " + _restApiUrlPrefix);
        }

        public void Stop()
        {
            // The task returned by StopAsync is not awaited, so Stop returns before the host has
            // finished shutting down.
            _webHost?.StopAsync(default(CancellationToken));
        }

        public void Dispose()
        {
            // Disposing the host releases its HTTP.sys listener and container. SuppressFinalize
            // follows the standard IDisposable pattern.
            _webHost?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
