namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class AlertsGetAroundWithSpanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, global::VideoOS.Platform.SDK.Interface.IAlertsGetAroundWithSpanCompletedEventArgs {
        
        private object[] results;
        
        internal AlertsGetAroundWithSpanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

	    VideoOS.Platform.SDK.Interface.IAlertOccurrence[] global::VideoOS.Platform.SDK.Interface.IAlertsGetAroundWithSpanCompletedEventArgs.Result {
		    get {
			    AlertOccurrence[] ret =  Result;
			    return ret;
		    }
	    }

        public AlertOccurrence[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AlertOccurrence[])(this.results[0]));
            }
        }

	    bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled {
		    get {
			    return base.Cancelled;
		    }
	    }

	    System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error {
		    get {
			    return base.Error;
		    }
	    }

	    object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState {
		    get {
			    return base.UserState;
		    }
	    }
    }
}
