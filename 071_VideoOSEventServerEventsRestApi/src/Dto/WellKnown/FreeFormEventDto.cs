/*
 * Event subtype whose data is arbitrary JSON, chosen when "datatype" is "free-form".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema.NewtonsoftJson.Converters;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [ModelName("FreeFormEvent")]
    [JsonInheritance("free-form", typeof(FreeFormEventDto))]
    public class FreeFormEventDto : EventDto
    {
        /// <summary>
        /// Kept as an untyped JObject, so any JSON object passes through unchanged; written last
        /// because of Order 999.
        /// </summary>
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, Order = 999)]
        public JObject Data { get; set; }
    }
}
