/*
 * Registers the client credentials token cache and everything it depends on in one call. The
 * caller's setup action configures TokenCacheOptions, which is also exposed as a plain singleton.
 * SecretOptionsSetup fills the client secret from the secret handler. The token handler singleton
 * combines both into an IdentityServerTokenHandler, on which the token cache sits. Most
 * registrations use TryAdd, so services the caller registered earlier are kept.
 */
using System;
using Microsoft.Extensions.Options;
using VideoOS.Common.Crypto;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.IdentityServer.Common.Extensions.ClientCredentialsTokenCache
{
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.DependencyInjection.Extensions;

    /// <summary>
    /// Token cache extensions.
    /// </summary>
    public static class TokenCacheExtensions
    {
        /// <summary>
        /// Adds token cache to the service collection, to be able to share tokens between requests.
        /// </summary>
        /// <param name="services">The services collection.</param>
        /// <param name="setupAction">The setup action.</param>
        /// <returns>An ITokenCacheBuilder.</returns>
        /// <exception cref="ArgumentNullException">Thrown if any of the params is null.</exception>
        public static ITokenCacheBuilder AddClientCredentialsTokenCache(this IServiceCollection services, Action<TokenCacheOptions> setupAction)
        {
            ArgumentNullException.ThrowIfNull(services, nameof(services));
            ArgumentNullException.ThrowIfNull(setupAction, nameof(setupAction));

            // Lets consumers resolve TokenCacheOptions directly and get the configured value
            // without depending on IOptions.
            services.TryAddSingleton(sp =>
                sp.GetRequiredService<IOptions<TokenCacheOptions>>().Value);

            services.Configure(setupAction);

            // TryAddEnumerable stops a repeated call from adding SecretOptionsSetup twice, which
            // would run the secret handler twice per options build.
            services.TryAddEnumerable(ServiceDescriptor.Singleton<IConfigureOptions<SecretOptions>, SecretOptionsSetup>());

            // Unlike the TryAdd calls, this adds a registration on every call, and single
            // resolution uses the last one. It copies the configured secret into a fresh instance.
            services.AddSingleton<SecretOptions>(sp =>
                                                                              {
                                                                                  var online = sp.GetRequiredService<IOptions<SecretOptions>>();

                                                                                  return new SecretOptions
                                                                                  {
                                                                                      ClientSecret = online.Value.ClientSecret
                                                                                  };
                                                                            });
            
            services.AddFileSecretProvider();
            services.TryAddSingleton<ISecretHandler, SecretHandler>();

            services.TryAddSingleton<IIdentityServerTokenHandler>(sp =>
            {
                var tokenCacheOptions = sp.GetRequiredService<TokenCacheOptions>();
                var secretOptions = sp.GetRequiredService<IOptions<SecretOptions>>().Value;

                // Options are read when the handler is first resolved, so the secret file is read
                // at that point rather than at registration.
                return new IdentityServerTokenHandler(new IdentityServerClientSettings(tokenCacheOptions.AuthorizationServer, tokenCacheOptions.ClientId), tokenCacheOptions.Scope, secretOptions.ClientSecret);
            });

            services.TryAddSingleton<ITokenCache, TokenCache>();

            return new TokenCacheBuilder(services);
        }
    }
}
