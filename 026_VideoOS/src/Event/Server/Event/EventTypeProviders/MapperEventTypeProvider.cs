/*
 * Chooses how to build an EventType for a base event by asking an ordered list of type providers.
 * The first provider that says it recognizes the event creates the type. All providers share the
 * same IStateGroupIdProvider.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;
using EventType = VideoOS.EventServer.Events.Domain.Entity.EventType;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    internal sealed class MapperEventTypeProvider : IMapperEventTypeProvider
    {
        /// <summary>
        /// Fixed at construction and never changed. Iteration follows list order, which the
        /// first-match rule in CreateEventType relies on.
        /// </summary>
        private readonly IEnumerable<ITypeProvider> _types;

        public MapperEventTypeProvider(IStateGroupIdProvider stateGroupIdProvider)
        {
            // Note: Order is important! First match is Ok!
            _types = new List<ITypeProvider>
                    {
                        new CorporateEventTypeIdInMessageIdProvider(stateGroupIdProvider),
                        new CorporateEventTypeInSourceIdProvider(stateGroupIdProvider),
                        new EventServerTypeIdInMessageIdProvider(stateGroupIdProvider), // Must be after CorporateEventTypeIdInMessageId/Guid
                    };
        }

        public EventType CreateEventType(BaseEvent baseEvent)
        {
            // FirstOrDefault stops at the first provider whose IsSpecifiedBy returns true. When
            // none matches, the null-conditional call returns null instead of throwing.
            return _types.FirstOrDefault(x => x.IsSpecifiedBy(baseEvent))?.CreateEventType(baseEvent);
        }

    }
}
