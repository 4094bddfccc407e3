/*
 * Static entry points that fetch event types through an event type component made from the request
 * context. Each call opens its own component and disposes it when the using block ends, and the
 * private constructor leaves only these static methods.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.BusinessObjects.EventTypes
{
    public sealed class EventType
    {
        private EventType() { }

        internal static EventTypeInfo GetEventType(IGeminiRequestContext requestContext, Guid eventTypeId)
        {
            using (IEventTypeComponent stateGroupComponent = requestContext.CreateEventTypeComponent())
            {
                return stateGroupComponent.GetEventType(eventTypeId);
            }
        }

        internal static IEnumerable<EventTypeInfo> GetEventTypes(IGeminiRequestContext requestContext, string[] generatorTypes, string idGenerator)
        {
            using (IEventTypeComponent stateGroupComponent = requestContext.CreateEventTypeComponent())
            {
                return stateGroupComponent.GetEventTypes(generatorTypes, idGenerator);
            }
        }

    }
}
