namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public partial class GetPresetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IGetPresetsCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {
        
        private object[] results;

        #region Explicit interface implementation for IGetPresetsCompletedEventArgs
		VideoOS.Platform.SDK.Interface.IPresetInfo[] VideoOS.Platform.SDK.Interface.IGetPresetsCompletedEventArgs.Result { get { return Result;}}
        #endregion

        internal GetPresetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public PresetInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                       return ((PresetInfo[])(this.results[0]));
            }
        }

        #region Explicit interface implementation for IAsyncCompletedEventArgs
        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled { get { return Cancelled;}}
		System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error { get { return Error;}}
		object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState { get { return UserState;}}
        #endregion
    }
}
