/*
 * Posted event body with analytics data, selected when the base body's "datatype" is "analytics".
 */
using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [JsonInheritance("analytics", typeof(PostAnalyticsEventBody))]
    public class PostAnalyticsEventBody : PostEventBody
    {
        /// <summary>
        /// Optional; a null value is left out when written.
        /// </summary>
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public AnalyticsData Data { get; set; }
    }
}
