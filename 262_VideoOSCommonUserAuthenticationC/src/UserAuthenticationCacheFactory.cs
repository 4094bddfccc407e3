/*
 * Wires together the concrete components for an XPCO management server and returns them as one
 * IUserAuthenticationCache. One identity verification handler and one user cache are shared by the
 * credential and token paths, so both feed validated users into the same cache. The credential
 * path, the token path and the permission lookup each get their own named memory cache.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Common.UserAuthenticationCache.Validation;
using VideoOS.Common.UserAuthenticationCache.Validation.VMO;
using VideoOS.Diagnostics.Logging;


namespace VideoOS.Common.UserAuthenticationCache
{
    public static class UserAuthenticationCacheFactory
    {
        public static IUserAuthenticationCache Create(Uri serverUri, ServerType serverType, ILog logger)
        {
            // Any other server type throws NotImplementedException before anything is created, so
            // callers must pass XPCOManagementServer.
            if (serverType != ServerType.XPCOManagementServer)
            {
                throw new NotImplementedException("At the moment, XPCO only.");
            }

            var identityVerificationHandler = new IdentityVerificationHandler(serverUri, logger);
            var validatedUserCacheWrapper = new MemoryCacheWrapper<IUser>("ValidatedUserCache");
            var userCache = new UserCache(logger, validatedUserCacheWrapper);
            var vmoCredentialsCache = new CredentialsCache(new MemoryCacheWrapper<VMOValidationData>("CredentialsCache"), identityVerificationHandler, logger);
            ICredentialValidation credentialValidation = new VmoCredentialValidation(userCache, serverUri, logger, vmoCredentialsCache, identityVerificationHandler);

            var tokenCache = new MemoryCacheWrapper<Token>("TokenCache");
            var tokenValidator = new TokenValidator(logger);
            ITokenValidation tokenValidation = new VMOTokenValidation(userCache, serverUri, logger, serverType, tokenCache, tokenValidator, identityVerificationHandler);

            var permissionCheckHandler = new PermissionCheckHandler(serverUri, logger);
            var permissionCache = new MemoryCacheWrapper<bool?>("PermissionCache");
            // The permission check handler and its cache are created for this lookup alone and are
            // not shared with the validators.
            IPermissionLookup permissionLookup = new PermissionLookup(permissionCheckHandler, permissionCache);

            return new UserAuthenticationCache(userCache, tokenValidation, credentialValidation, permissionLookup);
        }
    }
}
