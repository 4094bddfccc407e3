/*
 * Sets up the services and request pipeline for the Events REST API. It registers the
 * exception-to-status middlewares, an allow-all CORS policy and MVC. It also adds an OpenAPI
 * document with a Bearer security scheme, Bearer authentication, and the serializer and
 * authorization helpers that controllers depend on. ConfigureServices builds a provider that is
 * not kept, so faulty registrations fail at startup, except while Swagger output is being
 * generated. Configure orders the middleware so exceptions from MVC meet the event-specific
 * translators before the general ones.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NSwag;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.RestApi.Middleware;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Events.RestApi.Helpers;
using VideoOS.EventServer.Events.RestApi.Middleware;


namespace VideoOS.EventServer.Events.RestApi
{
    public class Startup
    {
        /// <summary>
        /// Name shared by AddCors and UseCors; both must use the same string for the policy to
        /// apply.
        /// </summary>
        private static readonly string CorsPolicy = "AllowAll";

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public static void ConfigureServices(IServiceCollection services)
        {
            // The two event middlewares implement IMiddleware, which UseMiddleware resolves from
            // the container per request, so they must be registered here; transient means a new
            // instance for each resolution.
            services.AddTransient<ErrorLoggingMiddleware>();
            services.AddTransient<ExceptionToStatusMiddleware>();
            services.AddTransient<InvalidDiscriminatorToStatusMiddleware>();
            services.AddTransient<EventServiceFaultExceptionToStatusMiddleware>();

            services.AddCors(options =>
            {
                options.AddPolicy(CorsPolicy,
                    builder =>
                    {
                        builder
                            .AllowAnyOrigin()
                            .AllowAnyMethod()
                            .AllowAnyHeader();
                    });
            });

            services
                .AddMvc()
                .SetCompatibilityVersion(CompatibilityVersion.Version_2_1);

            services.AddOpenApiDocument(document =>
            {
                document.Title = "Events API Reference";
                document.DocumentProcessors.Add(new NSwag.Generation.Processors.Security.SecurityDefinitionAppender(
                    "Bearer",
                    new OpenApiSecurityScheme
                    {
                        Type = OpenApiSecuritySchemeType.Http,
                        Scheme = "bearer",
                        Name = "Authorization",
                        Description = "Obtain a token from */IDP/connect/token* and pass it as a Bearer token.",
                        In = OpenApiSecurityApiKeyLocation.Header
                    }
                ));
                document.SchemaSettings.SchemaNameGenerator = new AttributeBasedSchemaNameGenerator();
                // Adds the Bearer definition appended above as a security requirement on each
                // operation in the document.
                document.OperationProcessors.Add(new NSwag.Generation.Processors.Security.OperationSecurityScopeProcessor("Bearer"));
            });

            // Passing Bearer makes it the default scheme, so ForbidAsync and challenges that name
            // no scheme go to this handler.
            services.AddAuthentication("Bearer").AddScheme<Microsoft.AspNetCore.Authentication.AuthenticationSchemeOptions, VideoOS.EventServer.Common.Infrastructure.Authorization.BearerAuthenticationHandler>("Bearer", null);
            services.AddHttpContextAccessor();

            services.AddSingleton<IUserAuthorization, UserAuthorization>();
            services.AddSingleton<IRestResourceConverter, RestResourceConverter>();
            services.AddSingleton<IEventSerializer, EventSerializer>();
            services.AddTransient<IHttpRequestHeaderReader, HttpRequestHeaderReader>();
            services.AddTransient<IRestApiAuthorization, RestApiAuthorization>();
            // The returned provider is discarded; building it serves only as a check. With
            // ValidateOnBuild, a registration whose dependencies can't be resolved throws here.
            // ValidateScopes adds checks for scoped services taken from the root. Both are off
            // when IsGeneratingSwagger is true.
            services.BuildServiceProvider(new Microsoft.Extensions.DependencyInjection.ServiceProviderOptions()
            {
                ValidateOnBuild = !IsGeneratingSwagger(),
                ValidateScopes = !IsGeneratingSwagger()
            });
            services.Configure<HttpSysOptions>(options =>
            {
                options.AllowSynchronousIO = true;
            });
        }

        public static void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // Registration order sets the nesting: ErrorLoggingMiddleware is outermost and wraps
            // everything registered after it.
            app.UseMiddleware<ErrorLoggingMiddleware>();
            app.UseMiddleware<ExceptionToStatusMiddleware>();

            // These two sit inside the general middlewares. An exception from MVC reaches
            // InvalidDiscriminatorToStatusMiddleware first, then this one, and whatever they
            // rethrow or don't catch continues outward.
            app.UseMiddleware<EventServiceFaultExceptionToStatusMiddleware>();
            app.UseMiddleware<InvalidDiscriminatorToStatusMiddleware>();

            app.UseCors(CorsPolicy); // Only good during development
            app.UseMvc();

            // UseMvc passes the request on when no route matches, so requests for the OpenAPI
            // document and the Swagger UI fall through to these.
            app.UseOpenApi();
            app.UseSwaggerUi();
        }

        private static bool IsGeneratingSwagger()
        {
            // Only the exact lowercase string true counts; any other value, or an unset variable,
            // means normal startup with validation on.
            return Environment.GetEnvironmentVariable("GENERATING_NSWAG") == "true";
        }
    }
}
