using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using VideoOS.Management.Client;

namespace VideoOS.Management.Client.Proxy
{
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MonitorPresetInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class MonitorPresetInfo : object, INamedDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string DefinitionXmlField;

        private string IdField;

        private System.DateTime LastModifiedField;

        private string NameField;

        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.NamedObjectKey(this.Name);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string DefinitionXml
        {
            get
            {
                return this.DefinitionXmlField;
            }
            set
            {
                this.DefinitionXmlField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
    }



    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ViewInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ViewInfo : object, INamedDataContract, ICustomPropertyContract, System.Runtime.Serialization.IExtensibleDataObject 
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.DateTime CreatedDateField;

        private string DefinitionXmlField;

        private string DescriptionField;

        private string IdField;

        private System.DateTime LastModifiedField;

        private string NameField;

        private ViewOptions ViewOptionsField;
        public ViewItemInfo[] ViewItems
        {
            get {return ViewOptions.ViewItems; }
            set { ViewOptions.ViewItems = value; }
        }

        public CustomPropertyInfo[] CustomProperties
        {
            get { return ViewOptions.CustomProperties; }
            set { ViewOptions.CustomProperties = value; }
        }

        public ViewInfo()
        {
            ViewOptions = new ViewOptions();
        }

        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.NamedObjectKey(Name);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime CreatedDate
        {
            get
            {
                return this.CreatedDateField;
            }
            set
            {
                this.CreatedDateField = value;
            }
        }

        [DataMemberAttribute()]
        public string DefinitionXml
        {
            get
            {
                return this.DefinitionXmlField;
            }
            set
            {
                this.DefinitionXmlField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [DataMemberAttribute()]
        public ViewOptions ViewOptions
        {
            get
            {
                return this.ViewOptionsField;
            }
            set
            {
                this.ViewOptionsField = value;
            }
        }
    }



    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ViewLayoutInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ViewLayoutInfo : object, INamedDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.DateTime CreatedDateField;

        private string DefinitionXmlField;

        private string DescriptionField;

        private string IdField;

        private System.DateTime LastModifiedField;

        private string NameField;

        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.NamedObjectKey(this.Name);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime CreatedDate
        {
            get
            {
                return this.CreatedDateField;
            }
            set
            {
                this.CreatedDateField = value;
            }
        }

        [DataMemberAttribute()]
        public string DefinitionXml
        {
            get
            {
                return this.DefinitionXmlField;
            }
            set
            {
                this.DefinitionXmlField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ViewItemInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ViewItemInfo : INumberedDataContract, ICustomPropertyContract, System.Runtime.Serialization.IExtensibleDataObject 
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string DefinitionXmlField;

        private string IdField;

        private int PositionField;

        private ViewItemOptions ViewItemOptionsField;

        public CustomPropertyInfo[] CustomProperties
        {
            get { return ViewItemOptions.CustomProperties; }
            set { ViewItemOptions.CustomProperties = value; }
        }

        public ViewItemInfo()
        {
            ViewItemOptions = new ViewItemOptions();
        }

        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.NumberedObjectKey(Position);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string DefinitionXml
        {
            get
            {
                return this.DefinitionXmlField;
            }
            set
            {
                this.DefinitionXmlField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public int Position
        {
            get
            {
                return this.PositionField;
            }
            set
            {
                this.PositionField = value;
            }
        }

        [DataMemberAttribute()]
        public ViewItemOptions ViewItemOptions
        {
            get
            {
                return this.ViewItemOptionsField;
            }
            set
            {
                this.ViewItemOptionsField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ServerInformation", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ServerInformation : object, ISimpleDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private VideoOS.Management.Common.ServerAddress[] AddressesField;

        private string ComputerNameField;

        private string DescriptionField;

        private string DomainNameField;

        private string IdField;

        private string InstanceIdField;

        private System.DateTime LastModifiedField;

        private System.DateTime LastStatusHandshakeField;

        private string MasterSiteField;

        private string NameField;

        private int PhysicalMemoryField;

        private string PlatformField;

        private int ProcessorsField;

        private string ServiceAccountField;

        private int SynchronizationStatusField;

        private string TimeZoneField;

        private System.Version VersionField;
        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.SimpleObjectKey(Id);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public VideoOS.Management.Common.ServerAddress[] Addresses
        {
            get
            {
                return this.AddressesField;
            }
            set
            {
                this.AddressesField = value;
            }
        }

        [DataMemberAttribute()]
        public string ComputerName
        {
            get
            {
                return this.ComputerNameField;
            }
            set
            {
                this.ComputerNameField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public string DomainName
        {
            get
            {
                return this.DomainNameField;
            }
            set
            {
                this.DomainNameField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public string InstanceId
        {
            get
            {
                return this.InstanceIdField;
            }
            set
            {
                this.InstanceIdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastStatusHandshake
        {
            get
            {
                return this.LastStatusHandshakeField;
            }
            set
            {
                this.LastStatusHandshakeField = value;
            }
        }

        [DataMemberAttribute()]
        public string MasterSite
        {
            get
            {
                return this.MasterSiteField;
            }
            set
            {
                this.MasterSiteField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [DataMemberAttribute()]
        public int PhysicalMemory
        {
            get
            {
                return this.PhysicalMemoryField;
            }
            set
            {
                this.PhysicalMemoryField = value;
            }
        }

        [DataMemberAttribute()]
        public string Platform
        {
            get
            {
                return this.PlatformField;
            }
            set
            {
                this.PlatformField = value;
            }
        }

        [DataMemberAttribute()]
        public int Processors
        {
            get
            {
                return this.ProcessorsField;
            }
            set
            {
                this.ProcessorsField = value;
            }
        }

        [DataMemberAttribute()]
        public string ServiceAccount
        {
            get
            {
                return this.ServiceAccountField;
            }
            set
            {
                this.ServiceAccountField = value;
            }
        }

        [DataMemberAttribute()]
        public int SynchronizationStatus
        {
            get
            {
                return this.SynchronizationStatusField;
            }
            set
            {
                this.SynchronizationStatusField = value;
            }
        }

        [DataMemberAttribute()]
        public string TimeZone
        {
            get
            {
                return this.TimeZoneField;
            }
            set
            {
                this.TimeZoneField = value;
            }
        }

        [DataMemberAttribute()]
        public System.Version Version
        {
            get
            {
                return this.VersionField;
            }
            set
            {
                this.VersionField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="SiteInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class SiteInfo : object, ISimpleDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private VideoOS.Management.Common.ServerAddress[] AddressesField;

        private SiteStatusInfo ConnectionStateField;

        private string DescriptionField;

        private string IdField;

        private System.DateTime LastModifiedField;

        private System.DateTime LastStatusHandshakeField;

        private System.DateTime MarkedInconsistentField;

        private string MasterSiteIdField;

        private string NameField;

        private string ServiceAccountField;

        private SiteTypeInfo SiteTypeField;

        private int SynchronizationStatusField;

        private string VersionField;

        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.SimpleObjectKey(Id);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public VideoOS.Management.Common.ServerAddress[] Addresses
        {
            get
            {
                return this.AddressesField;
            }
            set
            {
                this.AddressesField = value;
            }
        }

        [DataMemberAttribute()]
        public SiteStatusInfo ConnectionState
        {
            get
            {
                return this.ConnectionStateField;
            }
            set
            {
                this.ConnectionStateField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastStatusHandshake
        {
            get
            {
                return this.LastStatusHandshakeField;
            }
            set
            {
                this.LastStatusHandshakeField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime MarkedInconsistent
        {
            get
            {
                return this.MarkedInconsistentField;
            }
            set
            {
                this.MarkedInconsistentField = value;
            }
        }

        [DataMemberAttribute()]
        public string MasterSiteId
        {
            get
            {
                return this.MasterSiteIdField;
            }
            set
            {
                this.MasterSiteIdField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [DataMemberAttribute()]
        public string ServiceAccount
        {
            get
            {
                return this.ServiceAccountField;
            }
            set
            {
                this.ServiceAccountField = value;
            }
        }

        [DataMemberAttribute()]
        public SiteTypeInfo SiteType
        {
            get
            {
                return this.SiteTypeField;
            }
            set
            {
                this.SiteTypeField = value;
            }
        }

        [DataMemberAttribute()]
        public int SynchronizationStatus
        {
            get
            {
                return this.SynchronizationStatusField;
            }
            set
            {
                this.SynchronizationStatusField = value;
            }
        }

        [DataMemberAttribute()]
        public string Version
        {
            get
            {
                return this.VersionField;
            }
            set
            {
                this.VersionField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="BookmarkInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class BookmarkInfo : object, ISimpleDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string DescriptionField;

        private string DeviceIdField;

        private string HeaderField;

        private string IdField;

        private string ReferenceField;

        private System.DateTime TimeBeginField;

        private System.DateTime TimeEndField;

        private System.DateTime TimeTriggedField;

        private string UserField;
        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.SimpleObjectKey(Id);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public string DeviceId
        {
            get
            {
                return this.DeviceIdField;
            }
            set
            {
                this.DeviceIdField = value;
            }
        }

        [DataMemberAttribute()]
        public string Header
        {
            get
            {
                return this.HeaderField;
            }
            set
            {
                this.HeaderField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public string Reference
        {
            get
            {
                return this.ReferenceField;
            }
            set
            {
                this.ReferenceField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime TimeBegin
        {
            get
            {
                return this.TimeBeginField;
            }
            set
            {
                this.TimeBeginField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime TimeEnd
        {
            get
            {
                return this.TimeEndField;
            }
            set
            {
                this.TimeEndField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime TimeTrigged
        {
            get
            {
                return this.TimeTriggedField;
            }
            set
            {
                this.TimeTriggedField = value;
            }
        }

        [DataMemberAttribute()]
        public string User
        {
            get
            {
                return this.UserField;
            }
            set
            {
                this.UserField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="TaskInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class TaskInfo : object, ITaskDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string AsyncOperationField;

        private AsyncStatusInfo AsyncStatusField;

        private System.DateTime EndTimeField;

        private string IdField;

        private string InformationField;

        private int PercentCompletedField;

        private System.DateTime StartTimeField;

        private string TargetField;

        private KeyValueInfo[] TaskPropertiesField;

        private string TypeField;
        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.TaskObjectKey(Id, Type);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string AsyncOperation
        {
            get
            {
                return this.AsyncOperationField;
            }
            set
            {
                this.AsyncOperationField = value;
            }
        }

        [DataMemberAttribute()]
        public AsyncStatusInfo AsyncStatus
        {
            get
            {
                return this.AsyncStatusField;
            }
            set
            {
                this.AsyncStatusField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime EndTime
        {
            get
            {
                return this.EndTimeField;
            }
            set
            {
                this.EndTimeField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public string Information
        {
            get
            {
                return this.InformationField;
            }
            set
            {
                this.InformationField = value;
            }
        }

        [DataMemberAttribute()]
        public int PercentCompleted
        {
            get
            {
                return this.PercentCompletedField;
            }
            set
            {
                this.PercentCompletedField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime StartTime
        {
            get
            {
                return this.StartTimeField;
            }
            set
            {
                this.StartTimeField = value;
            }
        }

        [DataMemberAttribute()]
        public string Target
        {
            get
            {
                return this.TargetField;
            }
            set
            {
                this.TargetField = value;
            }
        }

        [DataMemberAttribute()]
        public KeyValueInfo[] TaskProperties
        {
            get
            {
                return this.TaskPropertiesField;
            }
            set
            {
                this.TaskPropertiesField = value;
            }
        }

        [DataMemberAttribute()]
        public string Type
        {
            get
            {
                return this.TypeField;
            }
            set
            {
                this.TypeField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="HardwareInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class HardwareInfo : object, ISimpleDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string AddressField;

        private System.DateTime DateCreatedField;

        private string DescriptionField;

        private HardwareOptions HardwareOptionsField;

        private string IdField;

        private System.DateTime LastModifiedField;

        private string NameField;
        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.SimpleObjectKey(Id);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string Address
        {
            get
            {
                return this.AddressField;
            }
            set
            {
                this.AddressField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime DateCreated
        {
            get
            {
                return this.DateCreatedField;
            }
            set
            {
                this.DateCreatedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public HardwareOptions HardwareOptions
        {
            get
            {
                return this.HardwareOptionsField;
            }
            set
            {
                this.HardwareOptionsField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="HardwareDriverInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class HardwareDriverInfo : object, ISimpleDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string GroupNameField;

        private string IdField;

        private string NameField;

        private int NumberField;

        private int UseCountField;
        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.SimpleObjectKey(Id);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public string GroupName
        {
            get
            {
                return this.GroupNameField;
            }
            set
            {
                this.GroupNameField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [DataMemberAttribute()]
        public int Number
        {
            get
            {
                return this.NumberField;
            }
            set
            {
                this.NumberField = value;
            }
        }

        [DataMemberAttribute()]
        public int UseCount
        {
            get
            {
                return this.UseCountField;
            }
            set
            {
                this.UseCountField = value;
            }
        }
    }


    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="DeviceInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class DeviceInfo : IDeviceDataContract, System.Runtime.Serialization.IExtensibleDataObject 
    { private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.DateTime DateCreatedField;

        private string DescriptionField;

        private DeviceOptions DeviceOptionsField;

        private VideoOS.Management.Common.DeviceTypes DeviceTypeField;

        private string IdField;

        private System.DateTime LastModifiedField;

        private string NameField;
        public CustomPropertyInfo[] CustomProperties
        {
            get { return DeviceOptions.CustomProperties; }
            set { DeviceOptions.CustomProperties = value; }
        }

        public DeviceInfo()
        {
            DeviceOptions = new DeviceOptions();
        }
        
        public VideoOS.Management.Client.ObjectKeyBase GetObjectKey()
        {
            return new VideoOS.Management.Client.DeviceObjectKey(Id, DeviceType);
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime DateCreated
        {
            get
            {
                return this.DateCreatedField;
            }
            set
            {
                this.DateCreatedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Description
        {
            get
            {
                return this.DescriptionField;
            }
            set
            {
                this.DescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public DeviceOptions DeviceOptions
        {
            get
            {
                return this.DeviceOptionsField;
            }
            set
            {
                this.DeviceOptionsField = value;
            }
        }

        [DataMemberAttribute()]
        public VideoOS.Management.Common.DeviceTypes DeviceType
        {
            get
            {
                return this.DeviceTypeField;
            }
            set
            {
                this.DeviceTypeField = value;
            }
        }

        [DataMemberAttribute()]
        public string Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }

        [DataMemberAttribute()]
        public System.DateTime LastModified
        {
            get
            {
                return this.LastModifiedField;
            }
            set
            {
                this.LastModifiedField = value;
            }
        }

        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
    }
}
