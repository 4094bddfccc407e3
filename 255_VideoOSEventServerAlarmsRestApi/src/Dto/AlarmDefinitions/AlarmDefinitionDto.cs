/*
 * Describes one alarm definition as JSON for the REST API, with Newtonsoft attributes fixing each
 * wire name and whether the key must be present. Sources, event lists, cameras and the time
 * profile are ItemDto references, and Relations ties the definition to itself and an optional
 * parent through RelatedItemDto.
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    public class AlarmDefinitionDto
    {
        [JsonProperty("displayName", Required = Required.Default)]
        public string DisplayName { get; set; }
        /// <summary>
        /// Required.Default lets the key be missing, so a missing Enabled or AutoClose reads as
        /// false.
        /// </summary>
        [JsonProperty("enabled", Required = Required.Default)]
        public bool Enabled { get; set; }
        [JsonProperty("id", Required = Required.Default)]
        public Guid Id { get; set; }
        /// <summary>
        /// Name and every other Required.Always key must be present and non-null, or Json.NET
        /// throws while reading the body.
        /// </summary>
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }
        [JsonProperty("description", Required = Required.Always)]
        public string Description { get; set; }
        /// <summary>
        /// Both event-type Guids are nullable and optional, so either may be absent or null.
        /// </summary>
        [JsonProperty("eventType", Required = Required.Default)]
        public Guid? EventType { get; set; }
        [JsonProperty("eventTypeGroup", Required = Required.Default)]
        public Guid? EventTypeGroup { get; set; }
        [JsonProperty("sourceList", Required = Required.Always)]
        public ItemDto[] SourceList { get; set; }
        [JsonProperty("enableRule", Required = Required.Always)]
        public string EnableRule { get; set; }
        [JsonProperty("timeProfile", Required = Required.Always)]
        public ItemDto TimeProfile { get; set; }
        [JsonProperty("enableEventList", Required = Required.Always)]
        public ItemDto[] EnableEventList { get; set; }
        [JsonProperty("disableEventList", Required = Required.Always)]
        public ItemDto[] DisableEventList { get; set; }
        /// <summary>
        /// Json.NET reads a TimeSpan from its string form; for example, "00:05:00" is five minutes.
        /// </summary>
        [JsonProperty("managementTimeoutTime", Required = Required.Always)]
        public TimeSpan ManagementTimeoutTime { get; set; }
        [JsonProperty("managementTimeoutEventList", Required = Required.Always)]
        public ItemDto[] ManagementTimeoutEventList { get; set; }
        [JsonProperty("relatedCameraList", Required = Required.Always)]
        public ItemDto[] RelatedCameraList { get; set; }
        [JsonProperty("mapType", Required = Required.Always)]
        public string MapType { get; set; }
        [JsonProperty("relatedMap", Required = Required.Always)]
        public Guid RelatedMap { get; set; }
        [JsonProperty("owner", Required = Required.Always)]
        public string Owner { get; set; }
        [JsonProperty("priority", Required = Required.Always)]
        public Guid Priority { get; set; }
        [JsonProperty("category", Required = Required.Always)]
        public Guid Category { get; set; }
        [JsonProperty("triggerEventList", Required = Required.Always)]
        public ItemDto[] TriggerEventList { get; set; }
        [JsonProperty("autoClose", Required = Required.Default)]
        public bool AutoClose { get; set; }
        [JsonProperty("assignableToAdmins", Required = Required.Always)]
        public bool AssignableToAdmins { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore, a JSON null for these flags is skipped, so they stay
        /// false.
        /// </summary>
        [JsonProperty("requireReasonOnClose", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool RequireReasonOnClose { get; set; }
        [JsonProperty("requireCommentOnClose", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public bool RequireCommentOnClose { get; set; }
        /// <summary>
        /// Relations may be left out, but when it is present its own "self" key is required.
        /// </summary>
        [JsonProperty("relations", Required = Required.Default)]
        public RelatedItemDto Relations { get; set; }
    }
}
