namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public partial class GetClientProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IGetClientProfileCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {
        
        private object[] results;

#region Explicit interface implementation for IGetClientProfileCompletedEventArgs
		VideoOS.Platform.SDK.Interface.IClientProfile VideoOS.Platform.SDK.Interface.IGetClientProfileCompletedEventArgs.Result { get { return Result;}}
#endregion
        internal GetClientProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public ClientProfile Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ClientProfile)(this.results[0]));
            }
        }

        #region Explicit interface implementation for IAsyncCompletedEventArgs
        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled { get { return Cancelled;}}
		System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error { get { return Error;}}
		object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState { get { return UserState;}}
        #endregion
    }
}
