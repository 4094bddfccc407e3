/*
 * Hosts the maps REST API in its own ASP.NET Core web host over HTTP.sys at the given URL prefix.
 * The constructor checks its dependencies and builds the host at once. Start then starts the host,
 * logging and rethrowing a failure; Stop requests shutdown; Dispose releases the host. The logger,
 * client validator, user authentication and visual element manager are registered in the host's
 * container as singletons, so the request pipeline set up by Startup resolves these same
 * instances.
 */
using System;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Clients;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.RestApi
{
    /// <summary>
    /// The maps REST API (/rest/maps/v1/): the maps and the visual items on a map that a bearer
    /// token's user may see, read through the visual element manager; hosted as the maps SOAP API is.
    /// </summary>
    public sealed class MapsRestApiService : IRestApiService, IDisposable
    {
        /// <summary>
        /// The VMO client and the FQID provider are not needed by the read-only routes.
        /// </summary>
        public MapsRestApiService(IClientValidator clientValidator,
            ILogger logger,
            string prefix,
            IUserAuthenticationAsync userAuthenticationAsync,
            IVmoClient vmoClient,
            IVisualElementManager visualElementManager,
            IFullyQualifiedIdentifierProvider fqidProvider)
        {
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
            _userAuthenticationAsync = userAuthenticationAsync ?? throw new ArgumentNullException(nameof(userAuthenticationAsync));
            _visualElementManager = visualElementManager ?? throw new ArgumentNullException(nameof(visualElementManager));
            // Building the host in the constructor makes a configuration error surface at
            // construction rather than at Start.
            _webHost = CreateWebHostBuilder().Build();
        }

        public void Start()
        {
            try
            {
                _webHost.Start();
            }
            catch (Exception ex)
            {
                _logger.LogError($"Starting Maps REST API service on {_prefix} failed: {ex}");
                // The failure is logged with its prefix, then rethrown with its original stack.
                throw;
            }

            _logger.LogInformation("Maps REST API service started on " + _prefix);
        }

        public void Stop()
        {
            // The task returned by StopAsync is not awaited, so Stop returns before the host has
            // finished stopping.
            _webHost?.StopAsync();
        }

        private IWebHostBuilder CreateWebHostBuilder()
        {
            return WebHost.CreateDefaultBuilder()
                .UseHttpSys(options =>
                {
                    options.AllowSynchronousIO = false;
                    // HTTP.sys performs no Windows authentication and admits anonymous requests,
                    // leaving authentication to the bearer scheme that the controller requires.
                    options.Authentication.Schemes = AuthenticationSchemes.None;
                    options.Authentication.AllowAnonymous = true;
                    // Null leaves the connection limit to HTTP.sys's machine-wide setting.
                    options.MaxConnections = null;
                    // Request bodies are capped at 30,000,000 bytes, about 28.6 MiB.
                    options.MaxRequestBodySize = 30000000;
                    options.UrlPrefixes.Add(_prefix);
                })
                .UseStartup<Startup>()
                .ConfigureServices(services =>
                {
                    // The host's services receive the very instances passed to this service, not
                    // new ones.
                    services.AddSingleton(_logger);
                    services.AddSingleton(_clientValidator);
                    services.AddSingleton(_userAuthenticationAsync);
                    services.AddSingleton(_visualElementManager);
                });
        }

        public void Dispose()
        {
            // Dispose releases the host built in the constructor; it does not call Stop itself.
            _webHost.Dispose();
        }

        private readonly IClientValidator _clientValidator;
        private readonly ILogger _logger;
        private readonly string _prefix;
        private readonly IUserAuthenticationAsync _userAuthenticationAsync;
        private readonly IVisualElementManager _visualElementManager;
        private readonly IWebHost _webHost;
    }
}
