/*
 * Pairs an event type with the sub-filter Guid collection given at construction; both are set once
 * and keep the references passed in.
 */
using System.Collections.ObjectModel;

using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.RuleItems
{
    public class EventTypeData
    {
        public EventTypeData(EventType eventType, Collection<System.Guid> subFilter)
        {
            EventType = eventType;
            SubFilter = subFilter;
        }

        public EventType EventType { get; private set; }

        public Collection<System.Guid> SubFilter { get; private set; }
    }
}
