/*
 * Builds the self-hosted Web API's OWIN pipeline in this order: an exception-logging stage, JWT
 * bearer validation against the configured authorization server for the "failover" audience, a
 * required "failover" scope check, and then Web API itself. The HttpConfiguration is kept in a
 * static field, so a later Configuration call replaces the stored one. Dispose releases that
 * shared configuration and clears the field.
 */
using System;
using System.Web.Http;
using System.Web.Http.ExceptionHandling;
using Owin;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.Logging;
using Microsoft.Owin.Security.Jwt;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Failover.Service;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Failover.WebApi
{
    // Note: Do not rename this class. This is a convention that OWIN depends on
    internal sealed class Startup : IDisposable
    {
        /// <summary>
        /// Static, so every Startup instance shares it and it outlives the Configuration call that
        /// set it.
        /// </summary>
        private static HttpConfiguration _config;
        private bool disposedValue;

        public static void Configuration(IAppBuilder appBuilder, FailoverConfig failoverConfig, ILogger log, WebApiStatus webApiStatus)
        {
            // These checks run before the static configuration is touched, so a bad argument
            // leaves the previous configuration in place.
            if (appBuilder == null)
            {
                throw new ArgumentNullException(nameof(appBuilder));
            }
            if (failoverConfig == null)
            {
                throw new ArgumentNullException(nameof(failoverConfig));
            }
            if (log == null)
            {
                throw new ArgumentNullException(nameof(log));
            }

            // Configure Web API for self-host.
            _config = new HttpConfiguration();
            _config.MapHttpAttributeRoutes();
            _config.Filters.Add(new ValidateModelAttribute());
            _config.Filters.Add(new AuthorizeAttribute());
            // Lets requests that accept text/html, such as plain browser requests, get JSON
            // responses.
            _config.Formatters.JsonFormatter.SupportedMediaTypes.Add(new System.Net.Http.Headers.MediaTypeHeaderValue("text/html"));
            _config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerActivator), new ControllerActivator());
            _config.Services.Replace(typeof(IExceptionHandler), new GlobalExceptionHandler());
            _config.Services.Replace(typeof(IExceptionLogger), new UnhandledExceptionLogger(log));
            _config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new LoadableControllerTypeResolver());
            _config.MessageHandlers.Add(new CompressionMessageHandler());

            // OWIN runs stages in registration order, so this stage sits ahead of authentication
            // and Web API and can see the exceptions they raise.
            appBuilder.Use(typeof(ExceptionLoggerMiddleware), log, webApiStatus);
            var tokenValidationParameters = new TokenValidationParameters()
            {
                ValidateAudience = true,
                ValidAudience = "failover"
            };
            var jwtOptions = new JwtBearerAuthenticationOptions
            {
                TokenValidationParameters = tokenValidationParameters,
                TokenHandler = new JwtSecurityTokenHandlerWithConfigurationManager(failoverConfig.Server.AuthorizationServerAddress.ToString(), failoverConfig.Server.EncryptionConfiguration.Enabled, true)
            };
            appBuilder.UseJwtBearerAuthentication(jwtOptions);
            // Placed after the JWT stage so the token has already been processed when the scope is
            // checked.
            appBuilder.Use(typeof(ScopeValidationMiddleware), log, new ScopeValidationOptions() { RequiredScope = "failover" });

            // Registered last, so controllers run only after the earlier stages pass the request
            // on.
            appBuilder.UseWebApi(_config);
        }

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Clearing the static field keeps a second instance from disposing the same
                // configuration again.
                if (disposing && _config != null)
                {
                    _config.Dispose();
                    _config = null;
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
