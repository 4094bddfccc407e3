/*
 * Defines the JSON shape of an event returned by the events API and how a concrete event subtype
 * is chosen. The class-level converter uses the "datatype" property as a discriminator. It maps
 * "analytics", "none", "access" and "free-form" to the four subtypes, each of which adds its own
 * typed "data" payload. The KnownType list names the same four types for data-contract
 * serialization. The internal constants are field names shared with the query parameter classes.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using NJsonSchema.NewtonsoftJson.Converters;

using System;
using System.Runtime.Serialization;

using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Events.RestApi.Dto.WellKnown;

namespace VideoOS.EventServer.Events.RestApi.Dto
{
    /// <summary>
    /// Represents the event dto. We use [KnownType] attribute to instruct the serializer
    /// about derived types, otherwise we will have double construction in converter due to WCF mechanism.
    /// </summary>
    /// <remarks>
    /// We can use custom added JsonConverter only on derived types because it doesn't work on base classes
    /// due to WCF mechanism.
    /// </remarks>
    [KnownType(typeof(AnalyticsEventDto))]
    [KnownType(typeof(NoDataEventDto))]
    [KnownType(typeof(AccessControlEventDto))]
    [KnownType(typeof(FreeFormEventDto))]
    [ModelName("Event")]
    [JsonConverter(typeof(CustomizableJsonInheritanceConverter), "datatype")]
    [JsonInheritance("analytics", typeof(AnalyticsEventDto))]
    [JsonInheritance("none", typeof(NoDataEventDto))]
    [JsonInheritance("access", typeof(AccessControlEventDto))]
    [JsonInheritance("free-form", typeof(FreeFormEventDto))]
    public class EventDto
    {
        /// <summary>
        /// Include key tested by GetEventIncludeQueryParameter.Data; same text as the "data"
        /// property the subtypes write.
        /// </summary>
        internal const string DataField = "data";
        /// <summary>
        /// Include key tested by GetEventIncludeQueryParameter.EventCount; same text as the
        /// "eventCount" property of GetEventsResponse.
        /// </summary>
        internal const string EventCount = "eventCount";
        /// <summary>
        /// Like TimeField and TagField, its text equals one of the orderBy field names that
        /// GetEventsQuery accepts.
        /// </summary>
        internal const string SourceNameField = "source.name";
        internal const string DataObjectValueField = "data.objects.value";
        internal const string DataObjectDataField = "data.objects.data";
        internal const string TimeField = "time";
        internal const string TagField = "tag";

        /// <summary>
        /// Required.Always means the key must be present and non-null. StringEnumConverter writes
        /// the enum member name instead of its number.
        /// </summary>
        [JsonProperty(PropertyName = "specversion", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SpecVersion SpecVersion { get; set; }

        /// <summary>
        /// AllowNull means the "type" key must appear in the JSON but may hold null, so the Guid is
        /// nullable.
        /// </summary>
        [JsonProperty(PropertyName = "type", Required = Required.AllowNull)]
        public Guid? EventType { get; set; }

        /// <summary>
        /// Null is left out when writing rather than emitted as a null value.
        /// </summary>
        [JsonProperty(PropertyName = "message", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "source", Required = Required.AllowNull)]
        public string Source { get; set; }

        [JsonProperty(PropertyName = "sourceName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SourceName { get; set; }

        /// <summary>
        /// Must be present; IsoDateTimeConverter reads and writes the value as ISO 8601 text.
        /// </summary>
        [JsonProperty(PropertyName = "time", Required = Required.Always)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime Time { get; set; }

        [JsonProperty(PropertyName = "id", Required = Required.Always)]
        public Guid Id { get; set; }

        /// <summary>
        /// Optional; a missing value stays null.
        /// </summary>
        [JsonProperty(PropertyName = "localId", Required = Required.Default)]
        public int? LocalId { get; set; }

        /// <summary>
        /// Same key the class-level converter reads as discriminator, so its value decides which
        /// subtype is built.
        /// </summary>
        [JsonProperty(PropertyName = "datatype", Required = Required.Default)]
        public string DataType { get; set; }

        /// <summary>
        /// Optional; null is omitted from the output.
        /// </summary>
        [JsonProperty(PropertyName = "tag", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Tag { get; set; }
    }
}
