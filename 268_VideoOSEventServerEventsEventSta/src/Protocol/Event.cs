/*
 * Outgoing event shape with fixed lower-case JSON names and a constant specversion of 1.0. Source
 * is written even when null, while data and stategroupid are dropped when null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class Event
    {
        private Guid? _stateGroupId;

        [JsonProperty("specversion")]
        public string SpecVersion => "1.0";

        [JsonProperty("type")]
        public Guid Type { get; set; }

        [JsonProperty("source", NullValueHandling = NullValueHandling.Include)]
        public string Source { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }

        [JsonProperty("stategroupid", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? StateGroupId
        {
            // An empty Guid reads back as null, so stategroupid is left out of the JSON instead of
            // being sent as zeros.
            get => _stateGroupId == Guid.Empty ? null : _stateGroupId;
            set => _stateGroupId = value;
        }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public object Data { get; set; }
    }
}
