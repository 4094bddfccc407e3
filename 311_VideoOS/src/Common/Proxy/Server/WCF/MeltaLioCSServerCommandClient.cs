namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Diagnostics;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using VideoOS.Common.Messages;
    using VideoOS.Common.Data.VideoOS.Common.Messages;
    using VideoOS.Common.Data;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class GetVmoServicesListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IGetVmoServicesListCompletedEventArgs {

        private object[] results;
        public GetVmoServicesListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
            this.results = results;
        }
        public System.Collections.DictionaryEntry[] Result {
            get {
                RaiseExceptionIfNecessary();
                return ((System.Collections.DictionaryEntry[])(this.results[0]));
            }
        }
        VideoOS.Platform.SDK.Interface.IDictionaryEntry[] VideoOS.Platform.SDK.Interface.IGetVmoServicesListCompletedEventArgs.Result
        {
            get
            {
                DictionaryEntry[] items = new DictionaryEntry[this.Result.Length];
                for (int i = 0; i < this.Result.Length; i++)
                {
                    DictionaryEntry info = new DictionaryEntry();
                    info.Key = this.Result[i].Key;
                    info.Value = this.Result[i].Value;
                    items[i] = info;
                }
                return items;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SetCustomSettingDataGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.ISetCustomSettingDataGlobalCompletedEventArgs  {
        
        private object[] results;
        
        public SetCustomSettingDataGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SetCustomSettingResultType Result {
            get {
                RaiseExceptionIfNecessary();
                return ((SetCustomSettingResultType)(this.results[0]));
            }
        }
        VideoOS.Platform.SDK.Interface.SetCustomSettingResultType VideoOS.Platform.SDK.Interface.ISetCustomSettingDataGlobalCompletedEventArgs.Result
        {
            get
            {
                switch (this.Result)
                {
                    case SetCustomSettingResultType.ModifiedError: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.ModifiedError;
                    case SetCustomSettingResultType.Success: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.Success;
                    case SetCustomSettingResultType.UnspecifiedError: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
                    default: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
                }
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.ISetCustomSettingDataUserCompletedEventArgs {
        
        private object[] results;
        
        public SetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SetCustomSettingResultType Result {
            get {
                RaiseExceptionIfNecessary();
                return ((SetCustomSettingResultType)(this.results[0]));
            }
        }

        VideoOS.Platform.SDK.Interface.SetCustomSettingResultType VideoOS.Platform.SDK.Interface.ISetCustomSettingDataUserCompletedEventArgs.Result
        {
            get
            {
                switch (this.Result)
                {
                    case SetCustomSettingResultType.ModifiedError: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.ModifiedError;
                    case SetCustomSettingResultType.Success: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.Success;
                    case SetCustomSettingResultType.UnspecifiedError: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
                    default: return VideoOS.Platform.SDK.Interface.SetCustomSettingResultType.UnspecifiedError;
                }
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class AlertsGetAroundWithSpanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Platform.SDK.Interface.IAlertsGetAroundWithSpanCompletedEventArgs {
        
        private object[] results;
        
        public AlertsGetAroundWithSpanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
        base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public AlertOccurrence[] Result {
            get {
                RaiseExceptionIfNecessary();
                return ((AlertOccurrence[])(this.results[0]));
            }
        }
        VideoOS.Platform.SDK.Interface.IAlertOccurrence[] VideoOS.Platform.SDK.Interface.IAlertsGetAroundWithSpanCompletedEventArgs.Result
        {
            get
            {
                return Result;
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
