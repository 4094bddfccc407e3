/*
 * Defines the JSON shape of one alarm returned by the REST API, filled by AlarmToDtoConverter from
 * either a platform alarm or an alarm line. Required.Always members must be present and non-null
 * in the JSON. AllowNull members must be present but may be null. Default members with
 * NullValueHandling.Ignore are left out when null. Category, priority and state are nested DTOs
 * that carry a level, a name and a looked-up id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState;
using VideoOS.EventServer.Common.RestApi.Helpers;
using AlarmRestAssignationModel = VideoOS.EventServer.Alarms.RestApi.Dto.Alarm.AlarmAssignationDto;
using AlarmRestModel = VideoOS.EventServer.Alarms.RestApi.Dto.Alarm.AlarmDto;
using AlarmPlatformDataModel = VideoOS.Platform.EventsData.AnalyticsDataWithoutSnapshots;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm
{
    [ModelName("Alarm")]
    public class AlarmDto
    {
        /// <summary>
        /// Property key for AnalyticsData; it matches the "data" include key that
        /// GetAlarmIncludeQueryParameter.AnalyticsData tests.
        /// </summary>
        internal const string AnalyticsDataField = "data";
        /// <summary>
        /// Has the same spelling as the "relatedHardware" include key that
        /// GetAlarmIncludeQueryParameter tests.
        /// </summary>
        internal const string RelatedHardware = "relatedHardware";

        [JsonProperty("id", Required = Required.Always)]
        public Guid Id { get; set; }

        [JsonProperty("localId", Required = Required.AllowNull)]
        public int? LocalId { get; set; }

        [JsonProperty("source", Required = Required.AllowNull)]
        public string Source { get; set; }

        [JsonProperty("sourceName", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string SourceName { get; set; }

        /// <summary>
        /// IsoDateTimeConverter writes the timestamp as ISO 8601 text.
        /// </summary>
        [JsonProperty("time", Required = Required.Always)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime Time { get; set; }

        [JsonProperty("lastUpdatedTime", Required = Required.Always)]
        [JsonConverter(typeof(IsoDateTimeConverter))]
        public DateTime LastUpdatedTime { get; set; }

        [JsonProperty("assignedTo", Required = Required.AllowNull)]
        public AlarmRestAssignationModel AssignedTo { get; set; }

        private string _name;

        [JsonProperty("name", Required = Required.Always)]
        public string Name
        {
            // Returning an empty string instead of null keeps serialization from failing the
            // Required.Always check when no name was set.
            get => _name ?? "";
            set => _name = value;
        }

        [JsonProperty("message", Required = Required.Always)]
        public string Message { get; set; }

        [JsonProperty("category", Required = Required.AllowNull)]
        public AlarmCategoryDto Category { get; set; }

        [JsonProperty("priority", Required = Required.AllowNull)]
        public AlarmPriorityDto Priority { get; set; }

        [JsonProperty("state", Required = Required.Always)]
        public AlarmStateDto State { get; set; }

        /// <summary>
        /// Left out of the JSON when null, which happens for platform alarms unless analytics data
        /// was requested.
        /// </summary>
        [JsonProperty(AnalyticsDataField, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public AlarmPlatformDataModel AnalyticsData { get; set; }

        [JsonProperty("tag", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Tag { get; set; }

        [JsonProperty("legacyType", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string LegacyType { get; set; }

        [JsonProperty("zoneNames", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<string> ZoneNames { get; set; }

        /// <summary>
        /// As a non-nullable Guid this is never null, so NullValueHandling.Ignore does not drop it
        /// and it is always written; only the alarm-line conversion sets it.
        /// </summary>
        [JsonProperty("cameraId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Guid CameraId { get; set; }
    }
}
