/*
 * Describes one alarm field for data contract serialization: the Target it identifies and the CLR
 * Type of its value, both fixed in the constructor. The contract name and namespace set its
 * serialized identity, and ExtensionData keeps unrecognized members across a round trip.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    [DataContract(Name = "AlarmDataField", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmDataField : DataField, IExtensibleDataObject // Needed to define a new data contract namespace
    {
        public AlarmDataField(Target target, Type type)
        {
            Target = target;
            Type = type;
        }
        [DataMember]
        public override Target Target { get; }
        [DataMember]
        public override Type Type { get; }
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
