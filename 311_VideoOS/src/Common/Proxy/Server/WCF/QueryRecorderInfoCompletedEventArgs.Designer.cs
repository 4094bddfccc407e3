namespace VideoOS.Common.Proxy.Server.WCF
{
    using System;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class QueryRecorderInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IQueryRecorderInfoCompletedEventArgs
    {

        private object[] results;

        public QueryRecorderInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RecorderInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RecorderInfo)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRecorderInfo VideoOS.Platform.SDK.Interface.IQueryRecorderInfoCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }
    }
}
