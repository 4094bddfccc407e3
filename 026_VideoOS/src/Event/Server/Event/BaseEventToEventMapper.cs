/*
 * Converts a platform BaseEvent into the domain Event delivered to event receivers. The factory
 * supplies the instance. The type, source and data providers each fill their part, and header
 * fields are copied straight across. All five dependencies are passed through NullCheck in the
 * constructor and then kept for every mapping.
 */
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Event.Server.Event.EventDataProviders;
using VideoOS.Event.Server.Event.EventTypeProviders;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.Event
{
    using Event = VideoOS.EventServer.Events.Domain.Entity.Event;

    internal sealed class BaseEventToEventMapper : IBaseEventToEventMapper
    {
        private readonly IEventFactory _eventFactory;
        private readonly IMapperEventTypeProvider _eventTypeProvider;
        private readonly IMapperEventSourceProvider _eventSourceProvider;
        private readonly IMapperEventDataProvider _eventDataProvider;
        private readonly IRestResourceConverter _sourceConverter;

        public BaseEventToEventMapper(IEventFactory eventFactory,
                                      IMapperEventTypeProvider eventTypeProvider,
                                      IMapperEventSourceProvider eventSourceProvider,
                                      IMapperEventDataProvider eventDataProvider,
                                      IRestResourceConverter sourceConverter)
        {
            eventFactory.NullCheck(nameof(eventFactory));
            eventTypeProvider.NullCheck(nameof(eventTypeProvider));
            eventSourceProvider.NullCheck(nameof(eventSourceProvider));
            eventDataProvider.NullCheck(nameof(eventDataProvider));
            sourceConverter.NullCheck(nameof(sourceConverter));

            _eventFactory = eventFactory;
            _eventTypeProvider = eventTypeProvider;
            _eventSourceProvider = eventSourceProvider;
            _eventDataProvider = eventDataProvider;
            _sourceConverter = sourceConverter;
        }

        public Event ToEvent(BaseEvent baseEvent)
        {
            // EventFactory ignores the base event and returns a blank Event, so every field the
            // result needs is set below.
            var outputEvent = _eventFactory.CreateInstance(baseEvent);
            outputEvent.EventType = _eventTypeProvider.CreateEventType(baseEvent);
            // Both the source and its name come from the same source provider.
            outputEvent.EventSource = _eventSourceProvider.GetEventSource(baseEvent);
            outputEvent.EventSourceName = _eventSourceProvider.GetEventSourceName(baseEvent);
            // A null header message becomes an empty string. The id, timestamp and tag are copied
            // unchanged.
            outputEvent.Message = baseEvent.EventHeader.Message ?? string.Empty;
            outputEvent.Id = baseEvent.EventHeader.ID;
            outputEvent.Timestamp = baseEvent.EventHeader.Timestamp;
            // The source converter is passed on, so the data provider can convert resources inside
            // the event data.
            outputEvent.Data = _eventDataProvider.GetEventData(baseEvent, _sourceConverter);
            outputEvent.Tag = baseEvent.EventHeader.CustomTag;
            return outputEvent;
        }
    }
}
