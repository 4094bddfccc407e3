/*
 * One sort rule for an alarm session: the target field and the direction, both written as enum
 * names by StringEnumConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Dto;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession
{
    public class AlarmSessionOrderBy
    {
        [JsonProperty("target", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public AlarmTargetOperatorCriteria Target { get; set; }

        /// <summary>
        /// The property is named Order, but its JSON key is "direction".
        /// </summary>
        [JsonProperty("direction", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public OrderOperatorCriteria Order { get; set; }
    }
}
