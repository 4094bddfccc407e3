namespace VideoOS.Common.Proxy.Server.WCF
{
    using System;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class MarkedDataGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IMarkedDataGetNewReferenceCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public MarkedDataGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkedDataReference Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataReference)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IMarkedDataReference VideoOS.Platform.SDK.Interface.IMarkedDataGetNewReferenceCompletedEventArgs.Result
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
    public class MarkedDataCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IMarkedDataCreateCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public MarkedDataCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkedDataResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IMarkedDataResult VideoOS.Platform.SDK.Interface.IMarkedDataCreateCompletedEventArgs.Result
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
    public class MarkedDataUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IMarkedDataUpdateCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public MarkedDataUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkedDataResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IMarkedDataResult VideoOS.Platform.SDK.Interface.IMarkedDataUpdateCompletedEventArgs.Result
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
    public class MarkedDataDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IMarkedDataDeleteCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public MarkedDataDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkedDataResult[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IMarkedDataResult[] VideoOS.Platform.SDK.Interface.IMarkedDataDeleteCompletedEventArgs.Result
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
    public class MarkedDataGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IMarkedDataGetCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public MarkedDataGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkedData Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IMarkedData VideoOS.Platform.SDK.Interface.IMarkedDataGetCompletedEventArgs.Result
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
    public class MarkedDataSearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IMarkedDataSearchCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public MarkedDataSearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MarkedData[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IMarkedData[] VideoOS.Platform.SDK.Interface.IMarkedDataSearchCompletedEventArgs.Result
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
    public class RestrictedMediaCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IRestrictedMediaCreateCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public RestrictedMediaCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RestrictedMediaResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaResult VideoOS.Platform.SDK.Interface.IRestrictedMediaCreateCompletedEventArgs.Result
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
    public class RestrictedMediaUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IRestrictedMediaUpdateCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public RestrictedMediaUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RestrictedMediaResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaResult VideoOS.Platform.SDK.Interface.IRestrictedMediaUpdateCompletedEventArgs.Result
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
    public class RestrictedMediaDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IRestrictedMediaDeleteCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public RestrictedMediaDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RestrictedMediaResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaResult VideoOS.Platform.SDK.Interface.IRestrictedMediaDeleteCompletedEventArgs.Result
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
    public class RestrictedMediaQueryAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IRestrictedMediaQueryAllCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public RestrictedMediaQueryAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RestrictedMedia[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMedia[])(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMedia[] VideoOS.Platform.SDK.Interface.IRestrictedMediaQueryAllCompletedEventArgs.Results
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
    public class RestrictedMediaLiveModeEnterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveModeEnterCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public RestrictedMediaLiveModeEnterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RestrictedMediaLiveResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaLiveResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveResult VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveModeEnterCompletedEventArgs.Result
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
    public class RestrictedMediaLiveModeExitCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveModeExitCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAsyncCompletedEventArgs
    {

        private object[] results;

        public RestrictedMediaLiveModeExitCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public RestrictedMediaResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaResult)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.IRestrictedMediaResult VideoOS.Platform.SDK.Interface.IRestrictedMediaLiveModeExitCompletedEventArgs.Result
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
