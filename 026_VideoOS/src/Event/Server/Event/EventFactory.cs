/*
 * Creates a new, empty domain Event for the mapper to fill; the base event argument is not read.
 */
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event
{
    internal sealed class EventFactory : IEventFactory
    {
        public VideoOS.EventServer.Events.Domain.Entity.Event CreateInstance(BaseEvent baseEvent)
        {
            return new VideoOS.EventServer.Events.Domain.Entity.Event();
        }
    }
}
