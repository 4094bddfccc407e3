/*
 * Posted event body with arbitrary JSON data, selected for "datatype" "free-form".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema.NewtonsoftJson.Converters;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [JsonInheritance("free-form", typeof(PostFreeFormEventBody))]
    public class PostFreeFormEventBody : PostEventBody
    {
        /// <summary>
        /// Any JSON object is accepted as is; null is omitted when written.
        /// </summary>
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public JObject Data { get; set; }
    }
}
