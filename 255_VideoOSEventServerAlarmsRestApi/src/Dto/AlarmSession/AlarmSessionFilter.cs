/*
 * One filter condition for an alarm session: a comparison operator applied to a target field
 * against a value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSession
{
    public class AlarmSessionFilter
    {
        /// <summary>
        /// StringEnumConverter reads and writes the operator and target as enum member names, not
        /// numbers.
        /// </summary>
        [JsonProperty("operator", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonRequired]
        public ComparisonOperatorCriteria Operator { get; set; }

        [JsonProperty("target", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public AlarmTargetOperatorCriteria Target { get; set; }

        /// <summary>
        /// Value is typed object, so Json.NET keeps whatever the JSON produced, such as a long, a
        /// string or a JToken.
        /// </summary>
        [JsonProperty("value", Required = Required.Always)]
        [JsonRequired]
        public object Value { get; set; }
    }   
}
