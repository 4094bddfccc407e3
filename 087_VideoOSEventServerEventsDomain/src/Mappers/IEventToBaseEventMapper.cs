/*
 * Maps a domain Event to a BaseEvent, the reverse of IBaseEventToEventMapper.
 */
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Mappers
{
    public interface IEventToBaseEventMapper
    {
        BaseEvent ToBaseEvent(Event inputEvent);
    }
}
