using System.Runtime.Serialization;

namespace VideoOS.EventServer.Events.RestApi.Helpers
{
    /// <summary>
    /// Event fields to which the criteria and sorting rules of an event session apply, under the
    /// names of the events query's fields.
    /// </summary>
    public enum EventTargetOperatorCriteria
    {
        [EnumMember(Value = "id")]
        Id,

        [EnumMember(Value = "localId")]
        LocalId,

        [EnumMember(Value = "time")]
        Timestamp,

        [EnumMember(Value = "source.id")]
        SourceId,

        [EnumMember(Value = "source.name")]
        SourceName,

        [EnumMember(Value = "message")]
        Message,

        [EnumMember(Value = "type")]
        Type,

        [EnumMember(Value = "type.name")]
        TypeName,

        [EnumMember(Value = "typeGroup")]
        TypeGroup,

        [EnumMember(Value = "analyticData.object.vendor")]
        AnalyticDataVendorName,

        [EnumMember(Value = "analyticData.object.value")]
        AnalyticDataObjectValue,

        [EnumMember(Value = "analyticData.object.data")]
        AnalyticDataObjectData,

        [EnumMember(Value = "analyticData.rule.name")]
        AnalyticDataRulesName,

        [EnumMember(Value = "name")]
        Name,

        [EnumMember(Value = "tag")]
        Tag
    }
}
