/*
 * Reads an event's source FQID and display name straight from its header, with no null checks on
 * the header or the source.
 */
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    internal sealed class MapperEventSourceProvider : IMapperEventSourceProvider
    {
        public FQID GetEventSource(BaseEvent baseEvent)
        {
            return baseEvent.EventHeader.Source.FQID;
        }

        public string GetEventSourceName(BaseEvent baseEvent)
        {
            return baseEvent.EventHeader.Source.Name;
        }
    }
}
