namespace VideoOS.Platform.SDK.Proxy.Server
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [ExcludeFromCodeCoverage]
    public partial class GetProductInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IGetProductInfoCompletedEventArgs
    {
        private object[] results;

#region Explicit interface implementation for IGetProductInfoCompletedEventArgs
		VideoOS.Platform.SDK.Interface.IProductInfo VideoOS.Platform.SDK.Interface.IGetProductInfoCompletedEventArgs.Result { get { return Result;}}
#endregion
        internal GetProductInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState)
        {
            this.results = results;
        }
        
        public ProductInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ProductInfo)(this.results[0]));
            }
        }
    }
}
