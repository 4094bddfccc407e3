/*
 * Event subtype carrying analytics data, chosen when "datatype" is "analytics".
 */
using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;


using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [ModelName("AnalyticsEvent")]
    [JsonInheritance("analytics", typeof(AnalyticsEventDto))]
    public class AnalyticsEventDto : EventDto
    {
        /// <summary>
        /// Order 999 makes Newtonsoft write "data" after the base properties, which have no
        /// explicit order; null data is omitted.
        /// </summary>
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, Order = 999)]
        public AnalyticsData Data { get; set; }
    }
}
