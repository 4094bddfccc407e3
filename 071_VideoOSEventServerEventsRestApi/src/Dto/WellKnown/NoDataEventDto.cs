/*
 * Event subtype with no payload, chosen when "datatype" is "none".
 */
using Newtonsoft.Json;

using NJsonSchema.NewtonsoftJson.Converters;

using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Events.RestApi.Dto.WellKnown
{
    /// <summary>
    /// Adds no members; it exists so the discriminator "none" maps to a concrete type.
    /// </summary>
    [ModelName("NoDataEvent")]
    [JsonInheritance("none", typeof(NoDataEventDto))]
    public class NoDataEventDto : EventDto
    {
    }
}
