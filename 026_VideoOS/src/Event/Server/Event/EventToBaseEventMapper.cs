/*
 * Turns a domain Event back into a platform BaseEvent. The source item and the message text are
 * resolved from the event type id. The event converter then builds the base event from them plus
 * metadata parsed from dictionary data. Header fields are copied from the input, and the type of
 * Data picks the final form: unchanged, analytics or free form. Null is returned when no source
 * item or no base event can be produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Central.Util;
using VideoOS.Event.Server.Event.BaseEventProviders;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;

namespace VideoOS.Event.Server.Event
{
    using Event = VideoOS.EventServer.Events.Domain.Entity.Event;

    public class EventToBaseEventMapper : IEventToBaseEventMapper
    {
        private readonly IEventConverter _eventConverter;
        /// <summary>
        /// Looked up by event type id to find the message text for the base event.
        /// </summary>
        private readonly IEnumerable<IDictTryGetValue<Guid, string>> _eventIdToMessageConvertors;
        private readonly IRestResourceConverter _sourceConverter;

        public EventToBaseEventMapper(IEventConverter eventConverter, IEnumerable<IDictTryGetValue<Guid, string>> eventIdToMessageConvertors, IRestResourceConverter sourceConverter)
        {
            _eventConverter = eventConverter;
            _eventIdToMessageConvertors = eventIdToMessageConvertors;
            _sourceConverter = sourceConverter;
        }

        public BaseEvent ToBaseEvent(Event inputEvent)
        {
            BaseItem sourceItem = GetSourceItem(inputEvent);
            if(sourceItem == null)
            {
                return null;
            }
            
            string eventMessage = GetBaseEventMessage(inputEvent);

            Guid messageId = _eventConverter.GetMessageId(eventMessage, inputEvent.EventType.Id);
            KeyValuePair<string, string>[] encodedDataKeyValuePair = null;
            // Only string-to-string dictionary data feeds metadata parsing; any other data gives
            // an empty array.
            if (inputEvent.Data is Dictionary<string, string> eventDataDictionary) {
                encodedDataKeyValuePair = eventDataDictionary.ToArray();
            }
            else {
                encodedDataKeyValuePair = Array.Empty<KeyValuePair<string, string>>();
            }

            ParseMetadataResult metadataParsingResult = _eventConverter.ParseMetadata(eventMessage, encodedDataKeyValuePair);

            BaseEvent baseEvent = _eventConverter.ConvertBaseItemToBaseEvent(sourceItem, eventMessage, messageId, inputEvent.Timestamp, metadataParsingResult.ReferenceIds, metadataParsingResult.OtherMetadata);

            if(baseEvent == null) 
            {
                return null;
            }

            // Set again after construction so the result carries the input's timestamp, id and
            // tag.
            baseEvent.EventHeader.Timestamp = inputEvent.Timestamp;
            baseEvent.EventHeader.ID = inputEvent.Id;
            baseEvent.EventHeader.CustomTag = inputEvent.Tag;

            // Without data, the base event is returned as built.
            if (inputEvent.Data == null)
            {
                return baseEvent;
            }

            if (inputEvent.Data is AnalyticsData analyticsData)
            {
                return AnalyticsEventProvider.GetAnalyticsEvent(baseEvent, analyticsData, _sourceConverter);
            }
            
            if (inputEvent.Data is AccessControlData)
            {
                throw new NotImplementedException();
            }

            // Every other data type, dictionary data included, goes to the free-form provider.
            return FreeFormEventProvider.GetFreeFormEvent(baseEvent, inputEvent.Data, _sourceConverter);
        }

        private BaseItem GetSourceItem(Event inputEvent)
        {
            // A null EventSource passes a null object id, leaving the choice to the converter with
            // only the type id.
            return _eventConverter.GetBaseItem(inputEvent.EventSource?.ObjectId, inputEvent.EventType.Id);
        }

        private string GetBaseEventMessage(Event inputEvent)
        {
            _eventIdToMessageConvertors.TryGetValue(inputEvent.EventType.Id, out string eventMessage);
            // When no lookup knows the type and the data is analytics, the fixed text "Analytics
            // Event" is used; otherwise the result may be null.
            if(eventMessage == null && inputEvent.Data is AnalyticsData)
            {
                return "Analytics Event";
            }

            return eventMessage;
        }
    }
}
