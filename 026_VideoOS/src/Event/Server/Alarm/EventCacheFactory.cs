/*
 * Builds an EventCache from the given server and update controller, passing both straight to its
 * constructor.
 */
using VideoOS.Event.Server.Event;

namespace VideoOS.Event.Server.Alarm
{
    public static class EventCacheFactory
    {
        public static EventCache Create(Server server, EventLineFetchUpdateController eventUpdateController)
        {
            return new EventCache(server, eventUpdateController);
        }
    }
}
