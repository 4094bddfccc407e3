using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Determines what type of rule enables an alarm.
    /// </summary>
    [DataContract(Name = "EnableRule", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum EnableRule
    {
        /// <summary>
        /// Enabled all the time.
        /// </summary>
        [EnumMember]
        Always,

        /// <summary>
        /// Enabled based on a time profile
        /// </summary>
        [EnumMember]
        TimeProfile,

        /// <summary>
        /// Enabled based on an event triggered rule
        /// </summary>
        [EnumMember]
        EventTriggered
    }

    /// <summary>
    /// Enum describing the type of an enable rule.
    /// </summary>
    public enum EnableRuleType
    {
        /// <summary>
        /// Not defined
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Always
        /// </summary>
        Always,

        /// <summary>
        /// Time profile
        /// </summary>
        TimeProfile,
        /// <summary>
        /// Event triggered
        /// </summary>
        EventTriggered
    }
}
