using System.Data.Common;
using System.ServiceModel;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.RestApi.Middleware;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Common.SoapApi.SoapCore;
using SoapCore;
using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.EventServer.Maps.SoapApi
{
    public class Startup
    {
        private static readonly string CorsPolicy = "AllowAll";

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public static void ConfigureServices(IServiceCollection services)
        {
            // Transient because the middleware is resolved from the container on each request.
            services.AddTransient<ErrorLoggingMiddleware>();
            services.AddTransient<ExceptionToStatusMiddleware>();

            services.AddCors(options =>
            {
                options.AddPolicy(CorsPolicy,
                    builder =>
                    {
                        // Lets any site call the service, but not send credentials with the request.
                        builder.AllowAnyOrigin()
                            .AllowAnyMethod()
                            .AllowAnyHeader()
                            .DisallowCredentials();
                    });
            });
            services.AddSoapCore();
            services.AddMvc().SetCompatibilityVersion(Microsoft.AspNetCore.Mvc.CompatibilityVersion.Version_2_1);
            services.AddHttpContextAccessor();            //this is needed by certain injected services
            services.AddSingleton<IUserAuthorization, UserAuthorization>();
            services.AddSingleton<IRestResourceConverter, RestResourceConverter>();
            // One service instance serves every SOAP request, so it must be safe to call from many
            // threads at once.
            services.AddSingleton<IMapCommandToken2, MapCommandToken2>();
            // Runs on each SOAP message for the session id header; registered before the endpoint
            // is mapped.
            services.AddSingleton<SoapCore.Extensibility.IMessageInspector2, SoapAcSessionIdHeaderInspector2>();

            // Builds a throwaway provider only so that missing or mis-scoped registrations fail at
            // startup; the built provider is discarded and the host builds its own.
            services.BuildServiceProvider(new ServiceProviderOptions
            {
                ValidateOnBuild = true,
                ValidateScopes = true
            });

            services.Configure<HttpSysOptions>(options =>
            {
                // Lets request and response bodies be read and written with blocking calls on
                // HTTP.sys.
                options.AllowSynchronousIO = true;
            });
        }

        public static void Configure(IApplicationBuilder app, Microsoft.AspNetCore.Hosting.IHostingEnvironment env)
        {
            // Registered before the exception middleware, so it sits outside it in the pipeline.
            app.UseMiddleware<ErrorLoggingMiddleware>();
            app.UseMiddleware<ExceptionToStatusMiddleware>();

            app.UseCors(CorsPolicy);
            app.UseMvc();

            // An empty path puts the SOAP endpoint at the application root, using
            // DataContractSerializer.
            app.UseSoapEndpoint<IMapCommandToken2>("", new SoapEncoderOptions(), SoapSerializer.DataContractSerializer, false, null, null, true, true);
        }
    }
}
