/*
 * Maps a BaseEvent to a domain Event. EventAuthorization treats a null result as unrestricted.
 */
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Mappers
{
    public interface IBaseEventToEventMapper
    {
        Event ToEvent(BaseEvent baseEvent);
    }
}
