namespace VideoOS.Common.Proxy.Server {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ClientProfileSetting : VideoOS.Shared.ServerAPI.Interface.IClientProfileSetting {
        
        private string keyField;
        
        private string valueField;
        
        private bool lockedField;
        
        /// <remarks/>
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        /// <remarks/>
        public bool Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class ClientProfile : VideoOS.Shared.ServerAPI.Interface.IClientProfile {
        
        private System.Guid idField;
        
        private string nameField;
        
        private string descriptionField;
        
        private System.DateTime lastModifiedField;
        
        private System.DateTime settingsLastModifiedField;
        
        private ClientProfileSetting[] clientProfileSettingsField;
        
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
        public System.DateTime SettingsLastModified {
            get {
                return this.settingsLastModifiedField;
            }
            set {
                this.settingsLastModifiedField = value;
            }
        }
        
        /// <remarks/>
        public ClientProfileSetting[] ClientProfileSettings {
            get {
                return this.clientProfileSettingsField;
            }
            set {
                this.clientProfileSettingsField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.IClientProfileSetting[] VideoOS.Shared.ServerAPI.Interface.IClientProfile.ClientProfileSettings {
            get { return ClientProfileSettings; }
            set { ClientProfileSettings = (ClientProfileSetting[])value; }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class FaultDevice : VideoOS.Shared.ServerAPI.Interface.IFaultDevice {
        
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MarkedData : VideoOS.Shared.ServerAPI.Interface.IMarkedData {
        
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

        VideoOS.Shared.ServerAPI.Interface.IRetentionOption VideoOS.Shared.ServerAPI.Interface.IMarkedData.RetentionOption {
            get {return RetentionOption; }
            set {RetentionOption = (RetentionOption)value; }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RetentionOption : VideoOS.Shared.ServerAPI.Interface.IRetentionOption {
        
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

        VideoOS.Shared.ServerAPI.Interface.RetentionOptionType VideoOS.Shared.ServerAPI.Interface.IRetentionOption.RetentionOptionType {
            get {
                switch (this.RetentionOptionType)
                {
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.Unused:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Unused;
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.Days:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Days;
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.Weeks:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Weeks;
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.Months:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Months;
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.Years:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Years;
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.UserDefined:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.UserDefined;
                    case VideoOS.Common.Proxy.Server.RetentionOptionType.Indefinite:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Indefinite;
                    default:
                        return VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Unused;
                }
            }
            set {
                var val = value;
                switch (val)
                {
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Unused:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Unused;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Days:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Days;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Weeks:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Weeks;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Months:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Months;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Years:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Years;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.UserDefined:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.UserDefined;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.RetentionOptionType.Indefinite:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Indefinite;
                        break;
                    default:
                        this.RetentionOptionType = VideoOS.Common.Proxy.Server.RetentionOptionType.Unused;
                        break;
                }
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MarkedDataResult : VideoOS.Shared.ServerAPI.Interface.IMarkedDataResult {
        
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

        VideoOS.Shared.ServerAPI.Interface.IFaultDevice[] VideoOS.Shared.ServerAPI.Interface.IMarkedDataResult.FaultDevices {
            get { return FaultDevices; }
            set { FaultDevices = (FaultDevice[])value; }
        }

        VideoOS.Shared.ServerAPI.Interface.IMarkedData VideoOS.Shared.ServerAPI.Interface.IMarkedDataResult.MarkedData {
            get {return this.MarkedData; }
            set {this.MarkedData = (MarkedData)value; }
        }

        VideoOS.Shared.ServerAPI.Interface.ResultStatus VideoOS.Shared.ServerAPI.Interface.IMarkedDataResult.Status {
            get {
                switch (Status)
                {
                    case ResultStatus.Undefined:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.Undefined;
                    case ResultStatus.Success:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.Success;
                    case ResultStatus.PartlySuccess:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.PartlySuccess;
                    case ResultStatus.Failed:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.Failed;
                    case ResultStatus.MarkedDataNotFound:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.MarkedDataNotFound;
                    case ResultStatus.FeatureNotLicensed:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.FeatureNotLicensed;
                    case ResultStatus.RecorderNotFound:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.RecorderNotFound;
                    case ResultStatus.ManagementServerUnavailable:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.ManagementServerUnavailable;
                    case ResultStatus.Unauthorized:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.Unauthorized;
                    default:
                        return VideoOS.Shared.ServerAPI.Interface.ResultStatus.Undefined;
                }
            }
            set {
                var val = value;
                switch (val)
                {
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.Undefined:
                        this.Status = ResultStatus.Undefined;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.Success:
                        this.Status = ResultStatus.Success;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.PartlySuccess:
                        this.Status = ResultStatus.PartlySuccess;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.Failed:
                        this.Status = ResultStatus.Failed;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.MarkedDataNotFound:
                        this.Status = ResultStatus.MarkedDataNotFound;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.FeatureNotLicensed:
                        this.Status = ResultStatus.FeatureNotLicensed;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.RecorderNotFound:
                        this.Status = ResultStatus.RecorderNotFound;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.ManagementServerUnavailable:
                        this.Status = ResultStatus.ManagementServerUnavailable;
                        break;
                    case VideoOS.Shared.ServerAPI.Interface.ResultStatus.Unauthorized:
                        this.Status = ResultStatus.Unauthorized;
                        break;
                    default:
                        this.Status = ResultStatus.Undefined;
                        break;
                }
            }
        }
    }
}
