/*
 * Posted event body with no data, mapped to "datatype" "none".
 */
using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [JsonInheritance("none", typeof(PostNoDataEventBody))]
    public class PostNoDataEventBody : PostEventBody
    {
    }
}
