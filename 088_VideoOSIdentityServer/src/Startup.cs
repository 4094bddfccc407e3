/*
 * Sets up the ASP.NET Core host for a Duende IdentityServer. ConfigureServices registers MVC and
 * Razor Pages with filters and JSON settings, repositories, EF Core contexts, data protection,
 * ASP.NET Identity for VmsUser, the IdentityServer stores and grant validators, hosted services,
 * localization and cookie, session and antiforgery options. Configure then builds the request
 * pipeline, where middleware order decides what each stage sees. Both methods read
 * IdentityServerConfiguration bound from the root configuration, and one IDbContextConfigure
 * supplies the options callback for all four application DbContexts and both IdentityServer
 * stores, so they all share one database. BuildForwardedHeadersOptions turns the proxy settings
 * into rules for trusting forwarded headers.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Security.Claims;
using AutoMapper;
using Duende.IdentityServer;
using Duende.IdentityServer.Configuration;
using Duende.IdentityServer.Events;
using Duende.IdentityServer.EntityFramework.Options;
using IdentityModel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.CookiePolicy;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Localization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Mvc.DataAnnotations;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using VideoOS.Utilities.Timers;
using VideoOS.IdentityServer.Configuration;
using VideoOS.IdentityServer.Configuration.Interfaces;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Filters;
using VideoOS.IdentityServer.GrantValidators;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Localization;
using VideoOS.IdentityServer.Middleware;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Oem;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Repositories.Context;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.IdentityServer.NLogConfiguration;
using VideoOS.IdentityServer.Resources;
using VideoOS.IdentityServer.Security;
using VideoOS.IdentityServer.Services;
using VideoOS.IdentityServer.Services.Interfaces;
using VideoOS.IdentityServer.Services.Providers;
using VideoOS.IdentityServer.Validators;

namespace VideoOS.IdentityServer
{
    public class Startup
    {
        /// <summary>
        /// The provider injected into the constructor, not the container being built in
        /// ConfigureServices; it is only used to look for an IDbContextConfigure registered before
        /// Startup runs.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<Startup> _logger;
        public IConfiguration Configuration { get; }
        public Startup(IConfiguration config, IServiceProvider serviceProvider, ILogger<Startup> logger)
        {
            _serviceProvider = serviceProvider;
            _logger = logger;
            Configuration = config;
        }

        public void ConfigureServices(IServiceCollection services)
        {
            var nLogConfiguration = new NLogConfigurator();
            nLogConfiguration.AddFilter<IgnoreUserIdentificationFilter>(_logger);

            services.AddSingleton<IOemResources, OemResourcesProvider>();
            services.AddSingleton<IDatabaseConfiguration, DatabaseConfiguration>();

            // The whole root configuration is bound, not a section, so
            // IOptions<IdentityServerConfiguration> sees every top-level key.
            services.Configure<IdentityServerConfiguration>(Configuration);

            // These global filters run for every controller action, and filters of the same scope
            // and order run in the order they are added here.
            services.AddControllers(options =>
            {
                options.Filters.Add<CheckModelForNullAttribute>();
                options.Filters.Add<ValidateModelFilterAttribute>();
                options.Filters.Add<ApiExceptionFilterAttribute>();
                options.Filters.Add(typeof(TrackActionPerformanceFilter));
            })
           .AddJsonOptions(options =>
           {
               options.JsonSerializerOptions.DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;
               options.JsonSerializerOptions.WriteIndented = true;
           })
           .AddNewtonsoftJson(options =>
           {
               // Once AddNewtonsoftJson is called, MVC formats controller input and output with
               // Newtonsoft, so these settings are the ones that shape API responses: indented
               // output with null properties left out.
               options.SerializerSettings.Formatting = Newtonsoft.Json.Formatting.Indented;
               options.SerializerSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
           });

            services.AddScoped<IConfigurationRepository, ConfigurationRepository>();
            services.AddScoped<ILoginProviderRepository, LoginProviderRepository>();
            // TryAddScoped adds this only when no ILoginProviderRestrictions is already
            // registered, so an earlier registration wins.
            services.TryAddScoped<ILoginProviderRestrictions, LoginProviderRestrictions>();
            services.AddScoped<IAdminIdentityRepository, AdminIdentityRepository>();
            services.AddScoped<IEventLogRepository, EventLogRepository>();

            services.AddTransient<IWindowsAuthenticationProvider, WindowsAuthenticationProvider>();

            services.AddScoped<IApplicationDbContext, ApplicationDbContext>();
            services.AddScoped<IDbContextProvider<IdentityDbContextWrapper>, EfContextProvider<IdentityDbContextWrapper>>();

            // This runs before AddIdentity, which only try-adds its own IPasswordHasher<VmsUser>,
            // so the hasher registered here is the one Identity uses. Replace also adds the
            // descriptor when none exists yet.
            services.Replace(new ServiceDescriptor(typeof(IPasswordHasher<VmsUser>), typeof(PasswordHasherWithLegacySupport), ServiceLifetime.Scoped));
            services.AddSingleton(typeof(IPasswordRequirements), typeof(PasswordRequirements));
            // AddLocalApi registers the "IdentityServerAccessToken" scheme that the three policies
            // below name, so their tokens are validated by this server itself.
            services.AddAuthentication().AddLocalApi();

            services.AddAuthorization(options =>
            {
                // Each policy needs a user authenticated by the local API scheme who carries a
                // "scope" claim with the given value. For example, a token whose only scope is
                // idp_log_event passes IdpAuditEventPolicy and fails the other two.
                options.AddPolicy("IdentityServerAccessToken", (policy) =>
                {
                    policy.RequireClaim("scope", "write:client");
                    policy.AddAuthenticationSchemes("IdentityServerAccessToken");
                    policy.RequireAuthenticatedUser();
                });

                options.AddPolicy("IdpManagementPolicy", (policy) =>
                {
                    policy.RequireClaim("scope", "idp_management");
                    policy.AddAuthenticationSchemes("IdentityServerAccessToken");
                    policy.RequireAuthenticatedUser();
                });

                options.AddPolicy("IdpAuditEventPolicy", (policy) =>
                {
                    policy.RequireClaim("scope", "idp_log_event");
                    policy.AddAuthenticationSchemes("IdentityServerAccessToken");
                    policy.RequireAuthenticatedUser();
                });
            });

            // A host that registers IDbContextConfigure before Startup runs replaces the database
            // setup; without one, the production configuration is built and registered.
            var builderConfigure = _serviceProvider.GetService<IDbContextConfigure>();

            if (builderConfigure == null)
            {
                builderConfigure = new ProductionDbContextConfigure(new DatabaseConfiguration());
                // It is registered as an instance, so anything that later resolves
                // IDbContextConfigure gets this same object whose callback configured the
                // contexts.
                services.Add(new ServiceDescriptor(typeof(IDbContextConfigure), builderConfigure));
            }

            services.AddDbContext<ApplicationDbContext>(builderConfigure.ContextOptionsBuilder);
            services.AddDbContext<IdentityDbContextWrapper>(builderConfigure.ContextOptionsBuilder);
            services.AddDbContext<SeededConfigurationDbContext>(builderConfigure.ContextOptionsBuilder);
            services.AddDbContext<DataProtectionKeysDbContext>(builderConfigure.ContextOptionsBuilder);

            // Keys live in DataProtectionKeysDbContext, so every instance using the same database
            // shares keys and can read the others' protected cookies and tokens.
            var dataProtectionBuilder = services.AddDataProtection().PersistKeysToDbContext<DataProtectionKeysDbContext>();

            // A null or empty thumbprint means keys are encrypted at rest with Windows DPAPI; any
            // other value selects the certificate with that thumbprint.
            if (string.IsNullOrEmpty(Configuration.Get<IdentityServerConfiguration>().DataProtectionSettings.ProtectKeysWithCertificate.Thumbprint))
            {
                dataProtectionBuilder.ProtectKeysWithDpapi();
            }
            else
            {
                dataProtectionBuilder.ProtectKeysWithCertificate(Configuration.Get<IdentityServerConfiguration>().DataProtectionSettings.ProtectKeysWithCertificate.Thumbprint);
            }

            services.AddIdentity<VmsUser, IdentityRole>(options =>
            {
                options.SignIn.RequireConfirmedEmail = false;
                options.User.RequireUniqueEmail = false;

                // With null, Identity skips its user-name character check, so any characters are
                // accepted in user names.
                options.User.AllowedUserNameCharacters = null;

                // Identity issues "sub" and "name" as the user id and name claims, matching the
                // JWT names that stay unmapped once Configure clears the inbound claim map.
                options.ClaimsIdentity.UserIdClaimType = JwtClaimTypes.Subject;
                options.ClaimsIdentity.UserNameClaimType = JwtClaimTypes.Name;
                options.Lockout.AllowedForNewUsers = true;
                // Example: with LockoutTimeSpanInMinutes 15 and MaxFailedAccessAttempts 5, the
                // fifth failed sign-in in a row locks the account for 15 minutes, and this applies
                // to new users as well.
                options.Lockout.DefaultLockoutTimeSpan = TimeSpan.FromMinutes(Configuration.Get<IdentityServerConfiguration>().LockoutSettings.LockoutTimeSpanInMinutes);
                options.Lockout.MaxFailedAccessAttempts = Configuration.Get<IdentityServerConfiguration>().LockoutSettings.MaxFailedAccessAttempts;

                // All built-in password rules are switched off, so password rules come only from
                // the PasswordValidator added below.
                options.Password.RequireDigit = false;
                options.Password.RequireLowercase = false;
                options.Password.RequireNonAlphanumeric = false;
                options.Password.RequireUppercase = false;
                options.Password.RequiredLength = 0;
                options.Password.RequiredUniqueChars = 0;
            })
                .AddEntityFrameworkStores<IdentityDbContextWrapper>()
                .AddDefaultTokenProviders()
                .AddPasswordValidator<PasswordValidator>().AddUserStore<VmsUserStore>();

            // Registered after AddUserStore, so a single resolve of IUserStore<VmsUser> returns
            // this transient registration, the last one added.
            services.AddTransient<IUserStore<VmsUser>, VmsUserStore>();

            // AddIdentity registers UserManager<VmsUser>, not this subclass, so the concrete
            // VmsUserManager is added here unless it already exists.
            services.TryAddScoped<VmsUserManager>();

            // ValidateOnStart makes data-annotation failures in the KeyManagementSettings section
            // stop the host at startup instead of at first use.
            services.AddOptions<KeyManagementSettings>()
                .Bind(Configuration.GetSection("KeyManagementSettings"))
                .ValidateDataAnnotations()
                .ValidateOnStart();

            // Published in the discovery document as the server_version entry.
            string serverVersion = "23.2.1";

            services.AddIdentityServer(options =>
            {
                options.IssuerUri = Configuration.Get<IdentityServerConfiguration>().IdentityProviderSettings.Authority;
                // Client secrets of up to 200 characters are accepted at the token endpoint.
                options.InputLengthRestrictions.ClientSecret = 200;

                // set "typ" header for access tokens
                options.AccessTokenJwtType = "JWT";
                // Adds a fixed audience of the form "{issuer}/resources" to access tokens.
                options.EmitStaticAudienceClaim = true;
                options.Events.RaiseSuccessEvents = true;
                options.Events.RaiseFailureEvents = true;
                options.Events.RaiseErrorEvents = true;
                // The "~" is resolved against the server's base URL when the discovery document is
                // written.
                options.Discovery.CustomEntries.Add("external_providers_uri", "~/.well-known/openid-configuration/externalproviders");
                options.Discovery.CustomEntries.Add("server_version", serverVersion);
                options.LicenseKey = "<DUENDE_LICENSE_KEY>";

                // Example: with 90, 14 and 14 days, a new signing key is announced 14 days before
                // the current key turns 90 days old, and a retired key is still kept for
                // validation for 14 days afterwards.
                options.KeyManagement.RotationInterval = TimeSpan.FromDays(Configuration.Get<IdentityServerConfiguration>().KeyManagementSettings.RotationIntervalInDays);
                options.KeyManagement.PropagationTime = TimeSpan.FromDays(Configuration.Get<IdentityServerConfiguration>().KeyManagementSettings.PropagationTimeInDays);
                options.KeyManagement.RetentionDuration = TimeSpan.FromDays(Configuration.Get<IdentityServerConfiguration>().KeyManagementSettings.RetentionDurationInDays);
            })
                .AddConfigurationStore(options =>
                {
                    // Uses the same options callback as the application contexts, so configuration
                    // and operational tables sit in the same database under schema dbo.
                    options.ConfigureDbContext = builderConfigure.ContextOptionsBuilder;
                    options.DefaultSchema = "dbo";
                })
                // this adds the operational data from DB (codes, tokens, consents) 
                .AddOperationalStore(options =>
                {
                    options.ConfigureDbContext = builderConfigure.ContextOptionsBuilder;
                    options.EnableTokenCleanup = true;
                    // The interval is in seconds, so expired grants and codes are purged from the
                    // operational store every 30 seconds.
                    options.TokenCleanupInterval = 30;
                    options.DefaultSchema = "dbo";
                }).AddAspNetIdentity<VmsUser>()
                .AddExtensionGrantValidator<WinAuthGrantValidator>()
                .AddExtensionGrantValidator<WindowsCredentialsGrantValidator>()
                .AddResourceOwnerValidator<ResourceOwnerPasswordValidator>()
                .AddProfileService<ProfileService>()
                .AddAppAuthRedirectUriValidator();

            services.Configure<PasswordHasherOptions>(options =>
            {
                // Sets the PBKDF2 iteration count for hashers that read
                // IOptions<PasswordHasherOptions>.
                options.IterationCount = 100000;
            });

            // Profiles are scanned in this assembly: the .NET Framework libraries loaded beside it
            // hold types that .NET cannot load.
            services.AddAutoMapper(typeof(Startup).Assembly);
            services.AddSingleton<IDateTimeHelper, DateTimeHelper>();
            services.AddTransient<IEventLogService, EventLogService>();

            services.AddHostedService<MigratorHostedService>();
            // A factory is needed because the timer wrapper is built here.
            // GetService<IServiceProvider>() on the root provider returns that provider itself.
            services.AddHostedService(serviceProvider =>
                new DeleteEventLogsHostedService(serviceProvider.GetService<IServiceProvider>(),
                    new ThreadingTimerWrapper(), serviceProvider.GetService<IDateTimeHelper>(),
                    serviceProvider.GetService<ILogger<DeleteEventLogsHostedService>>()));
            services.AddHostedService<InitializeExternalProvidersService>();

            services.AddSingleton<StringLocalizer>();

            services.Configure<RequestLocalizationOptions>(options =>
            {
                // The list replaces the default providers, so the Accept-Language header is never
                // consulted. A culture query parameter wins over the ".IDP.Culture" cookie; with
                // neither, or with an unsupported culture, DefaultCulture is used.
                options.DefaultRequestCulture = LocalizationContants.DefaultCulture;
                options.SupportedCultures = LocalizationContants.SupportedCultures;
                options.SupportedUICultures = LocalizationContants.SupportedCultures.ToList();
                options.RequestCultureProviders = new List<IRequestCultureProvider>
                {
                    new QueryStringRequestCultureProvider(),
                    new CookieRequestCultureProvider { CookieName = ".IDP.Culture" }
                };
            });

            services.AddMvc()
                .AddRazorPagesOptions(options =>
                {
                    // The ChangePassword page is also routed at the empty path, so the site root
                    // serves it.
                    options.Conventions.AddAreaPageRoute("Identity", "/Account/Manage/ChangePassword", string.Empty);
                    options.Conventions.ConfigureFilter(new RedirectAntiForgeryValidationFailedResultFilter());
                })
                .AddViewLocalization()
                .ConfigureApiBehaviorOptions(options =>
                {
                    // For API controllers, an invalid model state returns 400 with an
                    // ErrorResponse body instead of the default problem details.
                    options.InvalidModelStateResponseFactory = (ctx) =>
                    {
                        var error = ErrorResponse.FromInvalidModelState(ctx.ModelState);
                        return new BadRequestObjectResult(error);
                    };
                })
                .AddDataAnnotationsLocalization(options =>
                {
                    // Every data-annotation message is looked up in the IdentityResource
                    // resources, whatever model type it comes from.
                    options.DataAnnotationLocalizerProvider = (_, factory) =>
                        factory.Create(typeof(IdentityResource));
                });
            services.AddRazorPages().AddViewLocalization();
            services.AddSingleton<IValidationAttributeAdapterProvider, CustomValidationAttributeAdapterProvider>();

            services.ConfigureApplicationCookie(options =>
            {
                options.LoginPath = "/Identity/Account/Login";
                options.SlidingExpiration = true;
                // Sliding expiration renews the cookie once more than half of its lifetime has
                // passed. Example: with 20 minutes, a request at minute 12 resets the cookie to a
                // full 20 minutes.
                options.ExpireTimeSpan = TimeSpan.FromMinutes(Configuration.Get<IdentityServerConfiguration>().LoginSettings.ExpireTimeInMinutes);
                options.Cookie.Name = ".IDP.Application";
                options.Cookie.HttpOnly = true;
                // When AllowInsecureCookies is true, the cookie is never marked Secure; otherwise
                // it is marked Secure only on HTTPS requests.
                options.Cookie.SecurePolicy = Configuration.Get<IdentityServerConfiguration>().AllowInsecureCookies ? CookieSecurePolicy.None : CookieSecurePolicy.SameAsRequest;
                options.Cookie.SameSite = SameSiteMode.Lax;
            });

            services.ConfigureExternalCookie(options =>
            {
                options.Cookie.HttpOnly = true;
                options.Cookie.SecurePolicy = CookieSecurePolicy.SameAsRequest;
                options.Cookie.SameSite = SameSiteMode.Lax;
            });

            // Sets the Identity application cookie as the default for authenticate, challenge and
            // everything else, so an unauthenticated request is redirected to LoginPath.
            services.AddAuthentication(options =>
            {
                options.DefaultAuthenticateScheme = IdentityConstants.ApplicationScheme;
                options.DefaultChallengeScheme = IdentityConstants.ApplicationScheme;
                options.DefaultScheme = IdentityConstants.ApplicationScheme;
            });
            // Makes sure OpenIdConnectOptions for any OpenID Connect scheme get the framework's
            // post-configuration defaults.
            services.AddSingleton<IPostConfigureOptions<OpenIdConnectOptions>, OpenIdConnectPostConfigureOptions>();

            services.AddScoped<IExternalProviderManager, ExternalProviderManager>();

            services.AddSingleton<DataProtectionPurposeStrings>();

            services.Configure<CookieTempDataProviderOptions>(options =>
            {
                options.Cookie.Name = ".IDP.TempDataProvider";
            });

            // IsEssential lets the session cookie be written even when the cookie policy would
            // hold back non-essential cookies; Strict keeps it off cross-site requests.
            services.AddSession(opts =>
            {
                opts.Cookie.Name = ".IDP.Session";
                opts.Cookie.HttpOnly = true;
                opts.Cookie.SecurePolicy = CookieSecurePolicy.None;
                opts.Cookie.SameSite = SameSiteMode.Strict;
                opts.Cookie.IsEssential = true;
            });

            services.AddAntiforgery(options =>
            {
                options.Cookie.Name = ".IDP.XSRF-CSRF";
                options.Cookie.HttpOnly = true;
                options.Cookie.SecurePolicy = CookieSecurePolicy.None;
                options.Cookie.SameSite = SameSiteMode.Strict;
            });
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env, IServiceProvider provider)
        {
            // Registered first so it sees every request and the final response, including those
            // produced by the exception handler below it.
            app.UseMiddleware<RequestResponseLogMiddleware>();

            app.UseExceptionHandler("/error-api");

            app.UseMiddleware<CultureMiddleware>();

            // Must run before cookies, IdentityServer and authentication read the request, so the
            // scheme, host and client IP already reflect X-Forwarded-* values. For example,
            // SameAsRequest marks cookies Secure only if X-Forwarded-Proto made the request HTTPS.
            app.UseForwardedHeaders(BuildForwardedHeadersOptions());

            // Forces HttpOnly on cookies written through the response, and raises any SameSite
            // value weaker than Lax to Lax; Strict cookies stay Strict.
            app.UseCookiePolicy(new CookiePolicyOptions()
            {
                HttpOnly = HttpOnlyPolicy.Always,
                Secure = Configuration.Get<IdentityServerConfiguration>().AllowInsecureCookies ? CookieSecurePolicy.None : CookieSecurePolicy.SameAsRequest,
                MinimumSameSitePolicy = SameSiteMode.Lax
            });

            // Uses the same options set up in ConfigureServices, read from the application
            // container.
            app.UseRequestLocalization(app.ApplicationServices.GetService<IOptions<RequestLocalizationOptions>>().Value);

            app.UseSession();

            // Failing status codes without a body are re-run through /Error with the code in the
            // query string, for example /Error?statusCode=404.
            app.UseStatusCodePagesWithReExecute("/Error", "?statusCode={0}");

            app.UseMiddleware<ApiDisableStatusCodeFeatureMiddleware>();

            app.UseStaticFiles();

            app.UseRouting();

            app.UseIdentityServer();

            // Clearing the static map keeps inbound JWT claim names such as "sub", "name" and
            // "scope" as they are, instead of mapping them to long ClaimTypes URIs; the
            // authorization policies look for "scope" under that short name.
            JwtSecurityTokenHandler.DefaultInboundClaimTypeMap.Clear();

            app.UseAuthentication();
            app.UseAuthorization();
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapDefaultControllerRoute();
                // Every Razor page needs an authenticated user unless the page allows anonymous
                // access; controller routes get no such requirement here.
                endpoints.MapRazorPages().RequireAuthorization();
            });
        }

        private ForwardedHeadersOptions BuildForwardedHeadersOptions()
        {
            var forwardOptions = new ForwardedHeadersOptions
            {
                ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedHost | ForwardedHeaders.XForwardedProto
            };

            var proxySettings = Configuration.Get<IdentityServerConfiguration>().ProxySettings;

            // Without settings, only the last hop is read. Example: for X-Forwarded-For "a, b"
            // with a limit of 1, the client IP becomes b.
            forwardOptions.ForwardLimit = proxySettings?.ForwardLimit ?? 1;

            // When networks or proxies are configured, the default loopback entries are removed, so
            // forwarded headers are trusted only from those. With neither configured, only loopback is trusted.
            if ((proxySettings?.KnownNetworks?.Any() ?? false) || (proxySettings?.KnownProxies?.Any() ?? false))
            {
                forwardOptions.KnownNetworks.Clear();
                forwardOptions.KnownProxies.Clear();
            }

            if (proxySettings?.KnownNetworks != null)
            {
                foreach (var network in proxySettings.KnownNetworks)
                {
                    forwardOptions.KnownNetworks.Add(new Microsoft.AspNetCore.HttpOverrides.IPNetwork(IPAddress.Parse(network.Key), network.Value));
                }
            }

            if (proxySettings?.KnownProxies != null)
            {
                foreach (var knownProxyIp in proxySettings?.KnownProxies)
                {
                    // Each configured proxy is trusted by its exact IP address, and the same parse
                    // rule applies as for the networks.
                    forwardOptions.KnownProxies.Add(IPAddress.Parse(knownProxyIp));
                }
            }

            return forwardOptions;
        }
    }
}
