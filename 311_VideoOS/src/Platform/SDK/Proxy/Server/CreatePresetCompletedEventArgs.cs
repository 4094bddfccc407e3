namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public partial class CreatePresetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.ICreatePresetCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {
        private object[] results;

        internal CreatePresetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)

        {
            this.results = results;
        }
        
        public System.Guid Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[0]));
            }
        }
        
        #region Explicit interface implementation for ICreatePresetCompletedEventArgs
        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled { get { return Cancelled;}}
		System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error { get { return Error;}}
		object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState { get { return UserState;}}
        #endregion
    }
}
