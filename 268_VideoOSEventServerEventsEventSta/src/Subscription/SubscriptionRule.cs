/*
 * One include or exclude rule made of three specifiers, each either a wildcard or a set of Guids.
 * The specifiers are tested separately against an event's kind, its source object and a given
 * event type id. The kind comes from the injected mapper rather than from the event itself.
 */
using System;
using System.Linq;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Infrastructure.EventSource;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    public class SubscriptionRule
    {
        private readonly IEventToExtendedKindMapper _eventToExtendedKindMapper;

        public SubscriptionRule(IEventToExtendedKindMapper eventToExtendedKindMapper, Modifier modifier, Specifier<Guid> kinds, Specifier<Guid> sourceIds, Specifier<Guid> eventTypes)
        {
            _eventToExtendedKindMapper = eventToExtendedKindMapper;
            Modifier = modifier;
            Kinds = kinds;
            SourceIds = sourceIds;
            EventTypes = eventTypes;
        }
       
        public Modifier Modifier { get; }
        public Specifier<Guid> Kinds { get; }
        public Specifier<Guid> SourceIds { get; }
        public Specifier<Guid> EventTypes { get; }

        public bool IsFromSourceId(Event @event)
        {
            // An event whose source ObjectId is the default Guid matches every rule, even a rule
            // that lists specific source ids.
            return SourceIds.Wildcard || @event.EventSource.ObjectId == default(Guid) || SourceIds.Ids.Contains(@event.EventSource.ObjectId);
        }

        public bool IsOfEventTypeId(Guid eventTypeId)
        {
            return EventTypes.Wildcard || EventTypes.Ids.Contains(eventTypeId);
        }

        public bool IsOfKind(Event @event)
        {
            // The event is first mapped to its extended kind, which is then looked up in
            // Kinds.Ids.
            return Kinds.Wildcard || Kinds.Ids.Contains(_eventToExtendedKindMapper.EventToExtendedKind(@event));
        }
    }
}
