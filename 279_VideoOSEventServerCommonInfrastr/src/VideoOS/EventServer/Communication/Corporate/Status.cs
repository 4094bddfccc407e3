namespace VideoOS.EventServer.Communication.Corporate {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Status", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class Status : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CameraDeviceStatus[] CameraDeviceStatusArrayField;
        
        private InputDeviceStatus[] InputDeviceStatusArrayField;
        
        private OutputDeviceStatus[] OutputDeviceStatusArrayField;
        
        private MicrophoneDeviceStatus[] MicrophoneDeviceStatusArrayField;
        
        private SpeakerDeviceStatus[] SpeakerDeviceStatusArrayField;
        
        private MetadataDeviceStatus[] MetadataDeviceStatusArrayField;
        
        private EventStatus[] EventStatusArrayField;
        
        private HardwareStatus[] HardwareStatusArrayField;
        
        private ConfigurationChangedStatus ConfigurationChangedStatusField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public CameraDeviceStatus[] CameraDeviceStatusArray {
            get {
                return this.CameraDeviceStatusArrayField;
            }
            set {
                this.CameraDeviceStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public InputDeviceStatus[] InputDeviceStatusArray {
            get {
                return this.InputDeviceStatusArrayField;
            }
            set {
                this.InputDeviceStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false)]
        public OutputDeviceStatus[] OutputDeviceStatusArray {
            get {
                return this.OutputDeviceStatusArrayField;
            }
            set {
                this.OutputDeviceStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public MicrophoneDeviceStatus[] MicrophoneDeviceStatusArray {
            get {
                return this.MicrophoneDeviceStatusArrayField;
            }
            set {
                this.MicrophoneDeviceStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public SpeakerDeviceStatus[] SpeakerDeviceStatusArray {
            get {
                return this.SpeakerDeviceStatusArrayField;
            }
            set {
                this.SpeakerDeviceStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=5)]
        public MetadataDeviceStatus[] MetadataDeviceStatusArray {
            get {
                return this.MetadataDeviceStatusArrayField;
            }
            set {
                this.MetadataDeviceStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=6)]
        public EventStatus[] EventStatusArray {
            get {
                return this.EventStatusArrayField;
            }
            set {
                this.EventStatusArrayField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=7)]
        public HardwareStatus[] HardwareStatusArray
        {
            get {
                return this.HardwareStatusArrayField;
            }
            set {
                this.HardwareStatusArrayField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=8)]
        public ConfigurationChangedStatus ConfigurationChangedStatus {
            get {
                return this.ConfigurationChangedStatusField;
            }
            set {
                this.ConfigurationChangedStatusField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class EventStatus : StatusBase, VideoOS.Event.Server.Utils.IEventStatus
    {
        
        private System.Guid EventIdField;
        
        private System.Guid SourceIdField;

        private System.Collections.Generic.KeyValuePair<string, string>[] MetadataField;

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid EventId {
            get {
                return this.EventIdField;
            }
            set {
                this.EventIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                this.SourceIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public System.Collections.Generic.KeyValuePair<string, string>[] Metadata {
            get {
                return this.MetadataField;
            }
            set {
                this.MetadataField = value;
            }
        }

        public System.Collections.Generic.KeyValuePair<string, string>[] EventMetadata
        {
            get { return this.Metadata; }
        }        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="HardwareStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class HardwareStatus : StatusBase {
        
        private System.Guid HardwareIdField;
        
        private bool IsChangeField;
        
        private bool EnabledField;
        
        private bool StartedField;
        
        private bool ErrorField;
        
        private bool ErrorNotLicensedField;
        
        private bool ErrorNoConnectionField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsChange {
            get {
                return this.IsChangeField;
            }
            set {
                this.IsChangeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool Started {
            get {
                return this.StartedField;
            }
            set {
                this.StartedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool Error {
            get {
                return this.ErrorField;
            }
            set {
                this.ErrorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool ErrorNotLicensed {
            get {
                return this.ErrorNotLicensedField;
            }
            set {
                this.ErrorNotLicensedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public bool ErrorNoConnection {
            get {
                return this.ErrorNoConnectionField;
            }
            set {
                this.ErrorNoConnectionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusBase", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ConfigurationChangedStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(HardwareStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(EventStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DeviceStatusBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IODeviceStatusBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MediaStreamDeviceStatusBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraDeviceStatus))]
    public class StatusBase : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime TimeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime Time {
            get {
                return this.TimeField;
            }
            set {
                this.TimeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceStatusBase", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(IODeviceStatusBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MediaStreamDeviceStatusBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraDeviceStatus))]
    public class DeviceStatusBase : StatusBase {
        
        private System.Guid DeviceIdField;
        
        private bool IsChangeField;
        
        private bool EnabledField;
        
        private bool StartedField;
        
        private bool ErrorField;
        
        private bool ErrorNotLicensedField;
        
        private bool ErrorNoConnectionField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                this.DeviceIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsChange {
            get {
                return this.IsChangeField;
            }
            set {
                this.IsChangeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                this.EnabledField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool Started {
            get {
                return this.StartedField;
            }
            set {
                this.StartedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool Error {
            get {
                return this.ErrorField;
            }
            set {
                this.ErrorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public bool ErrorNotLicensed {
            get {
                return this.ErrorNotLicensedField;
            }
            set {
                this.ErrorNotLicensedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public bool ErrorNoConnection {
            get {
                return this.ErrorNoConnectionField;
            }
            set {
                this.ErrorNoConnectionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IODeviceStatusBase", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(InputDeviceStatus))]
    public class IODeviceStatusBase : DeviceStatusBase {
        
        private IOState StateField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IOState State {
            get {
                return this.StateField;
            }
            set {
                this.StateField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MediaStreamDeviceStatusBase", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneDeviceStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraDeviceStatus))]
    public class MediaStreamDeviceStatusBase : DeviceStatusBase {
        
        private bool RecordingField;
        
        private bool DbMoveInProgressField;
        
        private bool ErrorOverflowField;
        
        private bool ErrorWritingGopField;
        
        private bool DbRepairInProgressField;
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool Recording {
            get {
                return this.RecordingField;
            }
            set {
                this.RecordingField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public bool DbMoveInProgress {
            get {
                return this.DbMoveInProgressField;
            }
            set {
                this.DbMoveInProgressField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool ErrorOverflow {
            get {
                return this.ErrorOverflowField;
            }
            set {
                this.ErrorOverflowField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool ErrorWritingGop {
            get {
                return this.ErrorWritingGopField;
            }
            set {
                this.ErrorWritingGopField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public bool DbRepairInProgress {
            get {
                return this.DbRepairInProgressField;
            }
            set {
                this.DbRepairInProgressField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="StorageStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class StorageStatus : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Guid StorageIdField;
        
        private string NameField;
        
        private string PathField;
        
        private bool AvailableField;
        
        private ulong UsedSpaceInBytesField;
        
        private ulong FreeSpaceInBytesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.Guid StorageId {
            get {
                return this.StorageIdField;
            }
            set {
                this.StorageIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public bool Available {
            get {
                return this.AvailableField;
            }
            set {
                this.AvailableField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public ulong UsedSpaceInBytes {
            get {
                return this.UsedSpaceInBytesField;
            }
            set {
                this.UsedSpaceInBytesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public ulong FreeSpaceInBytes {
            get {
                return this.FreeSpaceInBytesField;
            }
            set {
                this.FreeSpaceInBytesField = value;
            }
        }
    }
}
