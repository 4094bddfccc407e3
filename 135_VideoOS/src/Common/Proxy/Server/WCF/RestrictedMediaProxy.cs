namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.ServiceModel;
    using VideoOS.Shared.ServerAPI.WCF.Interface;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RestrictedMediaCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaCreateCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public RestrictedMediaCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RestrictedMediaResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IRestrictedMediaCreateCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult IRestrictedMediaCreateCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult IRestrictedMediaCreateCompletedEventArgs.FailureInfo
        {
            get;
            set;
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
    public partial class RestrictedMediaUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaUpdateCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public RestrictedMediaUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RestrictedMediaResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IRestrictedMediaUpdateCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult IRestrictedMediaUpdateCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult IRestrictedMediaUpdateCompletedEventArgs.FailureInfo
        {
            get;
            set;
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
    public partial class RestrictedMediaDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaDeleteCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public RestrictedMediaDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RestrictedMediaResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IRestrictedMediaDeleteCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult IRestrictedMediaDeleteCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult IRestrictedMediaDeleteCompletedEventArgs.FailureInfo
        {
            get;
            set;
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
    public partial class RestrictedMediaQueryAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaQueryAllCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public RestrictedMediaQueryAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RestrictedMedia[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMedia[])(this.results[0]));
            }
        }

        // explicit implementation of interface IRestrictedMediaQueryAllCompletedEventArgs
        System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia> IRestrictedMediaQueryAllCompletedEventArgs.Result
        {
            get
            {
                return this.Result.ToList<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia>().AsReadOnly();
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
    public partial class RestrictedMediaLiveModeEnterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveModeEnterCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public RestrictedMediaLiveModeEnterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RestrictedMediaLiveResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaLiveResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IRestrictedMediaLiveModeEnterCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult IRestrictedMediaLiveModeEnterCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult IRestrictedMediaLiveModeEnterCompletedEventArgs.FailureInfo
        {
            get;
            set;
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
    public partial class RestrictedMediaLiveModeExitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveModeExitCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public RestrictedMediaLiveModeExitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RestrictedMediaResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IRestrictedMediaLiveModeExitCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult IRestrictedMediaLiveModeExitCompletedEventArgs.Result
        {
            get
            {
                return this.Result;
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult IRestrictedMediaLiveModeExitCompletedEventArgs.FailureInfo
        {
            get;
            set;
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
}
