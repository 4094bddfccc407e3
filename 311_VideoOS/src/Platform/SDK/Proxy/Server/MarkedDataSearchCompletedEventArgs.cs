namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class MarkedDataSearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, global::VideoOS.Platform.SDK.Interface.IMarkedDataSearchCompletedEventArgs {
        
        private object[] results;
        
        internal MarkedDataSearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

	    global::VideoOS.Platform.SDK.Interface.IMarkedData[] global::VideoOS.Platform.SDK.Interface.IMarkedDataSearchCompletedEventArgs.Result {
		    get {
			    MarkedData[] ret =  Result;
			    return ret;
		    }
	    }

        public MarkedData[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData[])(this.results[0]));
            }
        }

	    bool global::VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled {
		    get {
			    return base.Cancelled;
		    }
	    }

	    System.Exception global::VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error {
		    get {
			    return base.Error;
		    }
	    }

	    object global::VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState {
		    get {
			    return base.UserState;
		    }
	    }
    }
}
