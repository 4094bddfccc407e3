namespace VideoOS.Common.UserAuthentication
{
    using System;
    using IdentityServer.Common.Handlers;
    using Microsoft.Extensions.Logging;
    using WebService.Common;

    /// <summary>
    /// Creates UserCache objects.
    /// </summary>
    public static class UserCacheFactory
    {
        /// <summary>
        /// Creates a user cache object.
        /// </summary>
        /// <param name="serviceUri">Enterprise Security service URI.</param>
        /// <param name="logger">Database logger.</param>
        /// <returns>User cache object.</returns>
        public static IUserCache Create(Uri serviceUri, ILogger logger)
        {
            // Builds a full cache bundle but hands back only the user cache; the token,
            // credentials and permission caches made here are unreachable from the caller.
            var identityVerificationHandler = new IdentityVerificationHandler(new SecurityProxyFactory(serviceUri), logger);
            var cache = UserAuthenticationCacheFactory.Create(logger, identityVerificationHandler);
            return cache.UserCache;
        }

        /// <summary>
        /// Creates a user cache object with oAuth token cache support.
        /// </summary>
        /// <param name="serviceUri">Enterprise Security service URI.</param>
        /// <param name="tokenCache">Communication token cache</param>
        /// <param name="logger">Database logger.</param>
        /// <returns>User cache object.</returns>
        public static IUserCache CreateOAuth(Uri serviceUri, ITokenCache tokenCache, ILogger logger)
        {
            // Same as Create, but the security proxy carries the OAuth token cache when it calls
            // the service.
            var identityVerificationHandler = new IdentityVerificationHandler(new SecurityProxyFactory(serviceUri, tokenCache), logger);
            var cache = UserAuthenticationCacheFactory.Create(logger, identityVerificationHandler);
            return cache.UserCache;
        }
    }
}
