namespace VideoOS.Platform.SDK.Proxy.Server {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class BookmarkSearchFromBookmarkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, global::VideoOS.Platform.SDK.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs {
        
        private object[] results;
        
        internal BookmarkSearchFromBookmarkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

	    global::VideoOS.Platform.SDK.Interface.IBookmark[] global::VideoOS.Platform.SDK.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs.Result {
		    get {
			    Bookmark[] ret =  Result;
			    return ret;
		    }
	    }

        public Bookmark[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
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
