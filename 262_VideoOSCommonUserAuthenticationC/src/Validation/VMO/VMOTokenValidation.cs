/*
 * Validates tokens against the management server. The token goes to the server's ServerConnector
 * endpoint, the name it returns is checked by the shared identity verification handler, and the
 * verified identity is turned into the user that the base class caches.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.Validation.VMO
{
    class VMOTokenValidation : TokenValidation
    {
        private readonly IIdentityVerificationHandler _identityVerificationHandler;

        public VMOTokenValidation(IUserCache userCache, Uri serverUri, ILog logger, ServerType serverType, IMemoryCacheWrapper<Token> tokenCache, ITokenValidator tokenValidator, IIdentityVerificationHandler identityVerificationHandler)
            :base(userCache, serverUri, logger, serverType, tokenCache, tokenValidator)
        {
            if (identityVerificationHandler == null)
            {
                throw new ArgumentNullException(nameof(identityVerificationHandler));
            }

            _identityVerificationHandler = identityVerificationHandler;
        }

        protected override IUser DoValidate(string tokenString)
        {
            var request = new UriBuilder(ServerUri);
            // Setting Path replaces any path already in ServerUri, and the trailing '/' is what
            // lets TokenValidator append its file name.
            request.Path = "ServerConnector/";

            var basicUser = TokenValidator.DoRequest(request.Uri, tokenString);

            var user = _identityVerificationHandler.VerifyBasicUser(basicUser);

            // A null identity becomes a null user, which the base class treats as a rejected
            // token.
            return user?.ToUser();
        }
    }
}
