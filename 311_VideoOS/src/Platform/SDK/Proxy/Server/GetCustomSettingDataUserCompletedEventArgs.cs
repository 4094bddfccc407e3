namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public partial class GetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IGetCustomSettingDataUserCompletedEventArgs
    {
        private object[] results;

#region Explicit interface implementation for IGetCustomSettingDataUserCompletedEventArgs
		VideoOS.Platform.SDK.Interface.ICustomSetting VideoOS.Platform.SDK.Interface.IGetCustomSettingDataUserCompletedEventArgs.Result { get { return Result;}}
#endregion
        internal GetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public CustomSetting Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CustomSetting)(this.results[0]));
            }
        }
    }
}
