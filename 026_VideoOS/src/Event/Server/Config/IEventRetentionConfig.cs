/*
 * Event retention settings: default and access control retention values, and retention sets for
 * all events and for defaults. Retention can be looked up by event type or by event group; each
 * lookup returns false when no value is found. Group retention can also be set.
 */
using System;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.WebService.Configuration;

namespace VideoOS.Event.Server.Config
{
    internal interface IEventRetentionConfig
    {
        int DefaultRetention { get; set; }
        int AccessControlRetention { get; set; }
        EventRetentions AllEventRetentions { get; }
        EventRetentions DefaultEventRetentions { get; }

        void SetAllEventRetentions(UserId[] userIds, EventRetentions value);
        bool TryGetEventTypeRetention(Guid eventTypeId, out int expireTime);
        bool TryGetEventGroupRetention(Guid eventGroupId, out int expireTime);
        void SetEventGroupRetention(Guid eventGroupId, int expireTime);
    }
}
