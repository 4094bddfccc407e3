namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public partial class GetConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IGetConfigurationCompletedEventArgs
    {
        
        private object[] results;

#region Explicit interface implementation for IGetConfigurationCompletedEventArgs
		VideoOS.Platform.SDK.Interface.IConfigurationInfo VideoOS.Platform.SDK.Interface.IGetConfigurationCompletedEventArgs.Result { get { return Result;}}
#endregion
        internal GetConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public ConfigurationInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConfigurationInfo)(this.results[0]));
            }
        }
    }
}
