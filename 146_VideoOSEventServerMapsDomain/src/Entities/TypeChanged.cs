/*
 * Data contract pairing a timestamp with a changed flag; ExtensionData keeps unknown members
 * through round trips, and the parameterless constructor leaves Timestamp at DateTime.MinValue and
 * Changed false.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "TypeChanged", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeChanged : System.Runtime.Serialization.IExtensibleDataObject
    {
        [DataMember]
        public virtual DateTime Timestamp { get; set; }
        [DataMember]
        public virtual bool Changed { get; set; }

        // IExtensibleDataObject member
        public virtual ExtensionDataObject ExtensionData { get; set; }

        public TypeChanged() : base() { }

        public TypeChanged(DateTime timestamp, bool changed)
        {
            Timestamp = timestamp;
            Changed = changed;
        }
    }
}
