/*
 * Contract for extracting event data from a platform event, using a REST resource converter to
 * shape the result.
 */
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventDataProviders
{
    public interface IMapperEventDataProvider
    {
        object GetEventData(BaseEvent baseEvent, IRestResourceConverter converter);
    }
}
