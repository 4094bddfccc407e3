/*
 * Contract for finding the source of a platform event, both as an FQID and as a display name.
 */
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    internal interface IMapperEventSourceProvider
    {
        FQID GetEventSource(BaseEvent baseEvent);

        string GetEventSourceName(BaseEvent baseEvent);
    }
}
