#pragma warning disable 1591

// The XML-serializer data types of the access control, door control, connection, id point, schedule
// and user services (written from the members that the clients and the plug-in use).
namespace VideoOS.PriteTia.Communication.Pacs {
    using System.Xml.Serialization;

    /// <summary>Base of every item that a service lists: the item's reference token.</summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccessPointInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoorInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccessControllerInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccessProfileInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AuthenticationProfileInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CredentialInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IdPointInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScheduleInfo))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UserInfo))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/pacs")]
    public partial class DataEntity {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string token { get; set; }
    }

    /// <summary>A name and a value, as the PACS services attach them to users, access points and credentials.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class Attribute {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class IdData {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class NameValue {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class ServiceCapabilities {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int MaxLimit { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessPointInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string AreaFrom { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string AreaTo { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.Xml.XmlQualifiedName EntityType { get; set; }
        /// <summary>The token of the door (or other entity) that the access point controls.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Entity { get; set; }
    }

    /// <summary>An id point (a reader) of an access point, on the device with the given UUID.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class IdPointDevice {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string IdPoint { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string DeviceUUID { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessPoint : AccessPointInfo {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string AuthenticationProfileToken { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("IdPointDevice", Order=1)]
        public IdPointDevice[] IdPointDevice { get; set; }
        /// <summary>The UUID of the door controller that drives the access point's door.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string DoorDeviceUUID { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("Attribute", Order=3)]
        public Attribute[] Attribute { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessPointState {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool Enabled { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AreaInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class Area : AreaInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessControllerInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    /// <summary>A door controller and the tokens of the access points that it serves.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessController : AccessControllerInfo {
        [System.Xml.Serialization.XmlElementAttribute("AccessPoint", Order=0)]
        public string[] AccessPoint { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessProfileInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AccessProfile : AccessProfileInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AuthenticationProfileInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class AuthenticationProfile : AuthenticationProfileInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class CredentialInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Description { get; set; }
        /// <summary>The token of the user who holds the credential.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string UserToken { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime ValidFrom { get; set; }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidFromSpecified { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime ValidTo { get; set; }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidToSpecified { get; set; }
    }

    /// <summary>An access profile granted by a credential.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class CredentialAccessProfile {
        /// <summary>The token of the access profile.</summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string AccessProfile { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class Credential : CredentialInfo {
        [System.Xml.Serialization.XmlElementAttribute("IdData", Order=0)]
        public IdData[] IdData { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("CredentialAccessProfile", Order=1)]
        public CredentialAccessProfile[] CredentialAccessProfile { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/user")]
    public partial class UserInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
    }

    /// <summary>A user of the access control system; its names are among its attributes.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/user")]
    public partial class User : UserInfo {
        [System.Xml.Serialization.XmlElementAttribute("Attribute", Order=0)]
        public Attribute[] Attribute { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schedule/wsdl")]
    public partial class ScheduleInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/idpoint/wsdl")]
    public partial class IdPointInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public partial class DoorInfo : DataEntity {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Name { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public partial class Door : DoorInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public partial class DoorState {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public partial class AccessDoorExtension {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl")]
    public partial class AccessDoorWithoutUnlockExtension {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl")]
    public partial class DoorConfiguration : DataEntity {
        /// <summary>The door's settings by name, such as "DoubleLock.Type".</summary>
        [System.Xml.Serialization.XmlElementAttribute("Configuration", Order=0)]
        public NameValue[] Configuration { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl")]
    public partial class DoorScheduleConfiguration : DataEntity {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/DoorControl")]
    public partial class ConfigurationInfo {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class IdMatchOperator {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/accesscontrol/wsdl")]
    public partial class RuleOperator {
    }

    /// <summary>A door controller's entry for itself or for one of its peers.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/connection")]
    public partial class PeerInfo {
        /// <summary>The peer's id (its MAC address).</summary>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ID { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string DeviceUUID { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string ExpectedAddress { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.axis.com/vapix/ws/connection")]
    public partial class Peer : PeerInfo {
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string LastKnownAddress { get; set; }
    }
    /// <summary>The door's mode, as the door control service reports it.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public enum DoorMode {
        Unknown,
        Locked,
        Unlocked,
        Accessed,
        Blocked,
        LockedDown,
        LockedOpen,
        DoubleLocked,
    }

    /// <summary>Whether the door stands open or closed, as its door monitor reports it.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl")]
    public enum DoorPhysicalState {
        Unknown,
        Open,
        Closed,
        Fault,
    }
}
