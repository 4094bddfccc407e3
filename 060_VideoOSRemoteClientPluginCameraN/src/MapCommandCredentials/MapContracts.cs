using System;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials
{
    /// <summary>
    /// The MapServiceFault data contract of the map service with Windows credentials (IMapCommandCredentials), with this service's own fault kind;
    /// FaultTypeConverter turns it into the token service's fault.
    /// </summary>
    [DataContract(Name = "MapServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class MapServiceFault : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public FaultType ErrorReason { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The TypeID data contract of the map service with Windows credentials (IMapCommandCredentials).
    /// </summary>
    [DataContract(Name = "TypeID", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class TypeID : IExtensibleDataObject
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public Guid Type { get; set; }

        [DataMember]
        public Guid ServerID { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The Position data contract of the map service with Windows credentials (IMapCommandCredentials).
    /// </summary>
    [DataContract(Name = "Position", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class Position : IExtensibleDataObject
    {
        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public double Altitude { get; set; }

        [DataMember]
        public double Angle { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The Bounds data contract of the map service with Windows credentials (IMapCommandCredentials).
    /// </summary>
    [DataContract(Name = "Bounds", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class Bounds : IExtensibleDataObject
    {
        [DataMember]
        public Position UpperLeftOrCenterPosition { get; set; }

        [DataMember]
        public Position LowerRightPosition { get; set; }

        [DataMember]
        public bool IsRealGPS { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The TypeForTree data contract of the map service with Windows credentials (IMapCommandCredentials).
    /// </summary>
    [DataContract(Name = "TypeForTree", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    internal class TypeForTree : IExtensibleDataObject
    {
        [DataMember]
        public TypeID VisualOwnerID { get; set; }

        [DataMember]
        public TypeID ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsCyclic { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
