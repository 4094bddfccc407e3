/*
 * Sets up the GisMap web host's services and request pipeline: CORS, MVC with Json.NET settings,
 * NSwag OpenAPI generation declaring a bearer scheme, and bearer authentication. The static
 * ConfigureServices runs before Configure. Configure then orders the middleware so that error
 * logging and exception-to-status conversion wrap CORS, MVC and the OpenAPI endpoints. Polymorphic
 * contract types appear in the schema through InheritanceSchemaProcessor.
 */
using System;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Server.HttpSys;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NJsonSchema.Generation;
using NJsonSchema;
using NSwag;
using NSwag.Generation.Processors.Security;
using Namotion.Reflection;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Middleware;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.Rest.Dto;
using System.Linq;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.EventServer.GisMap.Rest
{
    public class GisMapRestApiStartup
    {
        /// <summary>
        /// The same name is used for registering the policy and for UseCors, so both places must
        /// stay in step.
        /// </summary>
        private const string CorsPolicy = "AllowAll";

        public IConfiguration Configuration { get; }

        public GisMapRestApiStartup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public static void ConfigureServices(IServiceCollection services)
        {
            services.AddTransient<ErrorLoggingMiddleware>();
            services.AddTransient<ExceptionToStatusMiddleware>();

            services.AddCors(options =>
            {
                options.AddPolicy(CorsPolicy, builder =>
                {
                    // This policy lets any origin call the API, without credentials.
                    builder.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader().DisallowCredentials();
                });
            });

            services.AddMvc()
                .SetCompatibilityVersion(CompatibilityVersion.Version_2_1)
                .AddJsonOptions(options =>
                {
                    // Properties whose value is null are left out of JSON responses rather than
                    // written as null.
                    options.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
                });

            services.AddOpenApiDocument(document =>
            {
                document.Title = "GisMap API Reference";

                // define OpenAPI authentication
                document.DocumentProcessors.Add(new SecurityDefinitionAppender("Bearer",
                    new OpenApiSecurityScheme
                    {
                        Type = OpenApiSecuritySchemeType.Http,
                        Scheme = "bearer",
                        Name = "Authorization",
                        Description = "Obtain a token from */IDP/connect/token* and pass it as a Bearer token.",
                        In = OpenApiSecurityApiKeyLocation.Header
                    }));

                // This is required for ApiDescription-based attributes to work. See https://github.com/NSwag/NSwag/issues/2684.
                document.SchemaSettings.SchemaNameGenerator = new AttributeBasedSchemaNameGenerator();

                // Attaches the Bearer requirement to the operations in the generated document,
                // matching the definition appended above.
                document.OperationProcessors.Add(new OperationSecurityScopeProcessor("Bearer"));

                //Retrieve the actual type of subclasses with KnownTypes attributes
                document.SchemaSettings.FlattenInheritanceHierarchy = true;
                // The schema is emitted as OpenAPI 3. The processor below then turns the listed
                // base types into oneOf unions of their known subtypes.
                document.SchemaSettings.SchemaType = SchemaType.OpenApi3;
                document.SchemaSettings.SchemaProcessors.Add(
                    new InheritanceSchemaProcessor(new[] {
                            typeof(MapLayerBrowseData),
                            typeof(MapLayerData),
                            typeof(MapItemData),
                            typeof(RepositoryData)
                        }));
            });

            // Makes "Bearer" the default scheme and routes it to BearerAuthenticationHandler; the
            // OpenAPI scheme above only documents it.
            services.AddAuthentication("Bearer")
                .AddScheme<AuthenticationSchemeOptions, BearerAuthenticationHandler>("Bearer", null);

            services.AddHttpContextAccessor();

            // One authorization instance serves all requests.
            services.AddSingleton<IUserAuthorization, UserAuthorization>();

            // Test that all services can be properly constructed (with the exception of several side effects)
            services.BuildServiceProvider(new ServiceProviderOptions {
                ValidateOnBuild = !IsGeneratingSwagger(),
                ValidateScopes = !IsGeneratingSwagger()
            });

            services.Configure<HttpSysOptions>(options => { options.AllowSynchronousIO = true; });
        }

        public static void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // Middleware runs in the order it is added. Error logging is outermost and wraps every
            // later component. Exceptions are then turned into status codes before CORS, MVC
            // routing, the OpenAPI JSON and the Swagger UI.
            app
                .UseMiddleware<ErrorLoggingMiddleware>()
                .UseMiddleware<ExceptionToStatusMiddleware>()
                .UseCors(CorsPolicy)
                .UseMvc()
                .UseOpenApi()
                .UseSwaggerUi();
        }

        /// <summary>
        /// True only when GENERATING_NSWAG is exactly "true" in lowercase, since bool.TrueString is
        /// "True". When it is true, the build-time validation above is switched off.
        /// </summary>
        private static bool IsGeneratingSwagger() => System.Environment.GetEnvironmentVariable("GENERATING_NSWAG") == bool.TrueString.ToLower();
    }
}
