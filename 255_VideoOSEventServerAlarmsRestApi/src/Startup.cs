/*
 * Configures the services and request pipeline for the alarms web host. ConfigureServices
 * registers the exception middlewares, an allow-all CORS policy, MVC, an OpenAPI document with a
 * Bearer security scheme, Bearer authentication, and the alarm DTO converters and validators.
 * Configure then orders the middlewares, CORS, MVC and the OpenAPI and Swagger UI endpoints. An
 * environment variable turns off container validation while the OpenAPI document is being
 * generated.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NSwag;
using NSwag.AspNetCore;
using NSwag.Generation.Processors.Security;
using NSwag.Generation.AspNetCore;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Alarms.RestApi.Middlewares;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Middleware;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.Alarms.RestApi
{
    public class Startup
    {
        /// <summary>
        /// The same name is used by AddPolicy and UseCors, so both must read it from here.
        /// </summary>
        private static readonly string CorsPolicy = "AllowAll";

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public static void ConfigureServices(IServiceCollection services)
        {
            // Middlewares implementing IMiddleware are created through the container for each
            // request, so each must be registered here for UseMiddleware in Configure to resolve
            // it.
            services.AddTransient<ErrorLoggingMiddleware>();
            services.AddTransient<AlarmServiceFaultExceptionToStatusMiddleware>();
            services.AddTransient<ExceptionToStatusMiddleware>();
            
            services.AddCors(options =>
            {
                // Any origin, method and header is accepted, but credentials are not allowed.
                options.AddPolicy(CorsPolicy,
                    builder => builder
                        .AllowAnyOrigin()
                        .AllowAnyMethod()
                        .AllowAnyHeader()
                        .DisallowCredentials());
            });
           services.AddMvc().SetCompatibilityVersion(CompatibilityVersion.Version_2_1);

           services.AddOpenApiDocument(document =>
            {
                document.Title = "Alarms API Reference";
                document.DocumentProcessors.Add(new SecurityDefinitionAppender("Bearer", new OpenApiSecurityScheme
                {
                    Type = OpenApiSecuritySchemeType.Http,
                    Scheme = "bearer",
                    Name = "Authorization",
                    Description = "Obtain a token from */IDP/connect/token* and pass it as a Bearer token.",
                    In = OpenApiSecurityApiKeyLocation.Header
                }));
                document.SchemaSettings.SchemaNameGenerator = new AttributeBasedSchemaNameGenerator();
                document.OperationProcessors.Add(new OperationSecurityScopeProcessor("Bearer"));
            });
                       
            // Bearer is also made the default scheme, so scheme-less calls such as ForbidAsync in
            // the alarm fault middleware go to BearerAuthenticationHandler.
            services.AddAuthentication("Bearer")
                .AddScheme<AuthenticationSchemeOptions, BearerAuthenticationHandler>("Bearer", null);
                       
            services.AddHttpContextAccessor();
            
            services.AddSingleton<IAlarmDefinitionToDtoConverter, AlarmDefinitionToDtoConverter>();
            services.AddSingleton<IAlarmUpdateValidator, AlarmUpdateValidator>();
            services.AddSingleton<IAlarmActionMapExtractor, AlarmActionMapExtractor>();
            services.AddSingleton<AlarmToDtoConverter>();
            
            services.AddSingleton<IRestResourceConverter, RestResourceConverter>();
            services.AddSingleton<IUserAuthorization, UserAuthorization>();
            services.AddTransient<IRestApiAuthorization, RestApiAuthorization>();
            services.AddTransient<IHttpRequestHeaderReader, HttpRequestHeaderReader>();
            
            // Building a provider runs the validation: ValidateOnBuild tries to construct every
            // registered service and throws if any cannot be built, and ValidateScopes rejects
            // scoped services resolved from the root provider. Both checks are off when
            // GENERATING_NSWAG is true.
            var serviceProvider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = !IsGeneratingSwagger(), ValidateScopes = !IsGeneratingSwagger() });
            
            services.Configure<HttpSysOptions> (options =>
            {
                options.AllowSynchronousIO = true;
            });
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public static void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // Registration order sets nesting: error logging is outermost, then the alarm fault
            // mapping, then the general exception mapping. An exception from MVC therefore reaches
            // ExceptionToStatusMiddleware first, and anything rethrown ends at
            // ErrorLoggingMiddleware.
            app.UseMiddleware<ErrorLoggingMiddleware>();
            app.UseMiddleware<AlarmServiceFaultExceptionToStatusMiddleware>();
            app.UseMiddleware<ExceptionToStatusMiddleware>();
            
            // CORS runs before MVC, so controller responses carry the policy's headers.
            app.UseCors(CorsPolicy);
            app.UseMvc();
            
            // Placed after MVC, so requests that match no controller route go on to the OpenAPI
            // document and the Swagger UI.
            app.UseOpenApi();
            app.UseSwaggerUi();
        }

        private static bool IsGeneratingSwagger()
        {
            var generatingNSwag = Environment.GetEnvironmentVariable("GENERATING_NSWAG");

            // Case-sensitive comparison: only the exact value true turns validation off, while
            // TRUE, 1 or an unset variable keep it on.
            return generatingNSwag == "true";
        }
    }
}
