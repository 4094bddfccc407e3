/*
 * Common base for the credential and token validators. It rejects a null user cache, server URI or
 * logger at construction and exposes them to subclasses as read-only properties, so every subclass
 * can rely on all three being set.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Diagnostics.Logging;


namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    abstract class ValidationBase
    {
        protected IUserCache UserCache { get; }
        protected Uri ServerUri { get; }
        protected ILog Logger { get; }

        protected ValidationBase(IUserCache userCache, Uri serverUri, ILog logger)
        {
            if (userCache == null)
            {
                throw new ArgumentNullException(nameof(userCache));
            }

            if (serverUri == null)
            {
                throw new ArgumentNullException(nameof(serverUri));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            UserCache = userCache;
            ServerUri = serverUri;
            Logger = logger;
        }
    }
}
