namespace VideoOS.ICPSyvenexDriver.Proxies.Server {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.CodeDom.Compiler;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;

    [XmlInclude(typeof(InputGroupInfo))]
    [XmlInclude(typeof(OutputGroupInfo))]
    [XmlInclude(typeof(MicrophoneGroupInfo))]
    [XmlInclude(typeof(SpeakerGroupInfo))]
    [XmlInclude(typeof(EventTypeGroupInfo))]
    [XmlInclude(typeof(AlertTypeGroupInfo))]
    [XmlInclude(typeof(CameraGroupInfo))]
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [Serializable()]
    public abstract partial class GroupInfo {
        
        private System.Guid groupIdField;
        
        private string nameField;
        
        private string descriptionField;
        
        /// <remarks/>
        public System.Guid GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class LoginInfo {
        
        private string tokenField;
        
        private System.DateTime registrationTimeField;

        private TimeDuration timeToLiveField;
        
        private bool timeToLiveLimitedField;
        
        /// <remarks/>
        public string Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime RegistrationTime {
            get {
                return this.registrationTimeField;
            }
            set {
                this.registrationTimeField = value;
            }
        }

        /// <remarks/>
        public TimeDuration TimeToLive {
            get {
                return this.timeToLiveField;
            }
            set {
                this.timeToLiveField = value;
            }
        }
        
        /// <remarks/>
        public bool TimeToLiveLimited {
            get {
                return this.timeToLiveLimitedField;
            }
            set {
                this.timeToLiveLimitedField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class TimeDuration {
        
        private long microSecondsField;
        
        /// <remarks/>
        public long MicroSeconds {
            get {
                return this.microSecondsField;
            }
            set {
                this.microSecondsField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class FaultDevice {
        
        private System.Guid deviceIdField;
        
        private int errorCodeField;
        
        private string messageField;
        
        private object sourceField;
        
        /// <remarks/>
        public System.Guid DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        /// <remarks/>
        public int ErrorCode {
            get {
                return this.errorCodeField;
            }
            set {
                this.errorCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public object Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class MarkedData {
        
        private System.Guid idField;
        
        private System.Guid[] deviceIdsField;
        
        private System.DateTime createdField;
        
        private System.DateTime lastModifiedField;
        
        private string referenceField;
        
        private string headerField;
        
        private string descriptionField;
        
        private string userField;
        
        private System.DateTime startTimeField;
        
        private System.DateTime tagTimeField;
        
        private System.DateTime endTimeField;
        
        private bool useRetentionField;
        
        private System.DateTime retentionExpireField;
        
        private long retentionSizeField;
        
        private RetentionOption retentionOptionField;
        
        /// <remarks/>
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] DeviceIds {
            get {
                return this.deviceIdsField;
            }
            set {
                this.deviceIdsField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime LastModified {
            get {
                return this.lastModifiedField;
            }
            set {
                this.lastModifiedField = value;
            }
        }
        
        /// <remarks/>
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <remarks/>
        public string Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StartTime {
            get {
                return this.startTimeField;
            }
            set {
                this.startTimeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TagTime {
            get {
                return this.tagTimeField;
            }
            set {
                this.tagTimeField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime EndTime {
            get {
                return this.endTimeField;
            }
            set {
                this.endTimeField = value;
            }
        }
        
        /// <remarks/>
        public bool UseRetention {
            get {
                return this.useRetentionField;
            }
            set {
                this.useRetentionField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime RetentionExpire {
            get {
                return this.retentionExpireField;
            }
            set {
                this.retentionExpireField = value;
            }
        }
        
        /// <remarks/>
        public long RetentionSize {
            get {
                return this.retentionSizeField;
            }
            set {
                this.retentionSizeField = value;
            }
        }
        
        /// <remarks/>
        public RetentionOption RetentionOption {
            get {
                return this.retentionOptionField;
            }
            set {
                this.retentionOptionField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class RetentionOption {
        
        private int retentionUnitsField;
        
        private RetentionOptionType retentionOptionTypeField;
        
        /// <remarks/>
        public int RetentionUnits {
            get {
                return this.retentionUnitsField;
            }
            set {
                this.retentionUnitsField = value;
            }
        }
        
        /// <remarks/>
        public RetentionOptionType RetentionOptionType {
            get {
                return this.retentionOptionTypeField;
            }
            set {
                this.retentionOptionTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class MarkedDataResult {
        
        private MarkedData markedDataField;
        
        private FaultDevice[] faultDevicesField;
        
        private ResultStatus statusField;
        
        /// <remarks/>
        public MarkedData MarkedData {
            get {
                return this.markedDataField;
            }
            set {
                this.markedDataField = value;
            }
        }
        
        /// <remarks/>
        public FaultDevice[] FaultDevices {
            get {
                return this.faultDevicesField;
            }
            set {
                this.faultDevicesField = value;
            }
        }

        /// <remarks/>
        public ResultStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class MarkedDataReference {
        
        private string referenceField;
        
        private System.DateTime timeField;
        
        /// <remarks/>
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class Bookmark {
        
        private System.Guid idField;
        
        private System.Guid deviceIdField;
        
        private string referenceField;
        
        private string headerField;
        
        private string descriptionField;
        
        private string userField;
        
        private System.DateTime timeBeginField;
        
        private System.DateTime timeTriggedField;
        
        private System.DateTime timeEndField;
        
        /// <remarks/>
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid DeviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        /// <remarks/>
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <remarks/>
        public string Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeBegin {
            get {
                return this.timeBeginField;
            }
            set {
                this.timeBeginField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeTrigged {
            get {
                return this.timeTriggedField;
            }
            set {
                this.timeTriggedField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeEnd {
            get {
                return this.timeEndField;
            }
            set {
                this.timeEndField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class BookmarkReference {
        
        private string referenceField;
        
        private System.DateTime timeField;
        
        /// <remarks/>
        public string Reference {
            get {
                return this.referenceField;
            }
            set {
                this.referenceField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime Time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class RetentionSettingInfo {
        
        private RetentionOption[] retentionOptionsField;
        
        /// <remarks/>
        public RetentionOption[] RetentionOptions {
            get {
                return this.retentionOptionsField;
            }
            set {
                this.retentionOptionsField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class BookmarkSettingInfo {
        
        private int defaultPreTimeSecField;
        
        private int defaultPostTimeSecField;
        
        /// <remarks/>
        public int DefaultPreTimeSec {
            get {
                return this.defaultPreTimeSecField;
            }
            set {
                this.defaultPreTimeSecField = value;
            }
        }
        
        /// <remarks/>
        public int DefaultPostTimeSec {
            get {
                return this.defaultPostTimeSecField;
            }
            set {
                this.defaultPostTimeSecField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class MatrixMonitorInfo {
        
        private System.Guid matrixMonitorIdField;
        
        private string displayNameField;
        
        /// <remarks/>
        public System.Guid MatrixMonitorId {
            get {
                return this.matrixMonitorIdField;
            }
            set {
                this.matrixMonitorIdField = value;
            }
        }
        
        /// <remarks/>
        public string DisplayName {
            get {
                return this.displayNameField;
            }
            set {
                this.displayNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class InputGroupInfo : GroupInfo {
        
        private InputGroupInfo[] inputGroupsField;
        
        private System.Guid[] inputsField;
        
        /// <remarks/>
        public InputGroupInfo[] InputGroups {
            get {
                return this.inputGroupsField;
            }
            set {
                this.inputGroupsField = value;
            }
        }

        /// <remarks/>
        public System.Guid[] Inputs {
            get {
                return this.inputsField;
            }
            set {
                this.inputsField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class OutputGroupInfo : GroupInfo {
        
        private OutputGroupInfo[] outputGroupsField;
        
        private System.Guid[] outputsField;
        
        /// <remarks/>
        public OutputGroupInfo[] OutputGroups {
            get {
                return this.outputGroupsField;
            }
            set {
                this.outputGroupsField = value;
            }
        }

        /// <remarks/>
        public System.Guid[] Outputs {
            get {
                return this.outputsField;
            }
            set {
                this.outputsField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class MicrophoneGroupInfo : GroupInfo {
        
        private MicrophoneGroupInfo[] microphoneGroupsField;
        
        private System.Guid[] microphonesField;
        
        /// <remarks/>
        public MicrophoneGroupInfo[] MicrophoneGroups {
            get {
                return this.microphoneGroupsField;
            }
            set {
                this.microphoneGroupsField = value;
            }
        }

        /// <remarks/>
        public System.Guid[] Microphones {
            get {
                return this.microphonesField;
            }
            set {
                this.microphonesField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class SpeakerGroupInfo : GroupInfo {
        
        private SpeakerGroupInfo[] speakerGroupsField;
        
        private System.Guid[] speakersField;
        
        /// <remarks/>
        public SpeakerGroupInfo[] SpeakerGroups {
            get {
                return this.speakerGroupsField;
            }
            set {
                this.speakerGroupsField = value;
            }
        }

        /// <remarks/>
        public System.Guid[] Speakers {
            get {
                return this.speakersField;
            }
            set {
                this.speakersField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class EventTypeGroupInfo : GroupInfo {
        
        private EventTypeGroupInfo[] eventTypeGroupsField;
        
        private System.Guid[] eventTypesField;
        
        /// <remarks/>
        public EventTypeGroupInfo[] EventTypeGroups {
            get {
                return this.eventTypeGroupsField;
            }
            set {
                this.eventTypeGroupsField = value;
            }
        }

        /// <remarks/>
        public System.Guid[] EventTypes {
            get {
                return this.eventTypesField;
            }
            set {
                this.eventTypesField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class AlertTypeGroupInfo : GroupInfo {
        
        private AlertTypeGroupInfo[] alertTypeGroupsField;
        
        private System.Guid[] alertTypesField;
        
        /// <remarks/>
        public AlertTypeGroupInfo[] AlertTypeGroups {
            get {
                return this.alertTypeGroupsField;
            }
            set {
                this.alertTypeGroupsField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] AlertTypes {
            get {
                return this.alertTypesField;
            }
            set {
                this.alertTypesField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class CameraGroupInfo : GroupInfo {
        
        private CameraGroupInfo[] cameraGroupsField;
        
        private System.Guid[] camerasField;
        
        /// <remarks/>
        public CameraGroupInfo[] CameraGroups {
            get {
                return this.cameraGroupsField;
            }
            set {
                this.cameraGroupsField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid[] Cameras {
            get {
                return this.camerasField;
            }
            set {
                this.camerasField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class DeviceMappingInfo {
        
        private System.Guid deviceAField;
        
        private System.Guid deviceBField;
        
        /// <remarks/>
        public System.Guid DeviceA {
            get {
                return this.deviceAField;
            }
            set {
                this.deviceAField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid DeviceB {
            get {
                return this.deviceBField;
            }
            set {
                this.deviceBField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class LicenseInfo {
        
        private System.Guid licenseIdField;
        
        private string dataField;
        
        /// <remarks/>
        public System.Guid LicenseId {
            get {
                return this.licenseIdField;
            }
            set {
                this.licenseIdField = value;
            }
        }
        
        /// <remarks/>
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class SmartClientSecurityInfo {
        
        private bool smartClientLiveField;
        
        private bool smartClientBrowseField;
        
        private bool smartClientSetupField;
        
        private bool smartClientReportField;
        
        /// <remarks/>
        public bool SmartClientLive {
            get {
                return this.smartClientLiveField;
            }
            set {
                this.smartClientLiveField = value;
            }
        }
        
        /// <remarks/>
        public bool SmartClientBrowse {
            get {
                return this.smartClientBrowseField;
            }
            set {
                this.smartClientBrowseField = value;
            }
        }
        
        /// <remarks/>
        public bool SmartClientSetup {
            get {
                return this.smartClientSetupField;
            }
            set {
                this.smartClientSetupField = value;
            }
        }
        
        /// <remarks/>
        public bool SmartClientReport {
            get {
                return this.smartClientReportField;
            }
            set {
                this.smartClientReportField = value;
            }
        }
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [Serializable()]
    public partial class ApplicationSecurityInfo {
        
        private SmartClientSecurityInfo smartClientSecurityField;
        
        /// <remarks/>
        public SmartClientSecurityInfo SmartClientSecurity {
            get {
                return this.smartClientSecurityField;
            }
            set {
                this.smartClientSecurityField = value;
            }
        }
    }
}
