/*
 * Enumerations exchanged with log reader and writer clients through WCF data contract
 * serialization. Each member has EnumMember without a Value, so it travels as its own member name:
 * renaming a member changes the wire value, while reordering members does not.
 */
using System.Runtime.Serialization;

namespace VideoOS.LogServer.WebService.DataContracts
{
    [DataContract]
    public enum FilterType
    {
        [EnumMember]
        SourceName,
        [EnumMember]
        User,
        [EnumMember]
        UserLocation,
        [EnumMember]
        RuleName,
        [EnumMember]
        ServiceName,
        [EnumMember]
        EventType,
        [EnumMember]
        LogLevel,
        [EnumMember]
        Category,
        [EnumMember]
        SourceType,
        [EnumMember]
        PermissionType,
    }

    /// <summary>
    /// The explicit Name keeps the contract name fixed on the wire even if the C# type is renamed.
    /// FilterType has no Name, so its contract name follows its type name.
    /// </summary>
    [DataContract(Name = "LogLevel")]
    public enum LogLevel
    {
        [EnumMember]
        Error,

        [EnumMember]
        Warning,

        [EnumMember]
        Info,

        [EnumMember]
        Debug
    }

    [DataContract(Name = "LogType")]
    public enum LogType
    {
        [EnumMember]
        Unknown,

        [EnumMember]
        System,

        [EnumMember]
        Audit,

        [EnumMember]
        Rule,
    }
    [DataContract(Name = "PermissionType")]
    public enum PermissionType
    {
        [EnumMember]
        Granted,

        [EnumMember]
        Denied,

        [EnumMember]
        Default
    }
}
