/*
 * Basic alarm priority record with an id, a numeric level and a name, all required when read from
 * JSON; AlarmPriorityConfigDto builds on it.
 */
using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    [ModelName("AlarmPriority")]
    public class AlarmPriorityDto
    {
        [JsonProperty("id", Required = Required.Always)]
        public Guid Id { get; set; }
        
        [JsonProperty("level", Required = Required.Always)]
        public int Level { get; set; }
        
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }
    }
}
