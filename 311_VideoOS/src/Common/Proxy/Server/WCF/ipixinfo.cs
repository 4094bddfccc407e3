namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IpixInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class IpixInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IIpixInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool CeilingMountedField;
        
        private HemisphereInfo HemisphereField;
        
        private PositionInfo HomepositionField;
        
        private bool IpixEnabledField;
        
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
        public bool CeilingMounted {
            get {
                return this.CeilingMountedField;
            }
            set {
                this.CeilingMountedField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public HemisphereInfo Hemisphere {
            get {
                return this.HemisphereField;
            }
            set {
                this.HemisphereField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PositionInfo Homeposition {
            get {
                return this.HomepositionField;
            }
            set {
                this.HomepositionField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IpixEnabled {
            get {
                return this.IpixEnabledField;
            }
            set {
                this.IpixEnabledField = value;
            }
        }

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IIpixInfo
        VideoOS.Platform.SDK.Interface.IHemisphereInfo VideoOS.Platform.SDK.Interface.IIpixInfo.Hemisphere
        {
            get
            {
                return Hemisphere;
            }
            set
            {
                Hemisphere = (HemisphereInfo)value;
            }
        }
        VideoOS.Platform.SDK.Interface.IPositionInfo VideoOS.Platform.SDK.Interface.IIpixInfo.Homeposition
        {
            get
            {
                return Homeposition;
            }
            set
            {
                Homeposition = (PositionInfo)value;
            }
        }
        #endregion
    }
}
