/*
 * Receives batches of events from the events-and-state session and hands each one to the alarm
 * processor as a domain event. For each event it resolves the source to an item and finds the base
 * event message for the event type through the injected lookups. It then derives the message id,
 * parses any JSON metadata into reference ids and other metadata, and converts all of it into a
 * BaseEvent.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsAndState;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class EventReceiver : IEventReceiver
    {
        private readonly Domain.IAlarmProcessor _alarmProcessor;
        private readonly IItemRepository _itemRepository;
        private readonly IRestResourceConverter _sourceConverter;
        private readonly IEventConverter _eventConverter;
        private readonly IEnumerable<IDictTryGetValue<Guid, string>> _eventIdToMessageConvertors;

        private readonly ILogger _logger = new LogWrapper("EventReceiver");

        internal EventReceiver(Domain.IAlarmProcessor alarmProcessor, IItemRepository itemRepository, IRestResourceConverter sourceConverter, IEventConverter eventConverter, IEnumerable<IDictTryGetValue<Guid, string>> eventIdToMessageConvertors)
        {
            _alarmProcessor = alarmProcessor;
            _itemRepository = itemRepository;
            _sourceConverter = sourceConverter;
            _eventConverter = eventConverter;
            _eventIdToMessageConvertors = eventIdToMessageConvertors;
        }

        /// <summary>
        /// Connection state changes are accepted and ignored.
        /// </summary>
        public async Task OnConnectionStateChangedAsync(ConnectionState newState)
        {
            await Task.CompletedTask;
        }

        public async Task OnEventsReceivedAsync(IEnumerable<Event> events)
        {
            // The batch runs on a thread-pool task. An exception from any event stops the
            // remaining events in that batch.
            await Task.Run(() =>
            {
                foreach (Event theEvent in events)
                {
                    FQID source = _sourceConverter.GetFQID(theEvent.Source);
                    var item = _itemRepository.GetItem(source.ObjectId);

                    string baseEventMessage = GetBaseEventMessage(theEvent.Type);
                    Guid eventMessageId = _eventConverter.GetMessageId(baseEventMessage, theEvent.Type);
                    var metadata = GetMetadata(theEvent);
                    // Without usable metadata, an empty result with null reference ids and null
                    // other metadata is passed on.
                    var parseMetadataResult = metadata != null ? _eventConverter.ParseMetadata(baseEventMessage, metadata.ToArray()) : new ParseMetadataResult(null, null);
                    BaseEvent baseEvent = _eventConverter.ConvertBaseItemToBaseEvent(item, baseEventMessage, eventMessageId, theEvent.Time, parseMetadataResult.ReferenceIds, parseMetadataResult.OtherMetadata);
                    _alarmProcessor.Process(baseEvent);
                }
            }).ContinueWith(t =>
            {
                // Failures are only logged, one message per inner exception. The task returned to
                // the session still completes normally.
                if (t.IsFaulted)
                {
                    foreach (var e in t.Exception.InnerExceptions)
                    {
                        _logger.LogError(e.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Returns null when the event carries no JSON, when the JSON text is empty, or when it
        /// cannot be read as an object. Values become strings, so {"a":1,"b":null} gives a="1" and
        /// b=null. The literal JSON null deserializes to null, the ToDictionary call then throws,
        /// and that also ends in the null return.
        /// </summary>
        private static Dictionary<string, string> GetMetadata(Event @event)
        {
            if (@event.JsonData != null)
            {
                string jsonString = @event.JsonData.ToJson();
                if (!string.IsNullOrEmpty(jsonString))
                {
                    try
                    {
                        // A null JSON value is kept as a null string.
                        return JsonConvert.DeserializeObject<Dictionary<string, Object>>(jsonString).ToDictionary(x => x.Key, x => x.Value?.ToString());
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            return null;
        }

        private string GetBaseEventMessage(Guid eventType)
        {
            // The found flag is discarded, so callers get only the out value.
            _eventIdToMessageConvertors.TryGetValue(eventType, out string messageId);
            return messageId;
        }
    }
}
