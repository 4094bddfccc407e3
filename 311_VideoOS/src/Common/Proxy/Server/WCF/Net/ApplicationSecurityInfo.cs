namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Application security information
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ApplicationSecurityInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class ApplicationSecurityInfo : VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo
    {
        private SmartClientSecurityInfo SmartClientSecurityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SmartClientSecurityInfo SmartClientSecurity
        {
            get
            {
                return SmartClientSecurityField;
            }
            set
            {
                SmartClientSecurityField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.ISmartClientSecurityInfo VideoOS.Platform.SDK.Interface.IApplicationSecurityInfo.SmartClientSecurity
        {
            get
            {
                return SmartClientSecurity;
            }
            set
            {
                SmartClientSecurity = (SmartClientSecurityInfo)value;
            }
        }
    }
}
