using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    /// <summary>
    /// Builds the event type for a base event.
    /// </summary>
    internal interface IMapperEventTypeProvider
    {
        EventType CreateEventType(BaseEvent baseEvent);
    }
}
