namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="InputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class InputInfo : DeviceInfo, VideoOS.Platform.SDK.Interface.IInputInfo {
        
        private InputSecurityInfo InputSecurityField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputSecurityInfo InputSecurity {
            get {
                return this.InputSecurityField;
            }
            set {
                this.InputSecurityField = value;
            }
        }

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.IInputInfo
        VideoOS.Platform.SDK.Interface.IInputSecurityInfo VideoOS.Platform.SDK.Interface.IInputInfo.InputSecurity
        {
            get
            {
                return InputSecurity;
            }
            set
            {
                InputSecurity = (InputSecurityInfo)value;
            }
        }
        #endregion
    }
}
