/*
 * Works out how many days an event is kept from its header. It checks a per-message-type setting
 * first, then the setting of the group the message type belongs to, then the configured default.
 * From that day count it derives whether to store the event at all and when it expires.
 */
using System;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Alarm;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.Event
{
    class EventRetentionManager
    {
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private readonly IConfigFilterManager _configFilterManager;

        public EventRetentionManager(IEventRetentionConfig eventRetentionConfig, IConfigFilterManager configFilterManager)
        {
            if (eventRetentionConfig == null) { throw new ArgumentNullException(nameof(eventRetentionConfig)); }
            if (configFilterManager == null) { throw new ArgumentNullException(nameof(configFilterManager)); }

            _eventRetentionConfig = eventRetentionConfig;
            _configFilterManager = configFilterManager;
        }

        /// <summary>
        /// Adds the resolved day count to the event's own timestamp. For example, a timestamp on
        /// day D with group retention 30 and no type-specific value expires on D + 30.
        /// </summary>
        public DateTime GetExpirationDate(EventHeader eventHeader)
        {
            return eventHeader.Timestamp.AddDays(ResolveExpireTime(eventHeader));
        }

        /// <summary>
        /// A resolved retention of zero or less means the event is not stored.
        /// </summary>
        public bool ShouldStoreEvent(EventHeader eventHeader)
        {
            return ResolveExpireTime(eventHeader) > 0;
        }

        /// <summary>
        /// The lookup order sets the priority: a type-specific value wins even over a group value,
        /// and the group is consulted only when the type has none.
        /// </summary>
        private int ResolveExpireTime(EventHeader eventHeader)
        {
            int retention;
            if (_eventRetentionConfig.TryGetEventTypeRetention(eventHeader.MessageId, out retention))
            {
                return retention;
            }

            // The group id is looked up only after the type-specific lookup fails.
            var groupId = _configFilterManager.LookupGroupId(eventHeader.MessageId);

            if (_eventRetentionConfig.TryGetEventGroupRetention(groupId, out retention))
            {
                return retention;
            }

            // Used when neither the message type nor its group has a retention setting.
            return _eventRetentionConfig.DefaultRetention;
        }
    }
}
