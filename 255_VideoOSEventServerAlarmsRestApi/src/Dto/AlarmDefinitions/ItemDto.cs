/*
 * Names one referenced item by a required type string and an optional id Guid that may be absent
 * or null.
 */
using Newtonsoft.Json;
using System;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    public class ItemDto
    {
        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; set; }

        [JsonProperty("id", Required = Required.Default)]
        public Guid? Id { get; set; }
    }
}
