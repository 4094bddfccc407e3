namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.ServiceModel;
    using VideoOS.Shared.ServerAPI.WCF.Interface;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkCreateCompletedEventArgs, IAsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark)(this.results[0]));
            }
        }

        // explicit implementation of interface IBookmarkCreateCompletedEventArgs
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark IBookmarkCreateCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        bool IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        System.Exception IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        object IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkUpdateCompletedEventArgs, IAsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark)(this.results[0]));
            }
        }

        // explicit implementation of interface IBookmarkUpdateCompletedEventArgs
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark IBookmarkUpdateCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        bool IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        System.Exception IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        object IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkGetCompletedEventArgs, IAsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark)(this.results[0]));
            }
        }

        // explicit implementation of interface IBookmarkGetCompletedEventArgs
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark IBookmarkGetCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        bool IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        System.Exception IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        object IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkSearchTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkSearchTimeCompletedEventArgs, IAsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkSearchTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }

        // explicit implementation of interface IBookmarkSearchTimeCompletedEventArgs
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] IBookmarkSearchTimeCompletedEventArgs.Result
        {
            get
            {
                var results = this.Result;
                return results;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        bool IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        System.Exception IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        object IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkSearchTime2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkSearchTime2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkSearchFromBookmarkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs, IAsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkSearchFromBookmarkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }

        // explicit implementation of interface IBookmarkSearchFromBookmarkCompletedEventArgs
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] IBookmarkSearchFromBookmarkCompletedEventArgs.Result
        {
            get
            {
                var results = this.Result;
                return results;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        bool IAsyncCompletedEventArgs.Cancelled
        {
            get
            {
                return this.Cancelled;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        System.Exception IAsyncCompletedEventArgs.Error
        {
            get
            {
                return this.Error;
            }
        }

        // explicit implementation of interface IAsyncCompletedEventArgs
        object IAsyncCompletedEventArgs.UserState
        {
            get
            {
                return this.UserState;
            }
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class BookmarkSearchFromBookmark2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public BookmarkSearchFromBookmark2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public Bookmark[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Bookmark[])(this.results[0]));
            }
        }
    }
}
