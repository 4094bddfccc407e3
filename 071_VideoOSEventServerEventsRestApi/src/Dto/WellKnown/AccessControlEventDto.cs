/*
 * Event subtype carrying access control data, chosen when "datatype" is "access".
 */
using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.Platform.EventsData;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    [ModelName("AccessControlEvent")]
    [JsonInheritance("access", typeof(AccessControlEventDto))]
    public class AccessControlEventDto : EventDto
    {
        /// <summary>
        /// Order 999 makes Newtonsoft write "data" after the base properties, which have no
        /// explicit order; null data is omitted.
        /// </summary>
        [JsonProperty("data", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, Order = 999)]
        public AccessControlData Data { get; set; }
    }
}
