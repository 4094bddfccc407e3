using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.WebService.Action
{
    /// <summary>
    /// Data contract for trigger event data information
    /// </summary>
    [DataContract()]
    public class TriggerEventData
    {
        /// <summary>
        /// Trigger event guid
        /// </summary>
        [DataMember()]
        public Guid TriggerEventType { get; set; }
        /// <summary>
        /// Trigger event name
        /// </summary>
        [DataMember()]
        public string TriggerEventName { get; set; }
        /// <summary>
        /// Trigger source guid
        /// </summary>
        [DataMember()]
        public Guid TriggerSource { get; set; }
        /// <summary>
        /// Trigger event time
        /// </summary>
        [DataMember()]
        public DateTime TriggerEventTime { get; set; }
        /// <summary>
        /// Trigger source description
        /// </summary>
        [DataMember()]
        public string TriggerSourceDescription { get; set; }
        /// <summary>
        /// Related devices to event
        /// </summary>
        [DataMember()]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "WCF data members need to have public setter")]
        public ICollection<Guid> RelatedDevices { get; set; }
        /// <summary>
        /// Event metadata
        /// </summary>
        [DataMember()]
        public string Metadata { get; set; }
    }

    /// <summary>
    /// Data contract for Server action command
    /// </summary>
    [DataContract()]
    public class ActionExecutionParams
    {
        /// <summary>
        /// Guid of the current action
        /// </summary>
        [DataMember()]
        public Guid ActionId { get; set; }
        /// <summary>
        /// Targets of the action
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "WCF data members need to have public setter")]
        [DataMember()]
        public ICollection<Guid> ActionTargets { get; set; }
        /// <summary>
        /// Additional targets of the action
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "WCF data members need to have public setter")]
        [DataMember(IsRequired = false)]
        public ICollection<Guid> ActionTargets2 { get; set; }
        /// <summary>
        /// Event method, source and relationships to the action - event information
        /// </summary>
        [DataMember()]
        public TriggerEventData TriggerEventData { get; set; }
    }
}
