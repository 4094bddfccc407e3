/*
 * Narrows a sequence of events to those a given user may read, asking the event authorization
 * service about each event with the user's transformed ids. When no user is set, filtering is
 * switched off and every event passes through unchanged.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Common.UserAuthentication;
    using VideoOS.EventServer.Events.Domain.Entity;
    using VideoOS.EventServer.Common.Domain.UserValidation;
    using Authorization = VideoOS.EventServer.Events.Domain.Authorization;

    public class RightsFilter : IRightsFilter
    {
        private readonly IUser _user;
        private readonly Authorization.IEventAuthorization _eventAuthorization;
        private readonly IUserIdTransformer _userIdTransformer;

        public RightsFilter(IUser user,
            Authorization.IEventAuthorization eventPermissionManager,
            IUserIdTransformer userIdTransformer
            )
        {
            _user = user;
            _eventAuthorization = eventPermissionManager;
            _userIdTransformer = userIdTransformer;
        }

        public IEnumerable<Event> GetPermittedEvents(IEnumerable<Event> events)
        {
            if (_user == null)
            {
                return events;
            }

            // The result is lazy, so authorization runs only when the result is enumerated. The
            // user id transformation is repeated for every event that is checked.
            return events.Where(x => _eventAuthorization.CanRead(_userIdTransformer.Transform(new [] { _user }, false).ToArray(), x, false));
        }
    }
}
