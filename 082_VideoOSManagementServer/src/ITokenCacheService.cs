using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides access to instances of the token cache.
    /// 
    /// Since the configuration of the clients are static for the lifetime of the
    /// MS process, the TokenCache instances will be static as well, and does not
    /// need to be disposed until MS is shutting down.
    /// 
    /// Mainly to provide a nice way to access TokenCaches in separate singleton 
    /// components, e.g. the TimerComponent, to avoid use of service locator
    /// patterns.
    /// </summary>
    internal interface ITokenCacheService
    {
        /// <summary>
        /// Gets an instance of TokenCache used when performing requests to IDP.
        /// </summary>
        /// <value>TokenCache instance.</value>
        ITokenCache IdpTokenCache { get; }

        /// <summary>
        /// Gets an instance of TokenCache used when performing requests to MS.
        /// </summary>
        /// <value>TokenCache instance.</value>
        ITokenCache ManagementServerTokenCache { get; }

        /// <summary>
        /// Gets an instance of TokenCache used when performing requests to the DataCollectorENS.
        /// </summary>
        /// <value>TokenCache instance.</value>
        ITokenCache DataCollectorTokenCache { get; }

        /// <summary>
        /// Gets an instance of TokenCache used when performing requests to Elastic enabled server logs endpoint.
        /// </summary>
        /// <value>TokenCache instance.</value>
        ITokenCache ServerLogsTokenCache { get; }
    }
}
