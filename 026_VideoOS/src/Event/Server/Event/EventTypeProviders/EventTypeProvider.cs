/*
 * Base class for event type providers. A subclass claims a base event through IsSpecifiedBy and
 * supplies the type id through GetEventTypeId. CreateEventType pairs that id with the state group
 * id resolved from it by the injected provider.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform.Data;
using EventType = VideoOS.EventServer.Events.Domain.Entity.EventType;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    internal abstract class EventTypeProvider : ITypeProvider, IMapperEventTypeProvider
    {
        private readonly IStateGroupIdProvider _stateGroupIdProvider;

        /// <summary>
        /// Static set shared by all subclasses, built once from the converter's message ids when
        /// the class is first used.
        /// </summary>
        protected static HashSet<Guid> MessageIds = new HashSet<Guid>(CorporateEventConverter.GetMessagesId());

        public EventTypeProvider(IStateGroupIdProvider stateGroupIdProvider)
        {
            _stateGroupIdProvider = stateGroupIdProvider;
        }

        public abstract bool IsSpecifiedBy(BaseEvent baseEvent);

        protected abstract Guid GetEventTypeId(BaseEvent baseEvent);

        public EventType CreateEventType(BaseEvent baseEvent)
        {
            // The type id is computed first, because the state group id is derived from it.
            var typeId = GetEventTypeId(baseEvent);
            
            return new EventType()
            {
                Id = typeId,
                StateGroupId = _stateGroupIdProvider.GetStateGroupIdFromEventId(typeId),
            };
        }
    }
}
