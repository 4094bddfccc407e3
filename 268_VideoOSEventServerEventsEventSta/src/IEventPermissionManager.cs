/*
 * Defines the check of whether a given user may receive a given event.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IEventPermissionManager
    {
        bool IsPermitted(IUser user, Event eventToCheck);
    }
}
