namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class OutputInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IOutputInfo {
        
        private OutputSecurityInfo OutputSecurityField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputSecurityInfo OutputSecurity {
            get {
                return this.OutputSecurityField;
            }
            set {
                this.OutputSecurityField = value;
            }
        }

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IOutputInfo
        VideoOS.Platform.SDK.Interface.IOutputSecurityInfo VideoOS.Platform.SDK.Interface.IOutputInfo.OutputSecurity
        {
            get
            {
                return OutputSecurity;
            }
            set
            {
                OutputSecurity = (OutputSecurityInfo)value;
            }
        }
        #endregion
    }
}
