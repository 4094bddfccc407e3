namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about retentions
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "RetentionSettingInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class RetentionSettingInfo : object, VideoOS.Platform.SDK.Interface.IRetentionSettingInfo
    {
        private RetentionOption[] RetentionOptionsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOption[] RetentionOptions
        {
            get
            {
                return RetentionOptionsField;
            }
            set
            {
                RetentionOptionsField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IRetentionOption[] VideoOS.Platform.SDK.Interface.IRetentionSettingInfo.RetentionOptions
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IRetentionOption[] temp = RetentionOptions;

                return temp;
            }
            set
            {
                RetentionOptions = (RetentionOption[])value;
            }
        }
    }
}
