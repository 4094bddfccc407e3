using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.Status.Client
{
    /// <summary>
    /// The MapServiceFault data contract of the event server's status service (its client side).
    /// </summary>
    [DataContract(Name = "MapServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapServiceFault : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public FaultType ErrorReason { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The StatusServiceFault data contract of the event server's status service (its client side).
    /// </summary>
    [DataContract(Name = "StatusServiceFault", Namespace = "http://videoos.net/2/MapServerStatusCommand")]
    public class StatusServiceFault : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public StatusFaultType ErrorReason { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapObjectStateTreeNode data contract of the event server's status service (its client side).
    /// </summary>
    [DataContract(Name = "MapObjectStateTreeNode", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapObjectStateTreeNode : IExtensibleDataObject
    {
        [DataMember]
        public MapObjectState ObjectState { get; set; }

        [DataMember]
        public string OwnerID { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
