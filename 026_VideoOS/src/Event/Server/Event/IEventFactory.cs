/*
 * Contract for creating an event entity from a platform event.
 */
using VideoOS.Platform.Data;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.Event.Server.Event
{
    internal interface IEventFactory
    {
        VideoOS.EventServer.Events.Domain.Entity.Event CreateInstance(BaseEvent baseEvent);
    }
}
