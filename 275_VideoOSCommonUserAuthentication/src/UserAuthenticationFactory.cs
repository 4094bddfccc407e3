/*
 * Builds the authentication object graph from a service URI and a logger. Four public entry points
 * choose between the synchronous and asynchronous front ends, and between plain and OAuth
 * connections. The OAuth variants differ only in passing the token cache to both proxy factories.
 * Two private builders then wire up one identity verification handler, one set of caches, and the
 * token, credential and SID validations. Permission checks exist only on the synchronous path.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using IdentityServer.Common.Handlers;
    using Microsoft.Extensions.Logging;
    using WebService.Common;

    /// <summary>
    /// Creates UserAuthentication objects.
    /// </summary>
    public static class UserAuthenticationFactory
    {
        /// <summary>
        /// Creates a user authentication object.
        /// </summary>
        /// <param name="serviceUri">Enterprise Security service URI.</param>
        /// <param name="logger">Database logger.</param>
        /// <returns>User authentication object.</returns>
        public static IUserAuthentication Create(Uri serviceUri, ILogger logger)
        {
            // Without a token cache, ServerCommandServiceProxyFactory creates proxies from host
            // and port only. It rejects a null serviceUri with ArgumentNullException.
            return Create(
                new SecurityProxyFactory(serviceUri),
                new VideoOS.Common.UserAuthentication.Handlers.ServerCommandServiceProxyFactory(serviceUri),
                logger);
        }

        /// <summary>
        /// Creates a user authentication object with oAuth token cache support.
        /// </summary>
        /// <param name="serviceUri">Enterprise Security service URI.</param>
        /// <param name="tokenCache">Communication token cache</param>
        /// <param name="logger">Database logger.</param>
        /// <returns>User authentication object.</returns>
        public static IUserAuthentication CreateOAuth(Uri serviceUri, ITokenCache tokenCache, ILogger logger)
        {
            // With a token cache, the server command proxies are marked secure exactly when the
            // URI scheme is https.
            return Create(
                new SecurityProxyFactory(serviceUri, tokenCache),
                new VideoOS.Common.UserAuthentication.Handlers.ServerCommandServiceProxyFactory(serviceUri, tokenCache),
                logger);
        }

        /// <summary>
        /// Creates an asynchronous user authentication object.
        /// </summary>
        /// <param name="serviceUri">Enterprise Security service URI.</param>
        /// <param name="logger">Database logger.</param>
        public static IUserAuthenticationAsync CreateForAsync(Uri serviceUri, ILogger logger)
        {
            // Same plain connection setup as Create, but the result has no permission checking.
            return CreateForAsync(
                new SecurityProxyFactory(serviceUri),
                new VideoOS.Common.UserAuthentication.Handlers.ServerCommandServiceProxyFactory(serviceUri),
                logger);
        }

        /// <summary>
        /// Creates an asynchronous user authentication object with oAuth token cache support.
        /// </summary>
        /// <param name="serviceUri">Enterprise Security service URI.</param>
        /// <param name="tokenCache">Communication token cache</param>
        /// <param name="logger">Database logger.</param>
        public static IUserAuthenticationAsync CreateOAuthForAsync(Uri serviceUri, ITokenCache tokenCache, ILogger logger)
        {
            // OAuth counterpart of CreateForAsync; the token cache reaches both the security and
            // the server command proxy factories.
            return CreateForAsync(
                new SecurityProxyFactory(serviceUri, tokenCache),
                new VideoOS.Common.UserAuthentication.Handlers.ServerCommandServiceProxyFactory(serviceUri, tokenCache),
                logger);
        }

        /// <summary>
        /// Construction order follows the dependencies: the cache factory needs the identity
        /// verification handler, and every validation needs the caches it produces.
        /// </summary>
        private static UserAuthentication Create(
            SecurityProxyFactory securityProxyFactory,
            VideoOS.Common.UserAuthentication.Handlers.ServerCommandServiceProxyFactory serverCommandServiceProxyFactory,
            ILogger logger)
        {
            // One handler instance serves token, credential and SID validation as well as the
            // cache factory.
            var identityVerificationHandler = new IdentityVerificationHandler(securityProxyFactory, logger);
            var cache = UserAuthenticationCacheFactory.Create(logger, identityVerificationHandler);
            var tokenValidator = new TokenValidator(logger, serverCommandServiceProxyFactory);
            // The token, credential and SID validations share cache.UserCache, so a user found by
            // one path is visible to the others.
            var tokenValidation = new VMOTokenValidation(cache.UserCache, logger, cache.TokenCache, tokenValidator, identityVerificationHandler);
            var credentialValidation = new VmoCredentialValidation(cache.UserCache, logger, cache.CredentialsCache, identityVerificationHandler);
            var sidValidation = new SidValidation(cache.UserCache, logger, identityVerificationHandler);
            // Permission checks use the same security proxy factory as identity verification, and
            // their answers are stored in cache.PermissionCache.
            var permissionCheckHandler = new PermissionCheckHandler(securityProxyFactory, logger);
            var lookup = new PermissionLookup(permissionCheckHandler, cache.PermissionCache);
            // Only the four parts are passed on; the cache set itself is not handed over.
            var user = new UserAuthentication(tokenValidation, credentialValidation, lookup, sidValidation);
            return user;
        }

        /// <summary>
        /// Mirror of Create without the permission check handler and lookup, so
        /// cache.PermissionCache is never read on this path.
        /// </summary>
        private static UserAuthenticationAsync CreateForAsync(
            SecurityProxyFactory securityProxyFactory,
            VideoOS.Common.UserAuthentication.Handlers.ServerCommandServiceProxyFactory serverCommandServiceProxyFactory,
            ILogger logger)
        {
            var identityVerificationHandler = new IdentityVerificationHandler(securityProxyFactory, logger);
            var cache = UserAuthenticationCacheFactory.Create(logger, identityVerificationHandler);
            var tokenValidator = new TokenValidator(logger, serverCommandServiceProxyFactory);
            var tokenValidation = new VMOTokenValidation(cache.UserCache, logger, cache.TokenCache, tokenValidator, identityVerificationHandler);
            var credentialValidation = new VmoCredentialValidation(cache.UserCache, logger, cache.CredentialsCache, identityVerificationHandler);
            var sidValidation = new SidValidation(cache.UserCache, logger, identityVerificationHandler);
            var userAuth = new UserAuthenticationAsync(tokenValidation, credentialValidation, sidValidation);
            return userAuth;
        }
    }
}
