namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.ServiceModel;
    using VideoOS.Shared.ServerAPI.WCF.Interface;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class MarkedDataGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataGetNewReferenceCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataReference Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataReference)(this.results[0]));
            }
        }

        // explicit implementation of interface IMarkedDataGetNewReferenceCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataReference IMarkedDataGetNewReferenceCompletedEventArgs.Result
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
    public partial class MarkedDataCreateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataCreateCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataCreateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IMarkedDataCreateCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataResult IMarkedDataCreateCompletedEventArgs.Result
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
    public partial class MarkedDataUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataUpdateCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult)(this.results[0]));
            }
        }

        // explicit implementation of interface IMarkedDataUpdateCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataResult IMarkedDataUpdateCompletedEventArgs.Result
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
    public partial class MarkedDataDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataDeleteCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedDataResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedDataResult[])(this.results[0]));
            }
        }

        // explicit implementation of interface IMarkedDataDeleteCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataResult[] IMarkedDataDeleteCompletedEventArgs.Result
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
    public partial class MarkedDataGetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataGetCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataGetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedData Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData)(this.results[0]));
            }
        }

        // explicit implementation of interface IMarkedDataGetCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedData IMarkedDataGetCompletedEventArgs.Result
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
    public partial class MarkedDataSearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataSearchCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataSearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedData[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData[])(this.results[0]));
            }
        }

        // explicit implementation of interface IMarkedDataSearchCompletedEventArgs
        VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedData[] IMarkedDataSearchCompletedEventArgs.Result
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
    public partial class MarkedDataSearch2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        public MarkedDataSearch2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public MarkedData[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((MarkedData[])(this.results[0]));
            }
        }
    }
}
