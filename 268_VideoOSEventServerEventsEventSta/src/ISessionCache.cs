/*
 * Declares the session store: sessions are fetched or created by id, with a resume point and user,
 * and are marked inactive by id.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface ISessionCache
    {
        ISession GetOrCreateSession(Guid sessionId, Guid lastGoodEventId, IUser user);
        void SessionInactive(Guid sessionId);
        int InactiveTimeoutSeconds { get; }
    }
}
