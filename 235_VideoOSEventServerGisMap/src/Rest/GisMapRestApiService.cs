/*
 * Hosts the GisMap REST API on HTTP.sys inside the event server. The constructor checks its
 * dependencies and builds an ASP.NET Core web host that uses GisMapRestApiStartup, but it does not
 * start that host. The objects passed in are registered as singletons, so controllers receive the
 * same instances the server already uses. Start opens the listener on the configured URL prefix,
 * Stop requests shutdown, and Dispose releases the host.
 */
using System;

using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.DB;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.Common.UserAuthentication;
using VideoOS.LogServer.Communication;
using VideoOS.Platform;

namespace VideoOS.EventServer.GisMap.Rest
{
    public class GisMapRestApiService : IRestApiService, IDisposable
    {
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private readonly IClientValidator _clientValidator;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly IServiceContainer _serviceContainer;
        private readonly IDrarivelItemClusteringService _drarivelItemClusteringService;
        private readonly IWebHost _webHost;
        private readonly string _restApiUrlPrefix;

        public GisMapRestApiService(string restApiUrlPrefix, Microsoft.Extensions.Logging.ILogger logger, IClientValidator clientValidator, IUserAuthenticationAsync userAuthenticationAsync, IServiceContainer serviceContainer, IDrarivelItemClusteringService drarivelItemClusteringService)
        {
            // Must be assigned before the builder is created and built below, because the HTTP.sys
            // options add this prefix.
            _restApiUrlPrefix = restApiUrlPrefix;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _userAuthenticationAsync = userAuthenticationAsync ?? throw new ArgumentNullException(nameof(userAuthenticationAsync));
            _serviceContainer = serviceContainer ?? throw new ArgumentNullException(nameof(serviceContainer));
            _drarivelItemClusteringService = drarivelItemClusteringService ?? throw new ArgumentNullException(nameof(drarivelItemClusteringService));

            var builder = CreateWebHostBuilder();

            // Built here so the host already exists for Start, Stop and Dispose as soon as the
            // service is constructed.
            _webHost = builder.Build(); 
        }

        private IWebHostBuilder CreateWebHostBuilder()
        {
            var builder = WebHost.CreateDefaultBuilder();

            builder.UseHttpSys(options =>
            {
                options.AllowSynchronousIO = false;
                // No Windows authentication scheme is negotiated at the HTTP.sys level, which
                // leaves authentication to the bearer handler configured in the startup class.
                options.Authentication.Schemes = AuthenticationSchemes.None;
                options.Authentication.AllowAnonymous = true;
                // Null leaves the connection limit to HTTP.sys's own setting; request bodies above
                // 30,000,000 bytes are refused.
                options.MaxConnections = null;
                options.MaxRequestBodySize = 30_000_000;
                options.UrlPrefixes.Add(_restApiUrlPrefix);
            });

            builder.UseStartup<GisMapRestApiStartup>();

            builder.ConfigureServices(services =>
            {
                // Caller-created instances become singletons shared by every request, and DI
                // constructs the one ComponentFactory from the registered container.
                services
                    .AddSingleton<IClientValidator>(_clientValidator)
                    .AddSingleton(_logger)
                    .AddSingleton(_userAuthenticationAsync)
                    .AddSingleton(_serviceContainer)
                    .AddSingleton(_drarivelItemClusteringService)
                    .AddSingleton<IComponentFactory, ComponentFactory>();
            });

            return builder;
        }

        public void Start()
        {
            try
            {
                _webHost.Start();
            }
            catch (Exception ex)
            {
                _logger.LogError($"Starting GisMap REST API service on {_restApiUrlPrefix} failed: {ex}");
                // Rethrown after logging so the caller learns the listener did not start; the
                // success message is written only when Start did not throw.
                throw;
            }
            _logger.LogInformation("GisMap REST API service started on " + _restApiUrlPrefix);
        }

        public void Stop()
        {
            // The task returned by StopAsync is not awaited, so Stop returns before the host has
            // finished stopping.
            _webHost?.StopAsync();
        }

        public void Dispose()
        {
            _webHost?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
