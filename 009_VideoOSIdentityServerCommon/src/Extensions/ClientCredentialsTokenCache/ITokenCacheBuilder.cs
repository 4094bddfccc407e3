namespace VideoOS.IdentityServer.Common.Extensions.ClientCredentialsTokenCache
{
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Token cache builder.
    /// </summary>
    public interface ITokenCacheBuilder
    {
        /// <summary>
        /// Gets the services.
        /// </summary>
        IServiceCollection Services { get; }
    }
}
