/*
 * Data contracts for retention settings: an EventRetention entry holds an id, a number of days to
 * keep events and a read-only flag, and EventRetentions groups entries for event types and for
 * event groups with a default day count. Both implement IExtensibleDataObject, so serialized
 * members that are not in the contract are kept in ExtensionData and written back on
 * reserialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Events.Domain.Retention
{
    [DataContract(Namespace ="http://videoos.net/2/CentralServerConfigurationCommand",Name = "EventRetention")]
    public class EventRetention : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id{ get; set; }
        [DataMember]
        public int RetentionDays { get; set; }
        [DataMember]
        public bool IsReadOnly { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }
    [DataContract(Namespace = "http://videoos.net/2/CentralServerConfigurationCommand", Name = "EventRetentions")]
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
}
