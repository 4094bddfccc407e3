/*
 * Token validation that asks the token service for the token's user name, then confirms that user
 * with the identity verification handler.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using Microsoft.Extensions.Logging;

    internal class VMOTokenValidation : TokenValidation
    {
        private readonly IIdentityVerificationHandler _identityVerificationHandler;

        public VMOTokenValidation(
            IUserCache userCache,
            ILogger logger,
            IMemoryCacheWrapper<Token> tokenCache,
            ITokenValidator tokenValidator,
            IIdentityVerificationHandler identityVerificationHandler)
            : base(userCache, logger, tokenCache, tokenValidator)
        {
            _identityVerificationHandler = identityVerificationHandler ?? throw new ArgumentNullException(nameof(identityVerificationHandler));
        }

        protected override IUser DoValidate(string tokenString)
        {
            var user = TokenValidator.DoRequest(tokenString);
            // The returned user is built from the verified Identity, not from the name-only user
            // the token service gave. A null Identity yields null, so the base class caches
            // nothing.
            var identity = _identityVerificationHandler.VerifyBasicUser(user);
            if (identity == null)
            {
                return null;
            }

            return identity.ToUser();
        }
    }
}
