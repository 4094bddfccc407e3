/*
 * Enumerations the configuration command service exchanges as data contracts in its
 * CentralServerConfigurationCommand namespace. AlarmSecurityFaultType is the exception and uses
 * the Proxy.Alarm namespace of the alarm contracts. Members serialize by name, so renaming one
 * changes the wire form.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Marked Flags, so values combine bitwise. XPCO, with the value 2, is the only named bit, and
    /// the default 0 has no name.
    /// </summary>
    [DataContractAttribute(Name = "TargetServerType",
                 Namespace = "http://vms.example/2/CentralServerConfigurationCommand")]
    [Flags]
    public enum TargetServerType
    {
        [EnumMemberAttribute()]
        XPCO = 2

    } // TargetServerType enum class

    /// <summary>
    /// The numbers run from 0 through 19 without gaps, and default(AlarmListColumn) is Priority.
    /// </summary>
    [DataContractAttribute(Name = "AlarmListColumn",
                 Namespace = "http://vms.example/2/CentralServerConfigurationCommand")]
    public enum AlarmListColumn
    {
        [EnumMemberAttribute()]
        Priority = 0,

        [EnumMemberAttribute()]
        PriorityName = 1,
        [EnumMemberAttribute()]
        State = 2,

        [EnumMemberAttribute()]
        StateName = 3,

        [EnumMemberAttribute()]
        Category = 4,

        [EnumMemberAttribute()]
        CategoryName = 5,

        [EnumMemberAttribute()]
        Id = 6,

        [EnumMemberAttribute()]
        Time = 7,
        [EnumMemberAttribute()]
        Name = 8,

        [EnumMemberAttribute()]
        Source = 9,

        [EnumMemberAttribute()]
        Message = 10,

        [EnumMemberAttribute()]
        Rule = 11,

        [EnumMemberAttribute()]
        Vendor = 12,
        [EnumMemberAttribute()]
        Location = 13,

        [EnumMemberAttribute()]
        CustomTag = 14,

        [EnumMemberAttribute()]
        Image = 15,

        [EnumMemberAttribute()]
        Type = 16,

        [EnumMemberAttribute()]
        ObjectValue = 17,

        [EnumMemberAttribute()]
        AssignedTo = 18,

        [EnumMemberAttribute()]
        ServerName = 19
    }

    /// <summary>
    /// default(ConfigurationFaultType) is Unknown, which is 0.
    /// </summary>
    [DataContractAttribute(Name = "ConfigurationFaultType",
                Namespace = "http://vms.example/2/CentralServerConfigurationCommand")]
    public enum ConfigurationFaultType
    {
        [EnumMemberAttribute()]
        Unknown = 0,
        [EnumMemberAttribute()]
        InvalidAuthentication = 1,
        [EnumMemberAttribute()]
        InvalidID = 2,
        [EnumMemberAttribute()]
        ExistingID = 3,
        [EnumMemberAttribute()]
        InvalidParameter = 4,

        // The names the configuration command beside it raises (no contract members: a fault goes out under the
        // value's name above): a removed or failed operation, an unknown item, a missing argument.
        FatalError = Unknown,
        /// <summary>
        /// ItemNotFound equals InvalidID (2) and InvalidArgument equals InvalidParameter (4), so a
        /// switch can name only one member of each pair.
        /// </summary>
        ItemNotFound = InvalidID,
        InvalidArgument = InvalidParameter
    }

    /// <summary>
    /// default(EnableRule) is Always, which is 0.
    /// </summary>
    [DataContractAttribute(Name = "EnableRule",
                Namespace = "http://vms.example/2/CentralServerConfigurationCommand")]
    public enum EnableRule
    {
        [EnumMemberAttribute()]
        Always = 0,
        [EnumMemberAttribute()]
        TimeProfile = 1,
        [EnumMemberAttribute()]
        EventTriggered = 2
    }

    /// <summary>
    /// InvalidAuthentication is 1 here but 8 in AlarmFaultType, so the numbers of these two fault
    /// types cannot be mixed.
    /// </summary>
    [DataContractAttribute(Name = "AlarmSecurityFaultType",
                 Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmSecurityFaultType
    {
        [EnumMemberAttribute()]
        Unknown = 0,

        [EnumMemberAttribute()]
        InvalidAuthentication = 1,

        [EnumMemberAttribute()]
        EndpointNotFound = 2
    }
}
