/*
 * Wraps the service collection that AddClientCredentialsTokenCache filled, so further registration
 * calls can chain off the returned builder.
 */
namespace VideoOS.IdentityServer.Common.Extensions.ClientCredentialsTokenCache
{
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Token cache builder.
    /// </summary>
    public class TokenCacheBuilder : ITokenCacheBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TokenCacheBuilder"/> class.
        /// </summary>
        /// <param name="services">The Service collections.</param>
        public TokenCacheBuilder(IServiceCollection services)
        {
            // The reference is kept as given, so anything added through Services lands in the
            // caller's own registrations.
            this.Services = services;
        }

        /// <summary>
        /// Gets the services.
        /// </summary>
        public IServiceCollection Services { get; }
    }
}
