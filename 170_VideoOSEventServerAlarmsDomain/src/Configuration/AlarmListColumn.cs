using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// The possible columns that should be displayed to the end user.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    [DataContract(Name = "AlarmListColumn", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum AlarmListColumn
    {
        /// <summary>
        /// The priority number.
        /// </summary>
        [EnumMember]
        Priority,

        /// <summary>
        /// The priority name.
        /// </summary>
        [EnumMember]
        PriorityName,

        /// <summary>
        /// The state number.
        /// </summary>
        [EnumMember]
        State,

        /// <summary>
        /// The state name.
        /// </summary>
        [EnumMember]
        StateName,

        /// <summary>
        /// The category number.
        /// </summary>
        [EnumMember]
        Category,

        /// <summary>
        /// The category name.
        /// </summary>
        [EnumMember]
        CategoryName,

        /// <summary>
        /// The id.
        /// </summary>
        [EnumMember]
        Id,

        /// <summary>
        /// The time.
        /// </summary>
        [EnumMember]
        Time,

        /// <summary>
        /// The name.
        /// </summary>
        [EnumMember]
        Name,

        /// <summary>
        /// The source.
        /// </summary>
        [EnumMember]
        Source,

        /// <summary>
        /// The message.
        /// </summary>
        [EnumMember]
        Message,

        /// <summary>
        /// The rule.
        /// </summary>
        [EnumMember]
        Rule,

        /// <summary>
        /// The vendor.
        /// </summary>
        [EnumMember]
        Vendor,

        /// <summary>
        /// The location, is a standard name for latitude and longitude information.
        /// </summary>
        [EnumMember]
        Location,

        /// <summary>
        /// The custom tag.
        /// </summary>
        [EnumMember]
        CustomTag,

        /// <summary>
        /// The image, a preview of the video related to the alarm.
        /// </summary>
        [EnumMember]
        Image,

        /// <summary>
        /// The type. The type of source.
        /// </summary>
        [EnumMember]
        Type,

        /// <summary>
        /// Object value, for example a license plate number or a chip number.
        /// </summary>
        [EnumMember]
        ObjectValue,

        /// <summary>
        /// The assigned to.
        /// </summary>
        [EnumMember]
        AssignedTo,

        /// <summary>
        /// Related management server, host name.
        /// </summary>
        [EnumMember]
        ServerName,

        /// <summary>
        /// Zones of the owner camera.
        /// </summary>
        [EnumMember]
        Zones
    }
}
