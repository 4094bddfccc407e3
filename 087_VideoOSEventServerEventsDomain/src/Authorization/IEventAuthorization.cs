/*
 * Contract for read and trigger checks on Event and BaseEvent. When isServiceToken is true, the
 * shown implementation skips all user permission checks.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Authorization
{
    public interface IEventAuthorization
    {
        bool CanRead(IUser[] users, Event eventToCheck, bool isServiceToken = false);
        bool CanRead(IUser[] users, BaseEvent eventToCheck, bool isServiceToken = false);
        bool CanTrigger(IUser[] users, Event eventToCheck, bool isServiceToken = false);
        bool CanTrigger(IUser[] users, BaseEvent eventToCheck, bool isServiceToken = false);
    }
}
