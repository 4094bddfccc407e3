using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.Map.Client
{
    /// <summary>
    /// The MapServiceFault data contract of the event server's map service (its client side).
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
    /// The TypeID data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "TypeID", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeID : IExtensibleDataObject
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
    /// The Position data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "Position", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Position : IExtensibleDataObject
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
    /// The Bounds data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "Bounds", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Bounds : IExtensibleDataObject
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
    /// The VisualElement data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "VisualElement", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElement : IExtensibleDataObject
    {
        [DataMember]
        public TypeID ID { get; set; }

        [DataMember]
        public TypeID VisualOwnerID { get; set; }

        [DataMember]
        public TypeID RelationID { get; set; }

        [DataMember]
        public string DisplayXML { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Bounds Bounds { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The VisualElementChange data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "VisualElementChange", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElementChange : IExtensibleDataObject
    {
        [DataMember]
        public VisualElement VisualElement { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The TypeForTree data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "TypeForTree", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeForTree : IExtensibleDataObject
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

    /// <summary>
    /// The TypeChanged data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "TypeChanged", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeChanged : IExtensibleDataObject
    {
        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public bool Changed { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The SimpleVisualElement data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "SimpleVisualElement", Namespace = "http://videoos.net/2/CentralServerMapCommand")]
    public class SimpleVisualElement : IExtensibleDataObject
    {
        [DataMember]
        public TypeID Id { get; set; }

        [DataMember]
        public TypeID VisualOwnerId { get; set; }

        [DataMember]
        public TypeID RelationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapServiceFault2 data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "MapServiceFault2", Namespace = "http://videoos.net/2/EventServerMapCommand")]
    public class MapServiceFault2 : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public string ErrorReason { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapPlugIn data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "MapPlugIn", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugIn : IExtensibleDataObject
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public byte[] Icon { get; set; }

        [DataMember]
        public Guid Kind { get; set; }

        [DataMember]
        public MapPlugInType[] MapPlugInTypes { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapPlugInType data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "MapPlugInType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInType : IExtensibleDataObject
    {
        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid DefaultIcon { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapPlugInItems data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "MapPlugInItems", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInItems : IExtensibleDataObject
    {
        [DataMember]
        public MapPlugInItem[] Items { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapPlugInItem data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "MapPlugInItem", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInItem : IExtensibleDataObject
    {
        [DataMember]
        public Guid ItemType { get; set; }

        [DataMember]
        public string ParentID { get; set; }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid Icon { get; set; }

        [DataMember]
        public MapPlugInContextMenuItem[] ContextMenu { get; set; }

        [DataMember]
        public bool Folder { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The MapPlugInContextMenuItem data contract of the event server's map service (its client side).
    /// </summary>
    [DataContract(Name = "MapPlugInContextMenuItem", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugInContextMenuItem : IExtensibleDataObject
    {
        [DataMember]
        public string ContextMenuID { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool Checked { get; set; }

        [DataMember]
        public bool IsCheckable { get; set; }

        [DataMember]
        public byte[] Icon { get; set; }

        [DataMember]
        public MapPlugInContextMenuItem[] SubMenuItems { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
