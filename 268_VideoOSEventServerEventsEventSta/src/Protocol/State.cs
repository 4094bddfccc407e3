/*
 * JSON shape of a state message. specversion is fixed at "1.0", and id is a fresh Guid created
 * with each instance, so two States built from the same event get different ids.
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class State
    {
        [JsonProperty("specversion")] public string SpecVersion => "1.0";
        [JsonProperty("type")] public Guid Type { get; set; }
        [JsonProperty("source")] public string Source { get; set; }

        [JsonProperty("id")] public Guid Id { get; } = Guid.NewGuid();

        [JsonProperty("time")] public DateTime Time { get; set; }

        [JsonProperty("stategroupid")] public Guid StateGroupId { get; set; }
    }
}
