namespace VideoOS.Common.Proxy.Server.WCF {
    using VideoOS.Shared.ServerAPI.WCF.Interface;

    // The event arguments that the WCF server command client (ServerCommandServiceClient) raises when
    // an asynchronous call completes; each carries the call's result and, through the WCF
    // interface of the same name, hands it on as the interface type that IServerService declares.

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetViewGroupDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SetViewGroupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SetViewGroupDataResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetViewGroupDataResultType)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RestrictedMediaLiveUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IRestrictedMediaLiveUpdateCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public RestrictedMediaLiveUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RestrictedMediaLiveResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaLiveResult)(this.results[0]));
            }
        }

        IRestrictedMediaLiveResult IRestrictedMediaLiveUpdateCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult IRestrictedMediaLiveUpdateCompletedEventArgs.FailureInfo {
            get;
            set;
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RestrictedMediaLiveQueryAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IRestrictedMediaLiveQueryAllCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public RestrictedMediaLiveQueryAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RestrictedMediaLive[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaLive[])(this.results[0]));
            }
        }

        System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMediaLive> IRestrictedMediaLiveQueryAllCompletedEventArgs.Result {
            get {
                return this.Result == null ? null : new System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMediaLive>(this.Result);
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RestrictedMediaLiveDeleteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IRestrictedMediaLiveDeleteCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public RestrictedMediaLiveDeleteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RestrictedMediaLiveResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RestrictedMediaLiveResult)(this.results[0]));
            }
        }

        IRestrictedMediaLiveResult IRestrictedMediaLiveDeleteCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult IRestrictedMediaLiveDeleteCompletedEventArgs.FailureInfo {
            get;
            set;
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class QueryRecorderInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IQueryRecorderInfoCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public QueryRecorderInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RecorderInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RecorderInfo)(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo IQueryRecorderInfoCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class QueryChangesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IQueryChangesCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public QueryChangesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Change[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Change[])(this.results[0]));
            }
        }

        IChange[] IQueryChangesCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, ILoginCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public LoginInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((LoginInfo)(this.results[0]));
            }
        }

        ILoginInfo ILoginCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class IsOnlineCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsOnlineCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetViewGroupsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetViewGroupsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ViewGroupInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ViewGroupInfo[])(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetViewGroupDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetViewGroupDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ViewGroupInternal Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ViewGroupInternal)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetUserInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetUserInfoCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetUserInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public UserInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UserInfo)(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IUserInfo IGetUserInfoCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSmartClientVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetSmartClientVersionCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetSmartClientVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SmartClientVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SmartClientVersion)(this.results[0]));
            }
        }

        ISmartClientVersion IGetSmartClientVersionCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetServerVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetServerVersionCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetServerVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        string IGetServerVersionCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetProductInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetProductInfoCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetProductInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ProductInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ProductInfo)(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IProductInfo IGetProductInfoCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCustomSettingDataUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetCustomSettingDataUserCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetCustomSettingDataUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CustomSettingInternal Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CustomSettingInternal)(this.results[0]));
            }
        }

        ICustomSetting IGetCustomSettingDataUserCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCustomSettingDataGlobalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetCustomSettingDataGlobalCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetCustomSettingDataGlobalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CustomSettingInternal Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CustomSettingInternal)(this.results[0]));
            }
        }

        ICustomSetting IGetCustomSettingDataGlobalCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetConfigurationCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ConfigurationInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConfigurationInfo)(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo IGetConfigurationCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetClientProfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetClientProfileCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetClientProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ClientProfile Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ClientProfile)(this.results[0]));
            }
        }

        IClientProfile IGetClientProfileCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class CreatePresetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, ICreatePresetCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public CreatePresetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Guid Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[0]));
            }
        }

        System.Guid ICreatePresetCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class CheckSmartClientVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckSmartClientVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SmartClientVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SmartClientVersion)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AuthorizeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public AuthorizeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetPresetsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs, IGetPresetsCompletedEventArgs, IAsyncCompletedEventArgs {

        private object[] results;

        public GetPresetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PresetInfo[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PresetInfo[])(this.results[0]));
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo[] IGetPresetsCompletedEventArgs.Result {
            get {
                return this.Result;
            }
        }

        bool IAsyncCompletedEventArgs.Cancelled {
            get {
                return this.Cancelled;
            }
        }

        System.Exception IAsyncCompletedEventArgs.Error {
            get {
                return this.Error;
            }
        }

        object IAsyncCompletedEventArgs.UserState {
            get {
                return this.UserState;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCustomSettingDataGlobal2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetCustomSettingDataGlobal2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CustomSettingInternal Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CustomSettingInternal)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCustomSettingDataUser2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetCustomSettingDataUser2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public CustomSettingInternal Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CustomSettingInternal)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetCustomSettingDataGlobal2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SetCustomSettingDataGlobal2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SetCustomSettingResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetCustomSettingResultType)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetCustomSettingDataUser2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SetCustomSettingDataUser2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SetCustomSettingResultType Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetCustomSettingResultType)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetClientProfile2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetClientProfile2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ClientProfile Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ClientProfile)(this.results[0]));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetClientProfile3CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetClientProfile3CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public ClientProfile Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ClientProfile)(this.results[0]));
            }
        }
    }
}
