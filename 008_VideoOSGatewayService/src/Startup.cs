/*
 * Registers the gateway's services for dependency injection and builds its HTTP pipeline.
 * ConfigureServices routes logging through NLog, appends a configured folder to the process PATH,
 * and registers mostly singletons for WebRTC, tokens, address resolution, commands and WebSocket
 * handlers. It also sets up YARP with an initially empty in-memory provider plus the ReverseProxy
 * configuration section, and adds the background service that later fills in the event server
 * clusters. Configure orders the middleware: forwarded headers, optional HTTPS redirect and CORS,
 * routing, authorization, WebSockets, then controller and reverse-proxy endpoints. CORS:Enabled is
 * read in both methods, so CORS services are registered whenever the middleware is added.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;
using Yarp.ReverseProxy.Configuration;
using VideoOS.GatewayService.Common.Token;
using VideoOS.GatewayService.Command;
using VideoOS.GatewayService.Helpers;
using VideoOS.Common.EnvironmentServices;
using VideoOS.WebRTC;
using VideoOS.WebRTC.Helpers;
using VideoOS.GatewayService.Utilities.Oem;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.GatewayService.Common;
using VideoOS.GatewayService.Session;
using VideoOS.WebRTC.Websocket;
using VideoOS.Common.WebSockets;
using VideoOS.GatewayService.WebSocketProxy;

namespace VideoOS.GatewayService
{
    /// <summary>
    /// This class configures services and also defines the startup configuration for the application when the Kestrel 
    /// server receives a request.
    /// </summary>
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        /// <summary>
        /// Configures services.
        /// Dependency Injection (DI).
        /// </summary>
        /// <param name="services"></param>
        public void ConfigureServices(IServiceCollection services)
        {
            // Loads the NLog rules from nlog.config before the provider below is created, so that
            // provider logs by those rules.
            NLog.LogManager.LoadConfiguration("nlog.config");

            #pragma warning disable CA1416
            // #0: Setup NLog...
            var nLogLoggerProvider = new NLogLoggerProvider();
            // The callback adds the provider to the builder, so ASP.NET Core logging is routed
            // through NLog.
            services.AddLogging(cp =>
            {
                cp.AddProvider(nLogLoggerProvider);
                nLogLoggerProvider.CreateLogger(typeof(Startup).FullName);
            });
            #pragma warning restore CA1416
            // #1: Init from appsettings.xyz.json files.
            services.AddControllers();
            services.AddSingleton<IConfiguration>(Configuration);

            // #2: WebRTC
            // ISIPSorcerySourceFactory is a factory that has no state of its own.
            services.AddSingleton<ISIPSorcerySourceFactory, SIPSorcerySourceFactory>();

            // Singleton instance required due to local configuration cache.
            services.AddSingleton<WebRTC.Helpers.IConfigurationProvider, Helpers.ConfigurationProvider>();

            // ICodecCache, is a local codec cache for playback. One Camera is connected (Has internal locking).
            services.AddSingleton<ICodecCache, CodecCache>();

            // Extend the DLL search path of the process.
            var dllSearchPath = Configuration.GetValue<string>("GatewayConfigurations:DllSearchPath");
            // Appends with a ';' separator for this process only. With PATH "C:\bin" and
            // DllSearchPath "D:\dlls", the result is "C:\bin;D:\dlls"; a missing setting appends
            // just ';'. This runs while the host is built, before Main resolves any service.
            Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + ";" + dllSearchPath, EnvironmentVariableTarget.Process);

            // ISessionHandler. Wraps and overrides Dispose.
            services.AddSingleton<WebRTC.ISessionHandler>(x => new WebRTC.SessionHandler(
                x.GetRequiredService<WebRTC.Helpers.IConfigurationProvider>(),
                x.GetRequiredService<ISIPSorcerySourceFactory>(),
                x.GetRequiredService<ICodecCache>(),
                x.GetRequiredService<ILoggerFactory>()));

            // #3: GatewayServices
            // Secret handler
            services.AddSingleton<ISecretHandlerCheckExt, SecretHandlerCheckExt>();
            services.AddSingleton<VideoOS.Common.Crypto.ISecretProvider, VmsSecretProvider>();
            services.AddSingleton<IDataLocation, DataLocationProvider>();
            services.AddSingleton<ITokenCacheFactory, TokenCacheFactory>();
            services.AddSingleton<IVmsAddressResolver, VmsAddressResolver>();

            // Transient: each consumer that asks for IFileSystemWatcher gets its own instance,
            // unlike the singletons around it.
            services.AddTransient<IFileSystemWatcher, FileSystemWatcher>();

            // One shared token provider. Main starts it before the host runs, and both the events
            // WebSocket factory and the dynamic proxy service draw tokens from this same instance.
            services.AddSingleton<IVmsTokenProvider, VmsTokenProvider>();

            // #4: OEM-Services.
            services.AddSingleton<IGatewayServiceOemResource, GatewayServiceOemResource>();

            // #5: HTTP Clients.
            services.AddSingleton<IHttpClientFactory, HttpClientFactory>();

            // #6: Context (aka: request) utilities.
            services.AddSingleton<IHttpContextUtilities, HttpContextUtilities>();

            // #7: PribeZo provider
            services.AddSingleton<IPribeZoProvider, PribeZoProvider>();

            // #8: Session handler
            services.AddSingleton<Session.ISessionHandler>(x => new Session.SessionHandler(
                x.GetRequiredService<ILoggerFactory>()));

            // #9: Command Service.
            services.AddSingleton<ICommandExecuter, CommandExecuter>();

            // #10: Websocket connection handlers
            services.AddSingleton<IOnvifSignalingConnectionHandler, OnvifSignalingConnectionHandler>();
            // The events endpoint (/ws/events/v1) relays each client to the event server.
            services.AddSingleton<IWebSocketConnectionHandler>(x => new WebSocketConnectionHandler<string, string>(
                new WebSocketConnectionFactory<string, string>(x.GetRequiredService<ILogger<WebSocketConnection<string, string>>>()),
                new EventsProxyMessageProcessorFactory(x.GetRequiredService<IVmsTokenProvider>(), x.GetRequiredService<IVmsAddressResolver>(), x.GetRequiredService<ILoggerFactory>()),
                x.GetRequiredService<ILogger<WebSocketConnectionHandler<string, string>>>()));

            // #11: Reverse Proxy
            var proxy = services.AddReverseProxy();
            // Registers YARP's InMemoryConfigProvider with no routes or clusters.
            // DynamicProxyConfigurationService receives that provider and replaces its contents
            // with the eventserver and eventservermsg clusters once the address resolves, about 30
            // seconds after start at the earliest.
            proxy.LoadFromMemory(Array.Empty<RouteConfig>(), Array.Empty<ClusterConfig>());
            // Routes and clusters from the ReverseProxy section are added as a second, separate
            // configuration source alongside the in-memory one.
            proxy.LoadFromConfig(Configuration.GetSection("ReverseProxy"));

            // #12: CORS
            if (Configuration.GetValue<bool>("CORS:Enabled"))
            {
                // CORS services are registered only when enabled, matching the same check before
                // UseCors in Configure.
                services.AddCors();
            }

            // #13: Dynamic Configuration
            services.AddHostedService<HostedServices.DynamicProxyConfigurationService>();
        }

        /// <summary>
        /// Specifies additional configuration on the server.
        /// Configures the request pipeline. The HTTP middleware.
        /// Setup to handle additional:
        ///     #8: CORS
        ///     #9: WebSocket
        /// </summary>
        /// <param name="app"></param>
        /// <param name="env"></param>
        /// <param name="logger"></param>
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, ILogger<Startup> logger)
        {
            logger.LogDebug("Configure application");

            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            // Placed first so that later middleware, including the HTTPS redirect, sees the client
            // address and scheme taken from X-Forwarded-For and X-Forwarded-Proto.
            app.UseForwardedHeaders(new ForwardedHeadersOptions
            {
                ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto
            });

            logger.LogInformation("UseHttpsRedirect: " + Configuration.GetValue<bool>("ApiGateway:UseHttpsRedirect").ToString());
            // A missing ApiGateway:UseHttpsRedirect key reads as false, so redirection is then
            // skipped.
            if (Configuration.GetValue<bool>("ApiGateway:UseHttpsRedirect"))
            {
                logger.LogDebug("Using HTTPSRedirection");
                app.UseHttpsRedirection();
            }

            logger.LogInformation("Use CORS: " + Configuration.GetValue<bool>("CORS:Enabled").ToString());
            if (Configuration.GetValue<bool>("CORS:Enabled"))
            {
                logger.LogDebug("Using CORS");
                try
                {
                    app.UseCors(options =>
                    {
                        // Each setting is a comma-separated list split without trimming.
                        // "GET,POST" gives GET and POST, "GET, POST" keeps a leading space on the
                        // second item, and a missing setting gives an empty list.
                        var allowedOrigins = Configuration.GetValue<string>("CORS:Access-Control-Allow-Origin")?.Split(",") ?? Array.Empty<string>();
                        var allowedHeaders = Configuration.GetValue<string>("CORS:Access-Control-Allow-Headers")?.Split(",") ?? Array.Empty<string>();
                        var allowedMethods = Configuration.GetValue<string>("CORS:Access-Control-Allow-Methods")?.Split(",") ?? Array.Empty<string>();
                        logger.LogDebug($"Setting up cores allowedOrigins:{string.Join(";", allowedOrigins)} allowedheaders:{string.Join(";", allowedHeaders)} allowedmethods:{string.Join(";", allowedMethods)}");
                        options.WithOrigins(allowedOrigins)
                            .WithHeaders(allowedHeaders)
                            .WithMethods(allowedMethods);
                    });
                }
                catch (Exception e)
                {
                    // A failure here is logged, and the pipeline goes on being built without the
                    // CORS step.
                    logger.LogError("Failed to setup CORS", e);
                }
            }

            // UseRouting comes before UseAuthorization and UseEndpoints so the matched endpoint is
            // known when authorization runs.
            app.UseRouting();

            app.UseAuthorization();

            // WebSocket support is added before the endpoints so that upgrade requests reaching
            // controllers can be accepted.
            app.UseWebSockets();

            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
                // Controllers and proxy routes share one endpoint table, which includes the
                // configuration-file routes and any in-memory ones once they are set.
                endpoints.MapReverseProxy();
            });
        }
    }
}
