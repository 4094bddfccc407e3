/*
 * Holds the core fields of an alarm disable: the source, the event types disabled for it, an
 * optional comment and an expiration time.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    [ModelName("SimpleAlarmDisable")]
    public class SimpleAlarmDisableDto
    {       
        /// <summary>
        /// These repeat the JSON keys below, so rename both together.
        /// </summary>
        internal const string SourceField = "source";
        internal const string DisabledEventTypesField = "disabledEventTypes";
       
        [JsonProperty("source", Required = Required.Always)]
        public string Source { get; set; }

        [JsonProperty("disabledEventTypes", Required = Required.Always)]
        public Guid[] DisabledEventTypes { get; set; }

        /// <summary>
        /// Has no Required setting, so the comment may be absent.
        /// </summary>
        [JsonProperty("comment")]        
        public string Comment { get; set; }
       
        /// <summary>
        /// IsoDateTimeConverter reads and writes this value as ISO 8601 text.
        /// </summary>
        [JsonProperty("expirationTime", Required = Required.Always)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime ExpirationTime { get; set; }
    }
}
