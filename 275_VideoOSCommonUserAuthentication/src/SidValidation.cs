/*
 * Resolves a SID string to a user. It answers from the user cache first and asks the identity
 * verification handler only on a miss. Any user it finds is added to that cache.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using Microsoft.Extensions.Logging;

    internal class SidValidation : Validation, ISidValidation
    {
        private readonly IIdentityVerificationHandler _identityVerificationHandler;

        public SidValidation(
            IUserCache userCache,
            ILogger logger,
            IIdentityVerificationHandler identityVerificationHandler)
            : base(userCache, logger)
        {
            _identityVerificationHandler = identityVerificationHandler ?? throw new ArgumentNullException(nameof(identityVerificationHandler));
        }

        public IUser Validate(string sid)
        {
            // A null or empty SID returns null without touching the cache or the handler.
            if (string.IsNullOrEmpty(sid))
            {
                return null;
            }

            IUser user = UserCache.GetUser(sid);
            if (user != null)
            {
                return user;
            }

            var identity = _identityVerificationHandler.VerifySid(sid);
            user = identity?.ToUser();

            // A failed lookup caches nothing, so the next call for the same SID asks the handler
            // again.
            if (user != null)
            {
                UserCache.AddOrUpdateUser(user);
            }

            return user;
        }

        /// <summary>
        /// Empty because the user cache is shared with the other validations built by the factory
        /// and is not owned here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
