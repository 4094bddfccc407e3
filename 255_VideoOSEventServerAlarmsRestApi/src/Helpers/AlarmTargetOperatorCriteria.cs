using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.RestApi.Helpers
{
    /// <summary>
    /// Alarm fields to which criteria and/or sorting rules apply.
    /// </summary>
    public enum AlarmTargetOperatorCriteria
    {
        /// <summary>
        /// Alarm id.
        /// </summary>
        [EnumMember(Value = "id")]
        Id,

        /// <summary>
        /// Alarm local id.
        /// </summary>
        [EnumMember(Value = "localId")]
        LocalId,

        /// <summary>
        /// Alarm time (timestamp).
        /// </summary>
        [EnumMember(Value = "time")]
        Timestamp,

        /// <summary>
        /// Alarm source name.
        /// </summary>
        [EnumMember(Value = "source.name")]
        SourceName,

        /// <summary>
        /// Alarm message.
        /// </summary>
        [EnumMember(Value = "message")]
        Message,

        /// <summary>
        /// Alarm type.
        /// </summary>
        [EnumMember(Value = "type")]
        Type,

        /// <summary>
        /// Alarm vendor name.
        /// </summary>
        [EnumMember(Value = "analyticData.vendor")]
        AnalyticDataVendorName,

        /// <summary>
        /// Alarm location.
        /// </summary>
        [EnumMember(Value = "analyticData.location")]
        AnalyticDataLocation,

        /// <summary>
        /// Alarm object.
        /// </summary>
        [EnumMember(Value = "analyticData.object.value")]
        AnalyticDataObject,

        /// <summary>
        /// Alarm rule type.
        /// </summary>
        [EnumMember(Value = "analyticData.rule.type")]
        RuleType,

        /// <summary>
        /// Alarm description.
        /// </summary>
        [EnumMember(Value = "description")]
        Description,

        /// <summary>
        /// Alarm assigned to.
        /// </summary>
        [EnumMember(Value = "assignedTo")]
        AssignedTo,

        /// <summary>
        /// Alarm category level.
        /// </summary>
        [EnumMember(Value = "category.level")]
        CategoryLevel,

        /// <summary>
        /// Alarm category name.
        /// </summary>
        [EnumMember(Value = "category.name")]
        CategoryName,

        /// <summary>
        /// Alarm modified time.
        /// </summary>
        [EnumMember(Value = "modified")]
        Modified,

        /// <summary>
        /// Alarm name.
        /// </summary>
        [EnumMember(Value = "name")]
        Name,

        /// <summary>
        /// Alarm priority level.
        /// </summary>
        [EnumMember(Value = "priority.level")]
        PriorityLevel,

        /// <summary>
        /// Alarm priority name.
        /// </summary>
        [EnumMember(Value = "priority.name")]
        PriorityName,

        /// <summary>
        /// Alarm source id.
        /// </summary>
        [EnumMember(Value = "source.id")]
        SourceId,

        /// <summary>
        /// Alarm state level.
        /// </summary>
        [EnumMember(Value = "state.level")]
        StateLevel,

        /// <summary>
        /// Alarm state name.
        /// </summary>
        [EnumMember(Value = "state.name")]
        StateName,

        /// <summary>
        /// Alarm timeout zone name.
        /// </summary>
        [EnumMember(Value = "zoneName")]
        ZoneName
    }
}
