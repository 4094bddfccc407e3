/*
 * Builds the OWIN pipeline for the recorder's Web API. OWIN middleware runs in the order it is
 * registered. First comes exception logging, then JWT bearer authentication requiring the
 * "recorder" audience, then scope validation requiring the "recorder" scope, and last the Web API
 * itself. The HttpConfiguration sets up attribute routing, global model-validation and authorize
 * filters, replacement services and a compression handler. It is held in a static field, so
 * disposing any Startup instance disposes the configuration from the most recent Configuration
 * call.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Http.Filters;

using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security.Jwt;

using Owin;

using VideoOS.Common.Integration.WebApi;
using VideoOS.IdentityServer.Common.Handlers;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Telemetry;
using System.Web.Http.ExceptionHandling;

namespace VideoOS.Recorder.WebApi
{
    internal sealed class Startup : IDisposable
    {
        /// <summary>
        /// Static, and overwritten on every Configuration call. Dispose releases whichever
        /// configuration was set last.
        /// </summary>
        private static HttpConfiguration _config;
        private bool disposedValue;

        public static void Configuration(IAppBuilder appBuilder, IRecorderConfig recorderConfig, ILogger log, WebApiStatus webApiStatus)
        {
            if (appBuilder == null)
            {
                throw new ArgumentNullException(nameof(appBuilder));
            }
            if (recorderConfig == null)
            {
                throw new ArgumentNullException(nameof(recorderConfig));
            }
            if (log == null)
            {
                throw new ArgumentNullException(nameof(log));
            }

            _config = new HttpConfiguration();
            // This is needed because the controllers declare their routes only through RoutePrefix
            // and Route attributes.
            _config.MapHttpAttributeRoutes();

            // Configure everything.
            _config.Filters.Add(new ValidateModelAttribute());
            // As a global filter, this requires an authenticated principal on every action, the
            // status endpoints included, unless an action is marked otherwise.
            _config.Filters.Add(new AuthorizeAttribute());

            // The replacement activator is needed because the controllers' constructors take
            // arguments, such as the communication manager or a service Guid.
            _config.Services.Replace(typeof(IHttpControllerActivator), new ControllerActivator());
            _config.Services.Replace(typeof(IExceptionHandler), new GlobalExceptionHandler());
            _config.Services.Replace(typeof(IExceptionLogger), new UnhandledExceptionLogger(log));
            _config.Services.Replace(typeof(IHttpControllerTypeResolver), new LoadableControllerTypeResolver());

            _config.MessageHandlers.Add(new CompressionMessageHandler());

            // Registered first, so it sits ahead of authentication, scope validation and Web API.
            // It shares webApiStatus with WebApiServer, which raises IsWebApiStopping on shutdown.
            appBuilder.Use(typeof(ExceptionLoggerMiddleware), Telemetry.ProcessLoggerFactoryInstance.CreateLogger("WebApi"), webApiStatus);

            TokenValidationParameters parameters = new TokenValidationParameters
            {
                ValidateAudience = true,
                ValidAudience = "recorder"
            };

            // The token handler gets the authorization server address and the secure-server
            // setting from the recorder configuration.
            JwtBearerAuthenticationOptions configOptions = new JwtBearerAuthenticationOptions
            {
                TokenValidationParameters = parameters,
                TokenHandler = new JwtSecurityTokenHandlerWithConfigurationManager(
                    recorderConfig.Server.AuthorizationServerAddress.ToString(),
                    recorderConfig.WebApi.SecureServer,
                    true)
            };

            appBuilder.UseJwtBearerAuthentication(configOptions);

            // This runs after the JWT middleware, so the scope check sees the identity that
            // authentication produced.
            appBuilder.Use(typeof(ScopeValidationMiddleware), Telemetry.ProcessLoggerFactoryInstance.CreateLogger("WebApi"), new ScopeValidationOptions { RequiredScope = "recorder" });

            appBuilder.UseWebApi(_config);
        }

        private void Dispose(bool disposing)
        {
            // The disposedValue guard makes repeated Dispose calls harmless. Nulling the static
            // field stops a later Dispose on another instance from disposing it twice.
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
