namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using VideoOS.Shared.ServerAPI.WCF.Interface;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MarkedDataResult", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class MarkedDataResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataResult
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private FaultDevice[] FaultDevicesField;
        
        private MarkedData MarkedDataField;
        
        private ResultStatus StatusField;
        
        private WarningDevice[] WarningDevicesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices {
            get {
                return this.FaultDevicesField;
            }
            set {
                this.FaultDevicesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MarkedData MarkedData {
            get {
                return this.MarkedDataField;
            }
            set {
                this.MarkedDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ResultStatus Status {
            get {
                return this.StatusField;
            }
            set {
                this.StatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices {
            get {
                return this.WarningDevicesField;
            }
            set {
                this.WarningDevicesField = value;
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice[] IMarkedDataResult.FaultDevices
        {
            get
            {
                VideoOS.Shared.ServerAPI.WCF.Interface.IFaultDevice[] ret = this.FaultDevices;
                return ret;
            }
            set
            {
                this.FaultDevices = (FaultDevice[])value;
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice[] IMarkedDataResult.WarningDevices
        {
            get
            {
                VideoOS.Shared.ServerAPI.WCF.Interface.IWarningDevice[] ret = this.WarningDevices;
                return ret;
            }
            set
            {
                this.WarningDevices = (WarningDevice[])value;
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedData IMarkedDataResult.MarkedData
        {
            get
            {
                return this.MarkedData;
            }
            set
            {
                this.MarkedData = (MarkedData)value;
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus IMarkedDataResult.Status
        {
            get
            {
                switch (this.Status)
                {
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.Undefined: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Undefined;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.Success: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Success;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.PartlySuccess: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.PartlySuccess;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.Failed: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Failed;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.MarkedDataNotFound: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.MarkedDataNotFound;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.FeatureNotLicensed: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.FeatureNotLicensed;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.RecorderNotFound: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.RecorderNotFound;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.ManagementServerUnavailable: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.ManagementServerUnavailable;
                    case VideoOS.Common.Proxy.Server.WCF.ResultStatus.Unauthorized: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Unauthorized;
                    default: return VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Undefined;
                }
            }
            set
            {
                switch (value)
                {
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Undefined: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.Undefined; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Success: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.Success; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.PartlySuccess: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.PartlySuccess; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Failed: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.Failed; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.MarkedDataNotFound: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.MarkedDataNotFound; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.FeatureNotLicensed: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.FeatureNotLicensed; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.RecorderNotFound: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.RecorderNotFound; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.ManagementServerUnavailable: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.ManagementServerUnavailable; return;
                    case VideoOS.Shared.ServerAPI.WCF.Interface.ResultStatus.Unauthorized: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.Unauthorized; return;
                    default: this.Status = VideoOS.Common.Proxy.Server.WCF.ResultStatus.Undefined; return;
                }
            }
        }
    }
}
