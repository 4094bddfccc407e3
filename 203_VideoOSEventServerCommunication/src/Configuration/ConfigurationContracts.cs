using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.Configuration
{
    /// <summary>
    /// The ConfigurationServiceFault data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "ConfigurationServiceFault", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class ConfigurationServiceFault : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public ConfigurationFaultType ErrorReason { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The AlarmCategory data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "AlarmCategory", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmCategory : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Number { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The AlarmPriority data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "AlarmPriority", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmPriority : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Number { get; set; }

        /// <summary>
        /// Whether the priority's sound repeats until the alarm is handled (sent by newer event servers).
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsRepeatedSound { get; set; }

        /// <summary>
        /// Whether alarms of the priority may show desktop notifications (sent by newer event servers).
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AllowDesktopNotifications { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// A reason for closing an alarm, as the alarm data settings of newer event servers give it.
    /// </summary>
    [DataContract(Name = "AlarmCloseReason", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmCloseReason : IExtensibleDataObject
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Data { get; set; }

        [DataMember]
        public string Comment { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The EventTypeGroup data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "EventTypeGroup", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventTypeGroup : IExtensibleDataObject
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid ID { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The HeartbeatData data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "HeartbeatData", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class HeartbeatData : IExtensibleDataObject
    {
        [DataMember]
        public string TypeId { get; set; }

        [DataMember]
        public string Data { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The HeartbeatParams data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "HeartbeatParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class HeartbeatParams : IExtensibleDataObject
    {
        [DataMember]
        public HeartbeatData[] HeartbeatData { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The HeartbeatResp data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "HeartbeatResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class HeartbeatResp : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The UpdateEventsExpirationParams data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "UpdateEventsExpirationParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class UpdateEventsExpirationParams : IExtensibleDataObject
    {
        [DataMember]
        public int DaysToKeepEventServerEvents { get; set; }

        [DataMember]
        public int DaysToKeepAccessControlEvents { get; set; }

        [DataMember]
        public int DaysToKeepLPREvents { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The UpdateEventsExpirationResp data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "UpdateEventsExpirationResp", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class UpdateEventsExpirationResp : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetEventRetentionParams data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "GetEventRetentionParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class GetEventRetentionParams : IExtensibleDataObject
    {
        [DataMember]
        public string Culture { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetDefaultEventRetentionParams data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "GetDefaultEventRetentionParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class GetDefaultEventRetentionParams : IExtensibleDataObject
    {
        [DataMember]
        public string Culture { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The SetEventRetentionParams data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "SetEventRetentionParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class SetEventRetentionParams : IExtensibleDataObject
    {
        [DataMember]
        public EventRetentions EventRetentions { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The EventRetentions data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "EventRetentions", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventRetentions : IExtensibleDataObject
    {
        [DataMember]
        public EventRetention[] EventTypeRetentions { get; set; }

        [DataMember]
        public EventRetention[] EventGroupRetentions { get; set; }

        [DataMember]
        public int DefaultRetention { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The EventRetention data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "EventRetention", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventRetention : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public int RetentionDays { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetEventRetentionResp data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "GetEventRetentionResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class GetEventRetentionResp : IExtensibleDataObject
    {
        [DataMember]
        public EventRetentions EventRetentions { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetDefaultEventRetentionResp data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "GetDefaultEventRetentionResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class GetDefaultEventRetentionResp : IExtensibleDataObject
    {
        [DataMember]
        public EventRetentions EventRetentions { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The SetEventRetentionResp data contract of the event server's configuration service (its client side).
    /// </summary>
    [DataContract(Name = "SetEventRetentionResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class SetEventRetentionResp : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
