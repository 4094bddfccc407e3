// Stand-in for Duende IdentityServer's registration: AddIdentityServer with the builder calls 088
// makes, UseIdentityServer (the discovery, key set and token endpoints) and the local API
// authentication scheme.
using System;
using Duende.IdentityServer;
using Duende.IdentityServer.Configuration;
using Duende.IdentityServer.EntityFramework.DbContexts;
using Duende.IdentityServer.EntityFramework.Interfaces;
using Duende.IdentityServer.EntityFramework.Options;
using Duende.IdentityServer.EntityFramework.Stores;
using Duende.IdentityServer.Hosting;
using Duende.IdentityServer.Services;
using Duende.IdentityServer.Services.KeyManagement;
using Duende.IdentityServer.Stores;
using Duende.IdentityServer.Validation;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;

namespace Microsoft.Extensions.DependencyInjection
{
    public interface IIdentityServerBuilder
    {
        IServiceCollection Services { get; }
    }

    internal class IdentityServerBuilder : IIdentityServerBuilder
    {
        public IdentityServerBuilder(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }
    }

    public static class IdentityServerServiceCollectionExtensions
    {
        public static IIdentityServerBuilder AddIdentityServer(this IServiceCollection services, Action<IdentityServerOptions> setupAction)
        {
            var options = new IdentityServerOptions();
            // Duende's AddIdentityServer hands this action to the options system, which applies it
            // when the options are first read. This stub runs it at once and registers the
            // resulting object, so options configured later through the options system never reach
            // it.
            setupAction(options);
            services.AddSingleton(options);
            services.AddHttpContextAccessor();
            services.AddScoped<IIdentityServerInteractionService, InteractionService>();
            services.AddSingleton<ISigningKeyProtector, SigningKeyProtector>();
            services.AddScoped<KeyMaterial>();
            return new IdentityServerBuilder(services);
        }

        public static IIdentityServerBuilder AddConfigurationStore(this IIdentityServerBuilder builder, Action<ConfigurationStoreOptions> storeOptionsAction)
        {
            var options = new ConfigurationStoreOptions();
            storeOptionsAction(options);
            builder.Services.AddSingleton(options);
            builder.Services.AddDbContext<ConfigurationDbContext>(o => options.ConfigureDbContext?.Invoke(o));
            builder.Services.AddScoped<IConfigurationDbContext>(p => p.GetRequiredService<ConfigurationDbContext>());
            return builder;
        }

        /// <summary>The operational store holds the signing keys only: the stand-in stores no grants.</summary>
        public static IIdentityServerBuilder AddOperationalStore(this IIdentityServerBuilder builder, Action<OperationalStoreOptions> storeOptionsAction)
        {
            var options = new OperationalStoreOptions();
            storeOptionsAction(options);
            // This stub never acts on EnableTokenCleanup or TokenCleanupInterval, whereas Duende
            // starts a background cleanup of expired grants when cleanup is enabled.
            builder.Services.AddSingleton(options);
            builder.Services.AddDbContext<PersistedGrantDbContext>(o => options.ConfigureDbContext?.Invoke(o));
            builder.Services.AddScoped<ISigningKeyStore, SigningKeyStore>();
            return builder;
        }

        /// <summary>The pages sign in with ASP.NET Identity's cookie already; nothing more is joined.</summary>
        public static IIdentityServerBuilder AddAspNetIdentity<TUser>(this IIdentityServerBuilder builder) where TUser : class => builder;

        public static IIdentityServerBuilder AddExtensionGrantValidator<T>(this IIdentityServerBuilder builder) where T : class, IExtensionGrantValidator
        {
            builder.Services.AddTransient<IExtensionGrantValidator, T>();
            return builder;
        }

        public static IIdentityServerBuilder AddResourceOwnerValidator<T>(this IIdentityServerBuilder builder) where T : class, IResourceOwnerPasswordValidator
        {
            builder.Services.AddTransient<IResourceOwnerPasswordValidator, T>();
            return builder;
        }

        public static IIdentityServerBuilder AddProfileService<T>(this IIdentityServerBuilder builder) where T : class, IProfileService
        {
            builder.Services.AddTransient<IProfileService, T>();
            return builder;
        }

        /// <summary>Redirect URIs are checked at the authorize endpoint, which the stand-in lacks.</summary>
        public static IIdentityServerBuilder AddAppAuthRedirectUriValidator(this IIdentityServerBuilder builder) => builder;

        public static AuthenticationBuilder AddLocalApi(this AuthenticationBuilder builder) =>
            builder.AddScheme<AuthenticationSchemeOptions, LocalApiAuthenticationHandler>(IdentityServerConstants.LocalApi.AuthenticationScheme, null);
    }
}

namespace Microsoft.AspNetCore.Builder
{
    public static class IdentityServerApplicationBuilderExtensions
    {
        public static IApplicationBuilder UseIdentityServer(this IApplicationBuilder app) => app.UseMiddleware<IdentityServerMiddleware>();
    }
}
