/*
 * Batch of protocol events serialized under a single events array. JsonIgnore keeps the sequence
 * number on the server side.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class EventsMessage
    {
        public EventsMessage(long sequenceNumber, IEnumerable<Event> events)
        {
            SequenceNumber = sequenceNumber;
            Events = events;
        }

        [JsonIgnore]
        public long SequenceNumber { get; }

        public IEnumerable<Event> Events { get; }

        public string ToJson()
        {
            var settings = new JsonSerializerSettings();
            settings.ContractResolver = new DefaultContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy(true, false)
            };
            // Ignore drops null properties globally, but Event.Source's own Include setting takes
            // precedence, so a null source is still written.
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(this, settings);

        }
    }
}
