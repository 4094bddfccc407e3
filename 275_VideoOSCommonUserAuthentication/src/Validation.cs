/*
 * Base for the validations; it holds the user cache and logger, and a null for either throws
 * ArgumentNullException.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using Microsoft.Extensions.Logging;

    internal abstract class Validation
    {
        protected IUserCache UserCache { get; }
        protected ILogger Logger { get; }

        protected Validation(IUserCache userCache, ILogger logger)
        {
            UserCache = userCache ?? throw new ArgumentNullException(nameof(userCache));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }
    }
}
