/*
 * Contract for building the event server's event type entity from a platform event.
 */
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;
using EventType = VideoOS.EventServer.Events.Domain.Entity.EventType;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    internal interface IMapperEventTypeProvider
    {
        EventType CreateEventType(BaseEvent baseEvent);
    }
}
