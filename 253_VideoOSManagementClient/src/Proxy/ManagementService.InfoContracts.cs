/*
 * Holds the serializable shapes of management-server objects that the proxy sends and receives.
 * The DataContract name and namespace on each class must match the server's XML element names and
 * namespaces, or the serializer will not pair them. Most classes pair a set of DataMember fields
 * with an options object that carries their custom properties. Every class implements
 * IExtensibleDataObject so unknown members survive a round trip, and every class produces its key
 * from Name.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client.Proxy
{
    // The data contracts of the management server's objects that the object model reads and
    // writes; named objects are keyed by their name, and custom properties travel in the options.

    [DataContract(Name = "MonitorInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class MonitorInfo : INamedDataContract, ICustomPropertyContract, IExtensibleDataObject
    {
        /// <summary>
        /// The constructor only runs for objects created in code. DataContractSerializer does not
        /// call it on deserialization, so there MonitorOptions is whatever the message carries, and
        /// null when the message omits it.
        /// </summary>
        public MonitorInfo()
        {
            MonitorOptions = new MonitorOptions();
        }

        /// <summary>
        /// The serializer stores here any members it receives that this contract does not declare,
        /// and writes them back out when the object is sent again. This keeps newer server fields
        /// intact through a read-modify-write cycle.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The view shown on this monitor, kept as the view's Id string rather than as an object
        /// reference.
        /// </summary>
        [DataMember]
        public string ViewId { get; set; }

        [DataMember]
        public MonitorOptions MonitorOptions { get; set; }

        /// <summary>
        /// CreatedDate and LastModified are serialized DateTime values. Their Kind (local, UTC or
        /// unspecified) follows whatever the serializer reads from the message.
        /// </summary>
        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// This property is not a DataMember. Both accessors go straight to the MonitorOptions
        /// instance, so assigning a new MonitorOptions also replaces the custom properties, and a
        /// null MonitorOptions makes both accessors throw NullReferenceException.
        /// </summary>
        public CustomPropertyInfo[] CustomProperties
        {
            get { return MonitorOptions.CustomProperties; }
            set { MonitorOptions.CustomProperties = value; }
        }

        /// <summary>
        /// The key is built from Name alone; Id plays no part. Renaming an object therefore changes
        /// its key, and two objects with the same Name produce keys from the same value.
        /// </summary>
        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// Same layout as MonitorInfo without ViewId. Its custom properties live in VideoWallOptions,
    /// which the constructor creates for objects made in code.
    /// </summary>
    [DataContract(Name = "VideoWallInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class VideoWallInfo : INamedDataContract, ICustomPropertyContract, IExtensibleDataObject
    {
        public VideoWallInfo()
        {
            VideoWallOptions = new VideoWallOptions();
        }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public VideoWallOptions VideoWallOptions { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public CustomPropertyInfo[] CustomProperties
        {
            get { return VideoWallOptions.CustomProperties; }
            set { VideoWallOptions.CustomProperties = value; }
        }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// A preset follows the same pattern. Its custom properties are read and written through
    /// VideoWallPresetOptions, and its key comes from Name.
    /// </summary>
    [DataContract(Name = "VideoWallPresetInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class VideoWallPresetInfo : INamedDataContract, ICustomPropertyContract, IExtensibleDataObject
    {
        public VideoWallPresetInfo()
        {
            VideoWallPresetOptions = new VideoWallPresetOptions();
        }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public VideoWallPresetOptions VideoWallPresetOptions { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public CustomPropertyInfo[] CustomProperties
        {
            get { return VideoWallPresetOptions.CustomProperties; }
            set { VideoWallPresetOptions.CustomProperties = value; }
        }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// Adds Path and IsDefault to the common shape. Nothing here enforces that only one storage has
    /// IsDefault set.
    /// </summary>
    [DataContract(Name = "RecordingStorageInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class RecordingStorageInfo : INamedDataContract, ICustomPropertyContract, IExtensibleDataObject
    {
        public RecordingStorageInfo()
        {
            RecordingStorageOptions = new RecordingStorageOptions();
        }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public RecordingStorageOptions RecordingStorageOptions { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public CustomPropertyInfo[] CustomProperties
        {
            get { return RecordingStorageOptions.CustomProperties; }
            set { RecordingStorageOptions.CustomProperties = value; }
        }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// Has the same Path field as RecordingStorageInfo but no IsDefault. Custom properties go
    /// through ArchiveStorageOptions.
    /// </summary>
    [DataContract(Name = "ArchiveStorageInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ArchiveStorageInfo : INamedDataContract, ICustomPropertyContract, IExtensibleDataObject
    {
        public ArchiveStorageInfo()
        {
            ArchiveStorageOptions = new ArchiveStorageOptions();
        }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public ArchiveStorageOptions ArchiveStorageOptions { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public CustomPropertyInfo[] CustomProperties
        {
            get { return ArchiveStorageOptions.CustomProperties; }
            set { ArchiveStorageOptions.CustomProperties = value; }
        }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// ParentId holds another group's Id string, so groups form a hierarchy by Id while their keys
    /// still come from Name.
    /// </summary>
    [DataContract(Name = "ServerGroupInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ServerGroupInfo : INamedDataContract, ICustomPropertyContract, IExtensibleDataObject
    {
        public ServerGroupInfo()
        {
            ServerGroupOptions = new ServerGroupOptions();
        }

        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string ParentId { get; set; }

        [DataMember]
        public ServerGroupOptions ServerGroupOptions { get; set; }

        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public CustomPropertyInfo[] CustomProperties
        {
            get { return ServerGroupOptions.CustomProperties; }
            set { ServerGroupOptions.CustomProperties = value; }
        }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// This contract uses a different XML namespace from the other classes, so its namespace string
    /// must not be aligned with theirs. It has no options object, no custom properties and no
    /// constructor.
    /// </summary>
    [DataContract(Name = "RoleInfo", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public class RoleInfo : INamedDataContract, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public RoleType Type { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// There is no constructor, so FailoverOptions, Scanning and WebServer are null on a new
    /// instance and, after deserialization, are null whenever the message leaves them out.
    /// </summary>
    [DataContract(Name = "RecordingServerInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class RecordingServerInfo : INamedDataContract, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string DevicePackInfo { get; set; }

        [DataMember]
        public string MulticastSettings { get; set; }

        [DataMember]
        public string TimeZoneName { get; set; }

        [DataMember]
        public bool X64 { get; set; }

        [DataMember]
        public RecordingServerFailoverOptions FailoverOptions { get; set; }

        [DataMember]
        public RecordingServerScanning Scanning { get; set; }

        [DataMember]
        public RecordingServerWebServer WebServer { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }

    /// <summary>
    /// The smallest contract here: an Id, a Name that supplies the key, a Subtype string and a
    /// LastModified timestamp. It carries no custom properties.
    /// </summary>
    [DataContract(Name = "UserDefinedEventInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class UserDefinedEventInfo : INamedDataContract, IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Subtype { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        public ObjectKeyBase GetObjectKey()
        {
            return new NamedObjectKey(Name);
        }
    }
}
