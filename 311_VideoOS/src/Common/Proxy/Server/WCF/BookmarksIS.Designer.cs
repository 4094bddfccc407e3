namespace VideoOS.Common.Proxy.Server.WCF
{
    using System;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class BookmarkGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkGetNewReferenceCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public BookmarkReference Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((BookmarkReference)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmarkReference VideoOS.Platform.SDK.Interface.IBookmarkGetNewReferenceCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class BookmarkCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkCreateCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark VideoOS.Platform.SDK.Interface.IBookmarkCreateCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class BookmarkUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkUpdateCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark VideoOS.Platform.SDK.Interface.IBookmarkUpdateCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class BookmarkGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkGetCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark VideoOS.Platform.SDK.Interface.IBookmarkGetCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class BookmarkSearchTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkSearchTimeCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkSearchTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark[] VideoOS.Platform.SDK.Interface.IBookmarkSearchTimeCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class BookmarkSearchTime2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkSearchTimeCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkSearchTime2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark[] VideoOS.Platform.SDK.Interface.IBookmarkSearchTimeCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class BookmarkSearchFromBookmarkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkSearchFromBookmarkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark[] VideoOS.Platform.SDK.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class BookmarkSearchFromBookmark2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public BookmarkSearchFromBookmark2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Bookmark[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IBookmark[] VideoOS.Platform.SDK.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        System.Exception VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        object VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }
    }
}
