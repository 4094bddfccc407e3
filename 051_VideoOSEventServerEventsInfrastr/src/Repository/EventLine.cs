/*
 * Defines the data contract for one event record, serialized under the same contract namespace as
 * EventFilter. Every property except ExtensionData is a data member. The record carries two
 * identifiers: the int LocalId and the Guid Id.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    [DataContract(Name = "EventLine", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class EventLine : IExtensibleDataObject
    {
        [DataMember]
        public int LocalId { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string CustomTag { get; set; }

        [DataMember]
        public string SourceName { get; set; }

        [DataMember]
        public Guid SourceId { get; set; }

        [DataMember]
        public string VendorName { get; set; }

        [DataMember]
        public string RuleType { get; set; }

        [DataMember]
        public string ObjectValue { get; set; }

        [DataMember]
        public string ObjectData { get; set; }

        [DataMember]
        public Guid CameraId { get; set; }

        [DataMember]
        public Guid MessageId { get; set; }

        /// <summary>
        /// IExtensibleDataObject requires this property. The DataContractSerializer stores members
        /// it does not recognize here, so they are written back out when the object is serialized
        /// again.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
