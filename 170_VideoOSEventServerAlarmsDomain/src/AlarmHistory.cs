/*
 * Serializable entry in an alarm's history, holding text, numeric state and priority, time, author
 * and assignee, plus display names and a reason code that are not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain
{
    [DataContract(Name = "AlarmHistory", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmHistory : IExtensibleDataObject
    {
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public int State { get; set; }
        [DataMember]
        public DateTime Time { get; set; }
        [DataMember]
        public string Author { get; set; }
        [DataMember]
        public int Priority { get; set; }
        [DataMember]
        public string AssignedTo { get; set; }
        /// <summary>
        /// StateName, PriorityName and ReasonCode have no DataMember, so the data contract
        /// serializer neither writes nor reads them.
        /// </summary>
        public string StateName { get; set; }
        public string PriorityName { get; set; }
        public string ReasonCode { get; set; }
       
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
