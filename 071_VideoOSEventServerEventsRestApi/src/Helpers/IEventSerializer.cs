using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.RestApi.Dto;

namespace VideoOS.EventServer.Events.RestApi.Helpers
{
    /// <summary>
    /// Turns a stored event into the events REST API's event, with its data when asked for.
    /// </summary>
    public interface IEventSerializer
    {
        EventDto ToEventDto(Event inputEvent, bool includeData);
    }
}
