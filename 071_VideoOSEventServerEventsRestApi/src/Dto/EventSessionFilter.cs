/*
 * One filter condition in an event session request: which field to test, with which comparison,
 * against which value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    /// <summary>
    /// The Description only labels the object in generated schema; it does not change
    /// serialization.
    /// </summary>
    [JsonObject(Description = "filterBy")]
    public class EventSessionFilter
    {
        /// <summary>
        /// Required; the comparison is given as an enum member name because of StringEnumConverter.
        /// </summary>
        [JsonProperty("operator", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public ComparisonOperatorCriteria Operator { get; set; }

        /// <summary>
        /// Required; names the event field to test, as an enum member name.
        /// </summary>
        [JsonProperty("target", Required = Required.Always)]
        [JsonRequired]
        [JsonConverter(typeof(StringEnumConverter))]
        public Helpers.EventTargetOperatorCriteria Target { get; set; }

        /// <summary>
        /// Typed object, so any JSON value is accepted here; how it is read depends on Target and
        /// Operator.
        /// </summary>
        [JsonProperty("value", Required = Required.Always)]
        [JsonRequired]
        public object Value { get; set; }
    }
}
