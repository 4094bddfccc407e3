using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using NJsonSchema.NewtonsoftJson.Converters;

using System;
using System.Runtime.Serialization;

using VideoOS.EventServer.Common.Domain.Validators;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Events.RestApi.Dto.WellKnown;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    /// <summary> 
    /// Represents the event dto. We use [KnownType] atribute to instruct to serializer
    /// about derived types, otherwise we will have double construction in converter due to wcf mechanism.
    /// </summary>
    /// <remarks>
    /// We can use custom added JsonConverter only on derived types because it doesn't work on base classes
    /// due to wcf mechanism.
    /// </remarks>
    [KnownType(typeof(PostAnalyticsEventBody))]
    [KnownType(typeof(PostFreeFormEventBody))]
    [KnownType(typeof(PostNoDataEventBody))]
    [JsonConverter(typeof(CustomizableJsonInheritanceConverter), "datatype", "none")]
    [JsonInheritance("none", typeof(PostNoDataEventBody))]
    [JsonInheritance("analytics", typeof(PostAnalyticsEventBody))]
    [JsonInheritance("free-form", typeof(PostFreeFormEventBody))]
    public class PostEventBody
    {
        /// <summary>
        /// "type" is the only field a client must send. A missing or non-GUID value fails
        /// deserialization.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        [JsonRequired]
        public Guid EventType { get; set; }

        /// <summary>
        /// When "source" is omitted it stays null and is not written back out.
        /// </summary>
        [JsonProperty("source", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Source { get; set; }

        /// <summary>
        /// Time is optional. When present it must be ISO 8601 and pass DateTimeValidation.
        /// </summary>
        [JsonProperty("time", Required = Required.Default)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        [DateTimeValidation]
        public DateTime? Time { get; set; }

        [JsonProperty("tag", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Tag { get; set; }

        /// <summary>
        /// The default "none" matches the converter's fallback, so a body without "datatype"
        /// becomes PostNoDataEventBody.
        /// </summary>
        [JsonProperty("datatype", Required = Required.Default)]
        public string DataType { get; set; } = "none";
    }
}
