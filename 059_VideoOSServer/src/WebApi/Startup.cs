/*
 * Builds the OWIN pipeline for the server's Web API. Configuration creates a fresh
 * HttpConfiguration with attribute routes, global filters and replaced services. It then registers
 * middleware in this order: exception logging, JWT bearer authentication, scope validation and
 * finally Web API itself, and OWIN runs them in that order for each request. The HttpConfiguration
 * is held in a static field so that a Startup instance's Dispose can release it.
 */
using System;


using System.Web.Http;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;

using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Extensions.Logging;
using Owin;

using VideoOS.Common.Integration.WebApi;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Server.Properties;

namespace VideoOS.Server.WebApi
{
#pragma warning disable SA1200
    internal sealed class Startup : IDisposable
    {
        /// <summary>
        /// Static and shared: each Configuration call replaces it, and disposing any Startup
        /// instance disposes it and clears it for all.
        /// </summary>
        private static HttpConfiguration _config;

        public static void Configuration(IAppBuilder appBuilder, IServerConfig config, WebApiStatus webApiStatus)
        {
            if (appBuilder == null)
            {
                throw new ArgumentNullException("appBuilder");
            }

            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            _config = new HttpConfiguration();
            _config.MapHttpAttributeRoutes();
            _config.Filters.Add(new ServerExceptionFilter());

            _config.Filters.Add(new VideoOS.Common.Integration.WebApi.ValidateModelAttribute());
            // With AuthorizeAttribute added as a global filter, every action requires an
            // authenticated principal; the JWT middleware registered below supplies that
            // principal.
            _config.Filters.Add(new AuthorizeAttribute());

            // Setup custom dependency injection
            _config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerActivator), new ControllerActivator());
            _config.Services.Replace(typeof(System.Web.Http.ExceptionHandling.IExceptionHandler), new GlobalExceptionHandler());
            // Routes each unhandled controller exception to a logger named WebApi through
            // ServerUnhandledExceptionLogger.
            _config.Services.Replace(typeof(System.Web.Http.ExceptionHandling.IExceptionLogger), new ServerUnhandledExceptionLogger(Server.DebugLoggerFactory.CreateLogger("WebApi")));
            _config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new LoadableControllerTypeResolver());

            // Setup authentication
            var authorizationServerAddress = config.WebApiConfig.AuthorizationServerUri.ToString();

            // Add message handler
            _config.MessageHandlers.Add(new CompressionMessageHandler());

            // Add exception logging
            appBuilder.Use(typeof(ExceptionLoggerMiddleware), Server.DebugLoggerFactory.CreateLogger(("WebApi")), webApiStatus);

            // Tokens whose audience is not exactly management fail validation.
            TokenValidationParameters tokenValidationParameters = new TokenValidationParameters
            {
                ValidateAudience = true,
                ValidAudience = "management",
            };

            // The handler receives the authorization server address taken from config and the
            // server's shutdown token.
            JwtBearerAuthenticationOptions jwtOptions = new JwtBearerAuthenticationOptions
            {
                TokenValidationParameters = tokenValidationParameters,
                TokenHandler = new JwtSecurityTokenHandlerWithConfigurationManager(
                    authorizationServerAddress,
                    config.WebApiConfig.SecuredServer,
                    false,
                    50,
                    3,
                    Server.DebugLoggerFactory.CreateLogger(("WebApi")),
                    Resources.StatusWaitForIdpServer,
                    Server.Instance.ShutdownToken)
            };

            // Authentication is registered before scope validation and Web API, so a principal
            // already exists when the scope check and the Authorize filter inspect it. Reordering
            // these calls would break that.
            appBuilder.UseJwtBearerAuthentication(jwtOptions);

            // Demands the management scope on top of the audience check above.
            appBuilder.Use(typeof(ScopeValidationMiddleware), Server.DebugLoggerFactory.CreateLogger(("WebApi")), new ScopeValidationOptions
            {
                RequiredScope = "management"
            });

            // Register WebAPI at the end of configuration
            appBuilder.UseWebApi(_config);
        }

        private bool disposedValue;

        /// <summary>
        /// Standard dispose pattern. disposedValue is tracked per instance but _config is shared,
        /// so only the first instance disposed while _config is set actually releases it.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_config != null)
                    {
                        _config.Dispose();
                        _config = null;
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
