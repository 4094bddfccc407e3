/*
 * Builds the shared authentication caches on the first call and returns that same instance on
 * every later call, ignoring the arguments passed to later calls. The first call wires the logger
 * and identity verification handler into the user and credentials caches, and each cache gets its
 * own named memory cache.
 */
using Microsoft.Extensions.Logging;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
    internal static class UserAuthenticationCacheFactory
    {
        private static IUserAuthenticationCache _authentication;

        public static IUserAuthenticationCache Create(
            ILogger logger,
            IIdentityVerificationHandler identityVerificationHandler)
        {
            if (_authentication == null)
            {
                var validatedUserCache = new MemoryCacheWrapper<IUser>("ValidatedUserCache");
                var userCache = new UserCache(
                    logger,
                    validatedUserCache);

                var credentialCache = new CredentialsCache(new MemoryCacheWrapper<VMOValidationData>("CredentialsCache"), identityVerificationHandler, logger);
                var tokenCache = new MemoryCacheWrapper<Token>("TokenCache");
                var permissionCache = new MemoryCacheWrapper<bool?>("PermissionCache");

                _authentication = new UserAuthenticationCache(userCache, credentialCache, tokenCache, permissionCache);
            }
            return _authentication;
        }
    }
}
