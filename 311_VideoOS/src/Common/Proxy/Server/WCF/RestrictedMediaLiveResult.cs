namespace VideoOS.Common.Proxy.Server.WCF {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://vms-vendor.example/2/MeltaLioCSServerCommand")]
    public class RestrictedMediaLiveResult : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private FaultDevice[] FaultDevicesField;
        
        private RestrictedMediaLive[] RestrictedMediaField;
        
        private RestrictedMediaResultStatus StatusField;
        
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
        public FaultDevice[] FaultDevices
        {
            get {
                return this.FaultDevicesField;
            }
            set {
                this.FaultDevicesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaLive[] RestrictedMedia
        {
            get {
                return this.RestrictedMediaField;
            }
            set {
                this.RestrictedMediaField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus Status
        {
            get {
                return (VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus)(this.StatusField);
            }
            set {
                this.StatusField = (RestrictedMediaResultStatus)(value);
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices
        {
            get {
                return this.WarningDevicesField;
            }
            set {
                this.WarningDevicesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaLive[] VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult.RestrictedMedia
        {
            get { return this.RestrictedMedia; }
            set { RestrictedMedia = (RestrictedMediaLive[])value; }
        }

        VideoOS.Platform.SDK.Interface.IFaultDevice[] VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult.FaultDevices
        {
            get { return FaultDevices; }
            set { FaultDevices = (FaultDevice[])value; }
        }

        VideoOS.Platform.SDK.Interface.IWarningDevice[] VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult.WarningDevices
        {
            get { return WarningDevices; }
            set { WarningDevices = (WarningDevice[])value; }
        }
    }
}
