namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GetVmoServicesListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IGetVmoServicesListCompletedEventArgs {
        
        private object[] results;

        public GetVmoServicesListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public new System.Collections.DictionaryEntry[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.DictionaryEntry[])(this.results[0]));
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.IDictionaryEntry[] VideoOS.Shared.ServerAPI.WCF.Interface.IGetVmoServicesListCompletedEventArgs.Result
        {
            get
            {

                System.Collections.DictionaryEntry[] wcfType_var_Param = Result;
                VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[] returnValue = new VideoOS.Common.Proxy.Server.WCF.DictionaryEntry[wcfType_var_Param.Length];
                for (int wcfType_i_var_Param = 0; wcfType_i_var_Param < wcfType_var_Param.Length; ++wcfType_i_var_Param)
                {
                    VideoOS.Common.Proxy.Server.WCF.DictionaryEntry wcfType_e_var_Param = new VideoOS.Common.Proxy.Server.WCF.DictionaryEntry();
                    wcfType_e_var_Param.Key = wcfType_var_Param[wcfType_i_var_Param].Key;
                    wcfType_e_var_Param.Value = wcfType_var_Param[wcfType_i_var_Param].Value;
                    returnValue[wcfType_i_var_Param] = wcfType_e_var_Param;
                }
                return returnValue;
            
            }
        }
    }
}

namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SetCustomSettingDataGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataGlobalCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        
        private object[] results;

        public SetCustomSettingDataGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public new VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType)(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataGlobalCompletedEventArgs.Result
        {
            get {
                switch (Result)
                {
                    case SetCustomSettingResultType.ModifiedError:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.ModifiedError;
                    case SetCustomSettingResultType.Success:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.Success;
                    case SetCustomSettingResultType.UnspecifiedError:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.UnspecifiedError;
                    default:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.UnspecifiedError;
                }
            }
        }

        bool VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get { return Cancelled; }
        }
        
        System.Exception VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.Error
        {
            get { return Error; }
        }

        object VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.UserState
        {
            get { return UserState; }
        }
    }
}

namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataUserCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        
        private object[] results;

        public SetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public new VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VideoOS.Common.Proxy.Server.WCF.SetCustomSettingResultType)(this.results[0]));
            }
        }
        
        VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataUserCompletedEventArgs.Result
        {
            get
            {
                switch (Result)
                {
                    case SetCustomSettingResultType.ModifiedError:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.ModifiedError;
                    case SetCustomSettingResultType.Success:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.Success;
                    case SetCustomSettingResultType.UnspecifiedError:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.UnspecifiedError;
                    default:
                        return VideoOS.Shared.ServerAPI.WCF.Interface.SetCustomSettingResultType.UnspecifiedError;
                }
            }
        }

        bool VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get { return Cancelled; }
        }
        
        System.Exception VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.Error
        {
            get { return Error; }
        }

        object VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.UserState
        {
            get { return UserState; }
        }
	}
}

namespace VideoOS.Common.Proxy.Server.WCF {
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class BookmarkGetNewReferenceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkGetNewReferenceCompletedEventArgs, VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs {
        
        private object[] results;
        public BookmarkGetNewReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public new VideoOS.Common.Proxy.Server.WCF.BookmarkReference Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((VideoOS.Common.Proxy.Server.WCF.BookmarkReference)(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkReference VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkGetNewReferenceCompletedEventArgs.Result
        {
            get
            {
                return Result;
            }
        }

        bool VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.Cancelled
        {
            get { return Cancelled; }
        }
        
        System.Exception VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.Error
        {
            get { return Error; }
        }

        object VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs.UserState
        {
            get { return UserState; }
        }
	}
}
