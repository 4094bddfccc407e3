using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.RestApi.Middleware;

namespace VideoOS.EventServer.Common.RestApi.Services
{
    public class StartupNotLicensed
    {
        public StartupNotLicensed(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        // For more information on how to configure your application, visit https://go.microsoft.com/fwlink/?LinkID=398940
        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddTransient<NotLicensedMiddleware>();

			services.AddCors(options =>
			{
				options.AddPolicy(CorsPolicy, builder =>
				{
					// AllowAnyOrigin together with AllowCredentials is rejected by some ASP.NET
					// Core versions, so check this pairing when upgrading.
					builder.AllowAnyOrigin()
						.AllowAnyMethod()
						.AllowAnyHeader()
						.AllowCredentials();
				});
			});

			services.AddAuthentication("Bearer")
				.AddScheme<AuthenticationSchemeOptions, BearerAuthenticationHandler>("Bearer", null);
			
			services.AddHttpContextAccessor();
			services.Configure<HttpSysOptions>(options =>
			{
				// This overrides the false set in NotLicensedRestApiService, because these options
				// run after that UseHttpSys callback.
				options.AllowSynchronousIO = true;
            });
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public static void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // NotLicensedMiddleware never calls next, so CORS headers are never added to these
            // responses.
            app.UseMiddleware<NotLicensedMiddleware>();
            app.UseCors(CorsPolicy);
        }

        private static readonly string CorsPolicy = "AllowAll";
    }
}
