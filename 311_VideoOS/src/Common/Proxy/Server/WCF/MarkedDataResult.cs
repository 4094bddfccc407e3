namespace VideoOS.Common.Proxy.Server.WCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    public class MarkedDataResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IMarkedDataResult {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private FaultDevice[] FaultDevicesField;
        
        private MarkedData MarkedDataField;
        
        private ResultStatus StatusField;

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

        VideoOS.Platform.SDK.Interface.IFaultDevice[] VideoOS.Platform.SDK.Interface.IMarkedDataResult.FaultDevices
        {
            get { return FaultDevices; }
            set { FaultDevices = (FaultDevice[])value; }
        }

        VideoOS.Platform.SDK.Interface.IMarkedData VideoOS.Platform.SDK.Interface.IMarkedDataResult.MarkedData
        {
            get { return MarkedData; }
            set { MarkedData = (MarkedData)value; }
        }

        VideoOS.Platform.SDK.Interface.IResultStatus VideoOS.Platform.SDK.Interface.IMarkedDataResult.Status
        {
            get
            {
                switch (Status)
                {
                    case ResultStatus.Undefined:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Undefined;
                    case ResultStatus.Success:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Success;
                    case ResultStatus.PartlySuccess:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.PartlySuccess;
                    case ResultStatus.Failed:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Failed;
                    case ResultStatus.MarkedDataNotFound:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.MarkedDataNotFound;
                    case ResultStatus.FeatureNotLicensed:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.FeatureNotLicensed;
                    case ResultStatus.RecorderNotFound:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.RecorderNotFound;
                    case ResultStatus.ManagementServerUnavailable:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.ManagementServerUnavailable;
                    case ResultStatus.Unauthorized:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Unauthorized;
                    default:
                        return VideoOS.Platform.SDK.Interface.IResultStatus.Undefined;
                }
            }
            set
            {
                switch (value)
                {
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Undefined: Status = ResultStatus.Undefined; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Success: Status = ResultStatus.Success; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.PartlySuccess: Status = ResultStatus.PartlySuccess; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Failed: Status = ResultStatus.Failed; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.MarkedDataNotFound: Status = ResultStatus.MarkedDataNotFound; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.FeatureNotLicensed: Status = ResultStatus.FeatureNotLicensed; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.RecorderNotFound: Status = ResultStatus.RecorderNotFound; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.ManagementServerUnavailable: Status = ResultStatus.ManagementServerUnavailable; break;
                    case VideoOS.Platform.SDK.Interface.IResultStatus.Unauthorized: Status = ResultStatus.Unauthorized; break;
                    default: Status = ResultStatus.Undefined; break;
                }
            }
        }
    }
}
