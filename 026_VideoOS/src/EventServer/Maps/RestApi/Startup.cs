/*
 * Sets up the web API host: both middleware types and MVC are registered with the container, a
 * "Bearer" scheme is handled by BearerAuthenticationHandler, and IUserAuthorization is one
 * instance shared by every request. Requests pass through ErrorLoggingMiddleware first, then
 * ExceptionToStatusMiddleware, then MVC, so each middleware wraps everything added after it.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.EventServer.Common.RestApi.Middleware;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.Maps.RestApi
{
    /// <summary>
    /// Configures the services and the request pipeline for the host built in MapsRestApiService.
    /// </summary>
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Kept for the host's use; neither method below reads it, since both are static.
        /// </summary>
        public IConfiguration Configuration { get; }

        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddTransient<ErrorLoggingMiddleware>();
            services.AddTransient<ExceptionToStatusMiddleware>();
            services.AddMvc().SetCompatibilityVersion(CompatibilityVersion.Version_2_1);
            services.AddAuthentication("Bearer").AddScheme<Microsoft.AspNetCore.Authentication.AuthenticationSchemeOptions, VideoOS.EventServer.Common.Infrastructure.Authorization.BearerAuthenticationHandler>("Bearer", null);
            services.AddHttpContextAccessor();
            services.AddSingleton<IUserAuthorization, UserAuthorization>();
        }

        public static void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            app.UseMiddleware<ErrorLoggingMiddleware>();
            app.UseMiddleware<ExceptionToStatusMiddleware>();
            app.UseMvc();
        }
    }
}
