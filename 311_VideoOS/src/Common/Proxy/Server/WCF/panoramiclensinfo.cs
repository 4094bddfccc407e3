namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PanoramicLensInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class PanoramicLensInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IPanoramicLensInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string CameraMountField;
        
        private ImmerVisionInfo ImmerVisionField;
        
        private bool PanoramicLensEnabledField;
        
        private string PanoramicLensTypeField;
        
        /// <remarks/>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CameraMount {
            get {
                return this.CameraMountField;
            }
            set {
                this.CameraMountField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ImmerVisionInfo ImmerVision {
            get {
                return this.ImmerVisionField;
            }
            set {
                this.ImmerVisionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PanoramicLensEnabled {
            get {
                return this.PanoramicLensEnabledField;
            }
            set {
                this.PanoramicLensEnabledField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PanoramicLensType {
            get {
                return this.PanoramicLensTypeField;
            }
            set {
                this.PanoramicLensTypeField = value;
            }
        }

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IPanoramicLensInfo
        VideoOS.Platform.SDK.Interface.IImmerVisionInfo VideoOS.Platform.SDK.Interface.IPanoramicLensInfo.ImmerVision
        {
            get
            {
                return ImmerVision;
            }
            set
            {
                ImmerVision = (ImmerVisionInfo)value;
            }
        }
        #endregion
    }
}
