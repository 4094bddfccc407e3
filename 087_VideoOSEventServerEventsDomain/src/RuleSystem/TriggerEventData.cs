/*
 * Data contracts for a request to run an action. The request carries the action id, two target
 * lists and the event that triggered it, and that event holds its type, name, source, time, source
 * description, related devices and metadata text. TriggerEventData is nested inside
 * ActionExecutionParams when serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.RuleSystem
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Action", Name = "ActionExecutionParams")]
    public class ActionExecutionParams
    {
        [DataMember]
        public Guid ActionId { get; set; }
        [DataMember]
        public ICollection<Guid> ActionTargets { get; set; }

        /// <summary>
        /// Marked as not required, so a message without this element still deserializes and the
        /// property stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ICollection<Guid> ActionTargets2 { get; set; }
        [DataMember]
        public TriggerEventData TriggerEventData { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Action", Name = "TriggerEventData")]
    public class TriggerEventData
    {
        [DataMember]
        public Guid TriggerEventType { get; set; }
        [DataMember]
        public string TriggerEventName { get; set; }
        [DataMember]
        public Guid TriggerSource { get; set; }
        [DataMember]
        public DateTime TriggerEventTime { get; set; }
        [DataMember]
        public string TriggerSourceDescription { get; set; }
        [DataMember]
        public ICollection<Guid> RelatedDevices { get; set; }
        [DataMember]
        public string Metadata { get; set; }
    }
}
