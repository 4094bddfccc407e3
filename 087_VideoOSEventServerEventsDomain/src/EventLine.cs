/*
 * Describes one event as a record exchanged through the DataContractSerializer, holding
 * identifiers, a timestamp, text fields and source, camera and message Guids.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Events.Domain
{
    /// <summary>
    /// Matching on the wire uses this contract Name and Namespace, not the CLR namespace, and each
    /// member is written under its property name, so renaming a property changes the contract.
    /// </summary>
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
        /// The serializer stores elements it does not recognise here and writes them back on
        /// reserialization, so unknown fields survive a round trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
