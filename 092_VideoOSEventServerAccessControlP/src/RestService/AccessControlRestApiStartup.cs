/*
 * Sets up the ASP.NET Core services and request pipeline for the access control REST host.
 * ConfigureServices registers three exception-handling middleware classes, an allow-all CORS
 * policy, MVC with Newtonsoft JSON settings, a "Bearer" authentication scheme handled by
 * BearerAuthenticationHandler, and a singleton IUserAuthorization. Configure then runs the
 * middleware in a fixed order, followed by CORS and MVC. Other singletons the controllers need,
 * such as the logger and session cache, are added to the container by the host that uses this
 * class as its startup.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Middleware;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.ServiceHost.EventServer;
using VideoOS.EventServer.AccessControl.Plugin.RestService.Middleware;
using VideoOS.EventServer.Common.SoapApi.Configuration;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.ServiceHost.Common;
using System.Configuration;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService
{
    public class AccessControlRestApiStartup
    {
        /// <summary>
        /// Shared by AddPolicy and UseCors. Both must use the same name, or UseCors will not find
        /// the policy.
        /// </summary>
        private const string CorsPolicy = "AllowAll";

        public IConfiguration Configuration { get; }

        public AccessControlRestApiStartup(IConfiguration configuration)
        {
            this.Configuration = configuration;
        }

        public static void ConfigureServices(IServiceCollection services)
        {
            // These classes are registered in the container so that UseMiddleware<T> in Configure
            // can build them. Each registration is transient.
            services.AddTransient<ErrorLoggingMiddleware>();
            services.AddTransient<AccessControlExceptionMiddleware>();
            services.AddTransient<ExceptionToStatusMiddleware>();

            services.AddCors(options =>
            {
                options.AddPolicy(CorsPolicy, builder =>
                {
                    builder
                        .AllowAnyOrigin()
                        .AllowAnyMethod()
                        .AllowAnyHeader();
                });
            });

            services.AddMvc()
                .SetCompatibilityVersion(CompatibilityVersion.Version_2_1)
                .AddJsonOptions(options =>
                {
                    // Properties that are null are left out of JSON responses. Reference loops in
                    // object graphs are skipped instead of making serialization throw.
                    options.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
                    options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                });

            // The first "Bearer" sets the default scheme. The second names the scheme that
            // BearerAuthenticationHandler serves. The two strings must match, or requests will not
            // be authenticated by that handler.
            services.AddAuthentication("Bearer")
                .AddScheme<Microsoft.AspNetCore.Authentication.AuthenticationSchemeOptions, BearerAuthenticationHandler>("Bearer", default);

            services.AddHttpContextAccessor();

            services.AddSingleton<IUserAuthorization, UserAuthorization>();

            // Sets HttpSysOptions.AllowSynchronousIO to true through the options system, so
            // synchronous reads and writes on requests are allowed.
            services.Configure<HttpSysOptions>(options =>
            {
                options.AllowSynchronousIO = true;
            });
        }

        public static void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // The order of these middleware is important, don't change it.
            app.UseMiddleware<ErrorLoggingMiddleware>();
            // Middleware added first wraps everything added after it. An exception thrown by MVC
            // therefore reaches ExceptionToStatusMiddleware first, then
            // AccessControlExceptionMiddleware, and finally ErrorLoggingMiddleware.
            app.UseMiddleware<AccessControlExceptionMiddleware>();
            app.UseMiddleware<ExceptionToStatusMiddleware>();

            // CORS is added before MVC so that the AllowAll policy applies to controller responses
            // and to preflight requests.
            app.UseCors(CorsPolicy);

            app.UseMvc();
        }
    }
}
