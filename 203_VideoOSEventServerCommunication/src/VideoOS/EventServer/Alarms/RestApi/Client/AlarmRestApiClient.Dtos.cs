/*
 * Declares the JSON shapes of the alarms API's requests and answers, mapping camelCase names onto
 * the properties through Newtonsoft's JsonProperty. Answers about one item wrap the entity in
 * "data", and list answers put their items in "array". Create and patch bodies repeat an entity's
 * editable fields without its Id, which only the entity types carry. Every class is partial, so
 * the bare declarations at the end merge with the fuller ones of the same name above into single
 * types.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace VideoOS.EventServer.Alarms.RestApi.Client
{
    // The request and response bodies of the alarms REST API (the wire shapes of 255's Dto
    // classes), with the members that their callers use. A paged answer carries the link to the
    // next page in "_links" (null on the last page).

    public partial class AlarmSettings
    {
        /// <summary>
        /// Retention periods are whole days as int, so a field missing from the JSON reads as 0,
        /// not null.
        /// </summary>
        [JsonProperty("closedAlarmsRetentionPeriodDays")]
        public int ClosedAlarmsRetentionPeriodDays { get; set; }

        [JsonProperty("otherAlarmsRetentionPeriodDays")]
        public int OtherAlarmsRetentionPeriodDays { get; set; }

        [JsonProperty("traceEnabled")]
        public bool TraceEnabled { get; set; }
    }

    public partial class PatchAlarmSettingsBody
    {
        /// <summary>
        /// Has the same fields as AlarmSettings but is a separate type, so a field added to one is
        /// not seen in the other.
        /// </summary>
        [JsonProperty("closedAlarmsRetentionPeriodDays")]
        public int ClosedAlarmsRetentionPeriodDays { get; set; }

        [JsonProperty("otherAlarmsRetentionPeriodDays")]
        public int OtherAlarmsRetentionPeriodDays { get; set; }

        [JsonProperty("traceEnabled")]
        public bool TraceEnabled { get; set; }
    }

    public partial class AlarmSound
    {
        /// <summary>
        /// Only the answer shape has Id. The create body PostAlarmSoundDto below has just Name and
        /// Sound.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sound")]
        public string Sound { get; set; }
    }

    public partial class PostAlarmSoundDto
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sound")]
        public string Sound { get; set; }
    }

    public partial class AlarmCloseReasonItem
    {
        /// <summary>
        /// All three parts are strings, so an absent field reads as null.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }
    }

    public partial class AlarmCloseReasons
    {
        [JsonProperty("enabled")]
        public bool Enabled { get; set; }

        /// <summary>
        /// Reasons is a list of plain strings, while ReasonsDetailed holds structured items. Both
        /// travel with Enabled in the one object.
        /// </summary>
        [JsonProperty("reasons")]
        public ICollection<string> Reasons { get; set; }

        [JsonProperty("reasonsDetailed")]
        public ICollection<AlarmCloseReasonItem> ReasonsDetailed { get; set; }
    }

    public partial class AlarmManagerColumns
    {
        /// <summary>
        /// ItemConverterType applies StringEnumConverter to each element, so columns are written
        /// and read as enum names rather than numbers. A name the enum doesn't have makes
        /// Newtonsoft fail to read the answer.
        /// </summary>
        [JsonProperty("enabledColumns", ItemConverterType = typeof(StringEnumConverter))]
        public ICollection<AlarmListColumn> EnabledColumns { get; set; }
    }

    public partial class AlarmState
    {
        /// <summary>
        /// AlarmState, AlarmPriority and AlarmCategory share the id, level and name shape but are
        /// separate types, and none of them converts to another.
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class AlarmPriority
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class AlarmCategory
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class AlarmPriorityConfig : AlarmPriority
    {
        /// <summary>
        /// Inherits Id, Level and Name from AlarmPriority, so its JSON holds those three plus the
        /// notification fields. Priority lists and the create and patch answers use this type,
        /// while an Alarm holds the plain AlarmPriority.
        /// </summary>
        [JsonProperty("soundNotificationsOnLoop")]
        public bool SoundNotificationsOnLoop { get; set; }

        [JsonProperty("desktopNotificationsEnabled")]
        public bool DesktopNotificationsEnabled { get; set; }

        /// <summary>
        /// Nullable, so a JSON null or a missing soundId reads as null. A plain Guid would fail on
        /// a JSON null.
        /// </summary>
        [JsonProperty("soundId")]
        public Guid? SoundId { get; set; }
    }

    public partial class PatchAlarmStateBody
    {
        /// <summary>
        /// Level is a plain int, so a patch body always holds a number for it, 0 when the caller
        /// left it unset.
        /// </summary>
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class PostAlarmStateDto
    {
        /// <summary>
        /// Same fields as the patch body. The id is absent from both and appears only in
        /// AlarmState.
        /// </summary>
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class PatchAlarmCategoryBody
    {
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class PostAlarmCategoryDto
    {
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public partial class PatchAlarmPriorityBody
    {
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("soundNotificationsOnLoop")]
        public bool SoundNotificationsOnLoop { get; set; }

        [JsonProperty("desktopNotificationsEnabled")]
        public bool DesktopNotificationsEnabled { get; set; }

        /// <summary>
        /// SoundId is nullable here too, while the two bool flags are always present, false when
        /// unset.
        /// </summary>
        [JsonProperty("soundId")]
        public Guid? SoundId { get; set; }
    }

    public partial class PostAlarmPriorityDto
    {
        [JsonProperty("level")]
        public int Level { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("soundNotificationsOnLoop")]
        public bool SoundNotificationsOnLoop { get; set; }

        [JsonProperty("desktopNotificationsEnabled")]
        public bool DesktopNotificationsEnabled { get; set; }

        [JsonProperty("soundId")]
        public Guid? SoundId { get; set; }
    }

    public partial class PaginationLinks
    {
        /// <summary>
        /// Links are kept as raw strings, not page numbers, so moving to another page means
        /// requesting with that text.
        /// </summary>
        [JsonProperty("prev")]
        public string Prev { get; set; }

        [JsonProperty("next")]
        public string Next { get; set; }
    }

    public partial class GetAlarmSettingsResponse
    {
        /// <summary>
        /// An answer with no "data" field leaves Data null, so readers must check it before use.
        /// </summary>
        [JsonProperty("data")]
        public AlarmSettings Data { get; set; }
    }

    public partial class PatchAlarmSettingsResponse
    {
        [JsonProperty("data")]
        public AlarmSettings Data { get; set; }
    }

    public partial class GetAlarmSoundResponse
    {
        [JsonProperty("data")]
        public AlarmSound Data { get; set; }
    }

    public partial class PostAlarmSoundResponse
    {
        [JsonProperty("data")]
        public AlarmSound Data { get; set; }
    }

    public partial class GetAlarmCloseReasonsResponse
    {
        [JsonProperty("data")]
        public AlarmCloseReasons Data { get; set; }
    }

    public partial class PutAlarmCloseReasonsResponse
    {
        [JsonProperty("data")]
        public AlarmCloseReasons Data { get; set; }
    }

    public partial class GetAlarmManagerColumnsResponse
    {
        [JsonProperty("data")]
        public AlarmManagerColumns Data { get; set; }
    }

    public partial class PutAlarmManagerColumnsResponse
    {
        [JsonProperty("data")]
        public AlarmManagerColumns Data { get; set; }
    }

    public partial class PatchAlarmStateResponse
    {
        [JsonProperty("data")]
        public AlarmState Data { get; set; }
    }

    public partial class PostAlarmStateResponse
    {
        [JsonProperty("data")]
        public AlarmState Data { get; set; }
    }

    public partial class PatchAlarmPriorityResponse
    {
        /// <summary>
        /// Priority create and patch answers return AlarmPriorityConfig, so the sound and
        /// notification settings come back along with level and name.
        /// </summary>
        [JsonProperty("data")]
        public AlarmPriorityConfig Data { get; set; }
    }

    public partial class PostAlarmPriorityResponse
    {
        [JsonProperty("data")]
        public AlarmPriorityConfig Data { get; set; }
    }

    public partial class PatchAlarmCategoryResponse
    {
        [JsonProperty("data")]
        public AlarmCategory Data { get; set; }
    }

    public partial class PostAlarmCategoryResponse
    {
        [JsonProperty("data")]
        public AlarmCategory Data { get; set; }
    }

    public partial class GetAlarmSoundsResponse
    {
        /// <summary>
        /// The property _links keeps its JSON name as its C# name, so it doesn't follow the naming
        /// of the other members.
        /// </summary>
        [JsonProperty("array")]
        public ICollection<AlarmSound> Array { get; set; }

        [JsonProperty("_links")]
        public PaginationLinks _links { get; set; }
    }

    public partial class GetAlarmStatesResponse
    {
        [JsonProperty("array")]
        public ICollection<AlarmState> Array { get; set; }

        [JsonProperty("_links")]
        public PaginationLinks _links { get; set; }
    }

    public partial class GetAlarmPrioritiesResponse
    {
        [JsonProperty("array")]
        public ICollection<AlarmPriorityConfig> Array { get; set; }

        [JsonProperty("_links")]
        public PaginationLinks _links { get; set; }
    }

    public partial class GetAlarmCategoriesResponse
    {
        [JsonProperty("array")]
        public ICollection<AlarmCategory> Array { get; set; }

        [JsonProperty("_links")]
        public PaginationLinks _links { get; set; }
    }

    // A source's alarm suppressions (153's map status lists them on the source's element).
    public partial class GetAlarmSuppressionResponse
    {
        /// <summary>
        /// Each suppression is read as an AlarmSuppression, which holds only Id and ExpirationTime.
        /// </summary>
        [JsonProperty("array")]
        public ICollection<AlarmSuppression> Array { get; set; }

        [JsonProperty("_links")]
        public PaginationLinks _links { get; set; }
    }

    public partial class AlarmSuppression
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// A DateTime, so it doesn't keep the offset the way Alarm.Time, a DateTimeOffset, does.
        /// </summary>
        [JsonProperty("expirationTime")]
        public DateTime ExpirationTime { get; set; }
    }

    // An alarm's history as the alarms REST API (255) sends it: one entry a change, with the
    // fields it changed (192's access-control alarm repository reads it).
    public partial class GetAlarmHistoryResponse
    {
        /// <summary>
        /// Reads only "array". Unlike the category and state lists, it has no _links member.
        /// </summary>
        [JsonProperty("array")]
        public ICollection<AlarmUpdates> Array { get; set; }
    }

    public partial class AlarmUpdates
    {
        /// <summary>
        /// Time of the change, as DateTime.
        /// </summary>
        [JsonProperty("time")]
        public DateTime Time { get; set; }

        [JsonProperty("modifiedBy")]
        public string ModifiedBy { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Each entry lists the fields the change touched, as name and value pairs.
        /// </summary>
        [JsonProperty("modifiedFields")]
        public ICollection<AlarmUpdatedField> ModifiedFields { get; set; }
    }

    // An alarm as the alarms REST API (255) sends it, and the body of a change to one (192's
    // access-control alarm repository reads and patches them).
    public partial class GetAlarmResponse
    {
        [JsonProperty("data")]
        public Alarm Data { get; set; }
    }

    public partial class GetAlarmsResponse
    {
        /// <summary>
        /// Like the history answer, it has no _links member, even though the alarms query accepts
        /// page and size.
        /// </summary>
        [JsonProperty("array")]
        public ICollection<Alarm> Array { get; set; }
    }

    public partial class Alarm
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable, so an alarm without a local number reads as null rather than 0.
        /// </summary>
        [JsonProperty("localId")]
        public int? LocalId { get; set; }

        /// <summary>
        /// DateTimeOffset keeps the offset given in the JSON.
        /// </summary>
        [JsonProperty("time")]
        public DateTimeOffset Time { get; set; }

        [JsonProperty("assignedTo")]
        public AlarmAssignation AssignedTo { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Nested priority and state use the full shapes with Id, Level and Name, unlike the Guid
        /// ids in PatchAlarmBody.
        /// </summary>
        [JsonProperty("priority")]
        public AlarmPriority Priority { get; set; }

        [JsonProperty("state")]
        public AlarmState State { get; set; }
    }

    public partial class AlarmAssignation
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }

    public partial class PatchAlarmBody
    {
        [JsonProperty("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Priority and State are the Guid ids of the target priority and state, not nested
        /// objects.
        /// </summary>
        [JsonProperty("priority")]
        public Guid Priority { get; set; }

        [JsonProperty("state")]
        public Guid State { get; set; }

        /// <summary>
        /// The JSON name contains a dot, so Newtonsoft writes one flat key,
        /// "assignedTo.displayName", not a nested assignedTo object.
        /// </summary>
        [JsonProperty("assignedTo.displayName")]
        public string AssignedToDisplayName { get; set; }

        [JsonProperty("reasonForClosing")]
        public string ReasonForClosing { get; set; }
    }

    public partial class AlarmUpdatedField
    {
        [JsonProperty("field")]
        public string Field { get; set; }

        [JsonProperty("value")]
        public object Value { get; set; }
    }

    public partial class AlarmDefinitionDto { }

    public partial class DeleteAlarmCategoryResponse { }

    public partial class DeleteAlarmDefinitionResponse { }

    public partial class DeleteAlarmDisableResponse { }

    public partial class DeleteAlarmPriorityResponse { }

    public partial class DeleteAlarmSoundResponse { }

    public partial class DeleteAlarmStateResponse { }

    public partial class DeleteAlarmSuppressionResponse { }

    public partial class DeleteSessionResponse { }

    public partial class GetAlarmAuthorizedRolesResponse { }

    public partial class GetAlarmDefinitionResponse { }

    public partial class GetAlarmDefinitionsResponse { }

    public partial class GetAlarmDisablesResponse { }

    public partial class GetAlarmHistoryResponse { }

    public partial class GetAlarmMessagesResponse { }

    public partial class GetAlarmResponse { }

    public partial class GetAlarmSnapshotsResponse { }

    public partial class GetAlarmStatisticsResponse { }

    public partial class GetAlarmSuppressionResponse { }

    public partial class GetAlarmsResponse { }

    public partial class GetAlarmsSessionResponse { }

    public partial class PatchAlarmBody { }

    public partial class PatchAlarmResponse { }

    public partial class PatchAlarmSuppressionBody { }

    public partial class PatchAlarmSuppressionResponse { }

    public partial class PostAlarmBody { }

    public partial class PostAlarmDefinitionResponse { }

    public partial class PostAlarmResponse { }

    public partial class PostAlarmSessionBody { }

    public partial class PostAlarmSessionResponse { }

    public partial class PostAlarmSnapshotBody { }

    public partial class PostAlarmSnapshotResponse { }

    public partial class PostAlarmSuppressionBody { }

    public partial class PostAlarmSuppressionResponse { }

    public partial class PostPutAlarmDisableResponse { }

    public partial class PutAlarmDefinitionResponse { }

    public partial class SimpleAlarmDisable { }
}
