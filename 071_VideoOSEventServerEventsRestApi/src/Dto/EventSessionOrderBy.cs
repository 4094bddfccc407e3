/*
 * One sort key of an event session request: the event field to sort by and the direction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    public class EventSessionOrderBy
    {
        /// <summary>
        /// Required; the event field to sort on, given by enum member name.
        /// </summary>
        [JsonProperty("target", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public Helpers.EventTargetOperatorCriteria Target { get; set; }

        /// <summary>
        /// Required; the JSON key is "direction", although the C# property is called Order.
        /// </summary>
        [JsonProperty("direction", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public OrderOperatorCriteria Order { get; set; }
    }
}
