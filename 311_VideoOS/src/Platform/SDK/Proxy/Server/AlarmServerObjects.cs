using System;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Xml;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml.Schema;
using System.Diagnostics;

namespace VideoOS.Platform.SDK.Proxy.Server
{
    using Interfaces = VideoOS.Platform.SDK.Interface;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SpeakerInfo : DeviceInfo, Interfaces.ISpeakerInfo
    {
        private TrackInfo[] tracksField;
        private SpeakerSecurityInfo speakerSecurityField;
        private bool multicastEnabledField;
        private bool edgeStorageSupportedField;
        private bool edgeStoragePlaybackField;
        private int stopManualRecordingSecondsField;

        Interfaces.ITrackInfo[] Interfaces.IMediaDeviceInfo.Tracks
        {
            get { return Tracks; }
            set { Tracks = (TrackInfo[])value; }
        }

        Interfaces.ISpeakerSecurityInfo Interfaces.ISpeakerInfo.SpeakerSecurity
        {
            get { return SpeakerSecurity; }
            set { SpeakerSecurity = (SpeakerSecurityInfo)value; }
        }

        public TrackInfo[] Tracks
        {
            get
            {
                return this.tracksField;
            }
            set
            {
                this.tracksField = value;
            }
        }

        public SpeakerSecurityInfo SpeakerSecurity
        {
            get
            {
                return this.speakerSecurityField;
            }
            set
            {
                this.speakerSecurityField = value;
            }
        }

        public bool MulticastEnabled
        {
            get
            {
                return this.multicastEnabledField;
            }
            set
            {
                this.multicastEnabledField = value;
            }
        }

        public bool EdgeStorageSupported
        {
            get
            {
                return this.edgeStorageSupportedField;
            }
            set
            {
                this.edgeStorageSupportedField = value;
            }
        }

        public bool EdgeStoragePlayback
        {
            get
            {
                return this.edgeStoragePlaybackField;
            }
            set
            {
                this.edgeStoragePlaybackField = value;
            }
        }

        public int StopManualRecordingSeconds
        {
            get
            {
                return this.stopManualRecordingSecondsField;
            }
            set
            {
                this.stopManualRecordingSecondsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SpeakerSecurityInfo : Interfaces.ISpeakerSecurityInfo
    {
        private bool liveField;

        private bool browseField;

        private bool speakField;

        private bool getSequencesField;

        private bool exportDatabaseField;

        private bool bookmarkViewField;

        private bool bookmarkAddField;

        private bool bookmarkEditField;

        private bool bookmarkDeleteField;

        private bool retentionViewField;

        private bool retentionCreateField;

        private bool retentionRemoveField;

        private bool retrieveEdgeRecordingsField;

        private bool startRecordingField;

        private bool stopRecordingField;

        public bool Live
        {
            get
            {
                return this.liveField;
            }
            set
            {
                this.liveField = value;
            }
        }

        public bool Browse
        {
            get
            {
                return this.browseField;
            }
            set
            {
                this.browseField = value;
            }
        }

        public bool Speak
        {
            get
            {
                return this.speakField;
            }
            set
            {
                this.speakField = value;
            }
        }

        public bool GetSequences
        {
            get
            {
                return this.getSequencesField;
            }
            set
            {
                this.getSequencesField = value;
            }
        }

        public bool ExportDatabase
        {
            get
            {
                return this.exportDatabaseField;
            }
            set
            {
                this.exportDatabaseField = value;
            }
        }

        public bool BookmarkView
        {
            get
            {
                return this.bookmarkViewField;
            }
            set
            {
                this.bookmarkViewField = value;
            }
        }

        public bool BookmarkAdd
        {
            get
            {
                return this.bookmarkAddField;
            }
            set
            {
                this.bookmarkAddField = value;
            }
        }

        public bool BookmarkEdit
        {
            get
            {
                return this.bookmarkEditField;
            }
            set
            {
                this.bookmarkEditField = value;
            }
        }

        public bool BookmarkDelete
        {
            get
            {
                return this.bookmarkDeleteField;
            }
            set
            {
                this.bookmarkDeleteField = value;
            }
        }

        public bool RetentionView
        {
            get
            {
                return this.retentionViewField;
            }
            set
            {
                this.retentionViewField = value;
            }
        }

        public bool RetentionCreate
        {
            get
            {
                return this.retentionCreateField;
            }
            set
            {
                this.retentionCreateField = value;
            }
        }

        public bool RetentionRemove
        {
            get
            {
                return this.retentionRemoveField;
            }
            set
            {
                this.retentionRemoveField = value;
            }
        }

        public bool RetrieveEdgeRecordings
        {
            get
            {
                return this.retrieveEdgeRecordingsField;
            }
            set
            {
                this.retrieveEdgeRecordingsField = value;
            }
        }

        public bool StartRecording
        {
            get
            {
                return this.startRecordingField;
            }
            set
            {
                this.startRecordingField = value;
            }
        }

        public bool StopRecording
        {
            get
            {
                return this.stopRecordingField;
            }
            set
            {
                this.stopRecordingField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class StreamInfo : Interfaces.IStreamInfo
    {
        private System.Guid streamIdField;

        private string nameField;

        private bool defaultField;

        public System.Guid StreamId
        {
            get
            {
                return this.streamIdField;
            }
            set
            {
                this.streamIdField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public bool Default
        {
            get
            {
                return this.defaultField;
            }
            set
            {
                this.defaultField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class TrackInfo : Interfaces.ITrackInfo
    {
        private System.Guid trackIdField;

        private bool edgeField;

        public System.Guid TrackId
        {
            get
            {
                return this.trackIdField;
            }
            set
            {
                this.trackIdField = value;
            }
        }

        public bool Edge
        {
            get
            {
                return this.edgeField;
            }
            set
            {
                this.edgeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SystemEventTypeInfo : Interfaces.ISystemEventTypeInfo
    {
        private System.Guid eventTypeIdField;

        private string nameField;

        private string descriptionField;

        private EventSource eventSourceField;

        Interfaces.EventSource Interfaces.ISystemEventTypeInfo.EventSource
        {
            get {
                switch (EventSource)
                {
                    case EventSource.Device:
                        return Interfaces.EventSource.Device;
                    case EventSource.External:
                        return Interfaces.EventSource.External;
                    case EventSource.Hardware:
                        return Interfaces.EventSource.Hardware;
                    case EventSource.Recorder:
                        return Interfaces.EventSource.Recorder;
                    case EventSource.Server:
                        return Interfaces.EventSource.Server;
                    case EventSource.System:
                        return Interfaces.EventSource.System;
                    case EventSource.Timer:
                        return Interfaces.EventSource.Timer;
                    case EventSource.Undefined:
                        return Interfaces.EventSource.Undefined;
                    default:
                        return Interfaces.EventSource.Undefined;
                }
            }
            set {
                switch (value)
                {
                    case Interfaces.EventSource.Device:
                        EventSource = EventSource.Device; break;
                    case Interfaces.EventSource.External:
                        EventSource = EventSource.External; break;
                    case Interfaces.EventSource.Hardware:
                        EventSource = EventSource.Hardware; break;
                    case Interfaces.EventSource.Recorder:
                        EventSource = EventSource.Recorder; break;
                    case Interfaces.EventSource.Server:
                        EventSource = EventSource.Server; break;
                    case Interfaces.EventSource.System:
                        EventSource = EventSource.System; break;
                    case Interfaces.EventSource.Timer:
                        EventSource = EventSource.Timer; break;
                    case Interfaces.EventSource.Undefined:
                        EventSource = EventSource.Undefined; break;
                    default:
                        EventSource = EventSource.Undefined; break;
                }
            }
        }

        public System.Guid EventTypeId
        {
            get
            {
                return this.eventTypeIdField;
            }
            set
            {
                this.eventTypeIdField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        public EventSource EventSource
        {
            get
            {
                return this.eventSourceField;
            }
            set
            {
                this.eventSourceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class TimeDuration : Interfaces.ITimeDuration
    {
        private long microSecondsField;

        public long MicroSeconds
        {
            get
            {
                return this.microSecondsField;
            }
            set
            {
                this.microSecondsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class UpgradeInfo : Interfaces.IUpgradeInfo
    {
        private string hostnameField;

        private int portField;

        private string pathField;

        private string messageField;

        public string Hostname
        {
            get
            {
                return this.hostnameField;
            }
            set
            {
                this.hostnameField = value;
            }
        }

        public int Port
        {
            get
            {
                return this.portField;
            }
            set
            {
                this.portField = value;
            }
        }

        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }

        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class UserInfo : Interfaces.IUserInfo
    {
        private string nameField;

        private string sidField;

        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string sid
        {
            get
            {
                return this.sidField;
            }
            set
            {
                this.sidField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class ViewGroup : Interfaces.IViewGroup
    {
        private ViewGroupInfo viewGroupInfoField;

        private ViewGroupData viewGroupDataField;

        Interfaces.IViewGroupInfo Interfaces.IViewGroup.ViewGroupInfo
        {
            get { return ViewGroupInfo; }
            set { ViewGroupInfo = (ViewGroupInfo)value; }
        }

        Interfaces.IViewGroupData Interfaces.IViewGroup.ViewGroupData
        {
            get { return ViewGroupData; }
            set { ViewGroupData = (ViewGroupData)value; }
        }

        public ViewGroupInfo ViewGroupInfo
        {
            get
            {
                return this.viewGroupInfoField;
            }
            set
            {
                this.viewGroupInfoField = value;
            }
        }

        public ViewGroupData ViewGroupData
        {
            get
            {
                return this.viewGroupDataField;
            }
            set
            {
                this.viewGroupDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class ViewGroupData : Interfaces.IViewGroupData
    {
        private int dataVersionField;

        private int xmlVersionField;

        private System.Xml.XmlNode viewGroupDataXmlField;

        System.Xml.XmlNode Interfaces.IViewGroupData.ViewGroupDataXml
        {
            get { return ViewGroupDataXml; }
            set { ViewGroupDataXml = value; }
        }

        public int DataVersion
        {
            get
            {
                return this.dataVersionField;
            }
            set
            {
                this.dataVersionField = value;
            }
        }

        public int XmlVersion
        {
            get
            {
                return this.xmlVersionField;
            }
            set
            {
                this.xmlVersionField = value;
            }
        }

        public System.Xml.XmlNode ViewGroupDataXml
        {
            get
            {
                return this.viewGroupDataXmlField;
            }
            set
            {
                this.viewGroupDataXmlField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class ViewGroupInfo : Interfaces.IViewGroupInfo
    {
        private System.Guid idField;

        private string nameField;

        private ViewGroupType viewGroupTypeField;

        private bool readOnlyField;

        private System.DateTime lastModifiedTimeField;

        private string lastModifiedUserField;

        Interfaces.ViewGroupType Interfaces.IViewGroupInfo.ViewGroupType
        {
            get { switch (ViewGroupType) { }; return Interfaces.ViewGroupType.Normal; }
            set { if (value == Interfaces.ViewGroupType.Normal) { ViewGroupType = ViewGroupType.Normal; } else ViewGroupType = ViewGroupType.Normal; }
        }

        public System.Guid Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public ViewGroupType ViewGroupType
        {
            get
            {
                return this.viewGroupTypeField;
            }
            set
            {
                this.viewGroupTypeField = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return this.readOnlyField;
            }
            set
            {
                this.readOnlyField = value;
            }
        }

        public System.DateTime LastModifiedTime
        {
            get
            {
                return this.lastModifiedTimeField;
            }
            set
            {
                this.lastModifiedTimeField = value;
            }
        }

        public string LastModifiedUser
        {
            get
            {
                return this.lastModifiedUserField;
            }
            set
            {
                this.lastModifiedUserField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class DeviceDisabledInfo : object, Interfaces.IDeviceDisabledInfo, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid DeviceIdField;

        private string DeviceNameField;

        private string DeviceTypeField;

        private System.Guid HardwareIdField;

        private System.Guid RecorderIdField;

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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceName
        {
            get
            {
                return this.DeviceNameField;
            }
            set
            {
                this.DeviceNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceType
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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId
        {
            get
            {
                return this.HardwareIdField;
            }
            set
            {
                this.HardwareIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId
        {
            get
            {
                return this.RecorderIdField;
            }
            set
            {
                this.RecorderIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class MetadataDeviceSecurityInfo : Interfaces.IMetadataDeviceSecurityInfo
    {
        private bool retentionViewField;

        private bool retentionCreateField;

        private bool retentionRemoveField;

        public bool Browse
        {
            get; set;
        }

        public bool ExportDatabase
        {
            get; set;
        }

        public bool GetSequences
        {
            get; set;
        }

        public bool Live
        {
            get; set;
        }

        public bool RetrieveEdgeRecordings
        {
            get; set;
        }

        public bool StartRecording
        {
            get; set;
        }

        public bool StopRecording
        {
            get; set;
        }

        public bool RetentionView
        {
            get
            {
                return this.retentionViewField;
            }
            set
            {
                this.retentionViewField = value;
            }
        }

        public bool RetentionCreate
        {
            get
            {
                return this.retentionCreateField;
            }
            set
            {
                this.retentionCreateField = value;
            }
        }

        public bool RetentionRemove
        {
            get
            {
                return this.retentionRemoveField;
            }
            set
            {
                this.retentionRemoveField = value;
            }
        }
    }

    public class MetadataTypeInfo : Interfaces.IMetadataTypeInfo
    {
        public System.Guid Id { get; set; }

        public string Name { get; set; }

        public System.Guid DisplayId { get; set; }

        public string DisplayName { get; set; }

        public int ValidTime { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class MetadataDeviceInfo : DeviceInfo, Interfaces.IMetadataDeviceInfo
    {
        private TrackInfo[] tracksField;
        private MetadataDeviceSecurityInfo metadataDeviceSecurityField;

        Interfaces.ITrackInfo[] Interfaces.IMediaDeviceInfo.Tracks
        {
            get { return Tracks; }
            set { Tracks = (TrackInfo[])value; }
        }

        public bool EdgeStorageSupported
        {
            get; set;
        }

        public bool EdgeStoragePlayback
        {
            get; set;
        }

        Interfaces.IMetadataDeviceSecurityInfo Interfaces.IMetadataDeviceInfo.MetadataDeviceSecurity
        {
            get { return MetadataDeviceSecurity; }
            set { MetadataDeviceSecurity = (MetadataDeviceSecurityInfo)value; }
        }

        public MetadataTypeInfo[] MetadataTypes
        {
            get; set;
        }

        Interfaces.IMetadataTypeInfo[] Interfaces.IMetadataDeviceInfo.MetadataTypes
        {
            get { return MetadataTypes; }
            set { MetadataTypes = (MetadataTypeInfo[])value; }
        }

        public bool MulticastEnabled
        {
            get; set;
        }

        public int StopManualRecordingSeconds
        {
            get; set;
        }

        public TrackInfo[] Tracks
        {
            get
            {
                return this.tracksField;
            }
            set
            {
                this.tracksField = value;
            }
        }

        public MetadataDeviceSecurityInfo MetadataDeviceSecurity
        {
            get
            {
                return this.metadataDeviceSecurityField;
            }
            set
            {
                this.metadataDeviceSecurityField = value;
            }
        }
    }

    public class MetadataDeviceGroupInfo : Interfaces.IMetadataDeviceGroupInfo, Interfaces.IGroupInfo
    {
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        Interfaces.IMetadataDeviceGroupInfo[] Interfaces.IMetadataDeviceGroupInfo.MetadataDeviceGroups
        {
            get { return MetadataDeviceGroups; }
            set { MetadataDeviceGroups = (MetadataDeviceGroupInfo[])value; }
        }

        public System.Guid[] MetadataDevices { get; set; }

        public System.Guid GroupId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class GetViewGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetViewGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ViewGroupInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ViewGroupInfo[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class GetViewGroupDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetViewGroupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ViewGroup Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((ViewGroup)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SetViewGroupDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal SetViewGroupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SetViewGroupDataResultType Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((SetViewGroupDataResultType)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class AuthorizeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal AuthorizeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
            base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
