/*
 * Holds retention settings: default and access-control values, the full and default retention
 * sets, and TryGet lookups per event type and per event group. Setting the full set takes the
 * acting users.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Events.Domain.Retention
{
    public interface IEventRetentionConfig
    {
        int DefaultRetention { get; set; }
        int AccessControlRetention { get; set; }
        EventRetentions AllEventRetentions { get; }

        EventRetentions DefaultEventRetentions { get; }

        void SetAllEventRetentions(IUser[] userIds, EventRetentions value);

        bool TryGetEventTypeRetention(Guid eventTypeId, out int expireTime);

        bool TryGetEventGroupRetention(Guid eventGroupId, out int expireTime);
        void SetEventGroupRetention(Guid eventGroupId, int expireTime);
    }
}
