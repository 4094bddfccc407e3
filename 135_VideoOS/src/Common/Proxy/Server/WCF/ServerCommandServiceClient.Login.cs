namespace VideoOS.Common.Proxy.Server.WCF {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public partial class ServerCommandServiceClient : ClientBase<IServerCommandService>, IServerCommandService {

        public event System.EventHandler<CreatePresetCompletedEventArgs> CreatePresetCompleted;

        public event System.EventHandler<AsyncCompletedEventArgs> OrderPresetsCompleted;

        public int GetVersion() {
            return base.Channel.GetVersion();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVersion(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVersion(callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public int EndGetVersion(System.IAsyncResult result) {
            return base.Channel.EndGetVersion(result);
        }

        private System.IAsyncResult OnBeginGetVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetVersion(callback, asyncState);
        }

        private object[] OnEndGetVersion(System.IAsyncResult result) {
            int retVal = this.EndGetVersion(result);
            return new object[] {
                    retVal};
        }

        private void OnGetVersionCompleted(object state) {
            if ((this.GetVersionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetVersionAsync() {
            this.GetVersionAsync(null);
        }

        public void GetVersionAsync(object userState) {
            if ((this.onBeginGetVersionDelegate == null)) {
                this.onBeginGetVersionDelegate = new BeginOperationDelegate(this.OnBeginGetVersion);
            }
            if ((this.onEndGetVersionDelegate == null)) {
                this.onEndGetVersionDelegate = new EndOperationDelegate(this.OnEndGetVersion);
            }
            if ((this.onGetVersionCompletedDelegate == null)) {
                this.onGetVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetVersionDelegate, null, this.onEndGetVersionDelegate, this.onGetVersionCompletedDelegate,
                userState);
        }

        public string GetServerVersion() {
            return base.Channel.GetServerVersion();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServerVersion(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServerVersion(callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndGetServerVersion(System.IAsyncResult result) {
            return base.Channel.EndGetServerVersion(result);
        }

        private System.IAsyncResult OnBeginGetServerVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetServerVersion(callback, asyncState);
        }

        private object[] OnEndGetServerVersion(System.IAsyncResult result) {
            string retVal = this.EndGetServerVersion(result);
            return new object[] {
                    retVal};
        }

        private void OnGetServerVersionCompleted(object state) {
            if ((this.GetServerVersionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServerVersionCompleted(this, new GetServerVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetServerVersionAsync() {
            this.GetServerVersionAsync(null);
        }

        public void GetServerVersionAsync(object userState) {
            if ((this.onBeginGetServerVersionDelegate == null)) {
                this.onBeginGetServerVersionDelegate = new BeginOperationDelegate(this.OnBeginGetServerVersion);
            }
            if ((this.onEndGetServerVersionDelegate == null)) {
                this.onEndGetServerVersionDelegate = new EndOperationDelegate(this.OnEndGetServerVersion);
            }
            if ((this.onGetServerVersionCompletedDelegate == null)) {
                this.onGetServerVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServerVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetServerVersionDelegate, null, this.onEndGetServerVersionDelegate,
                this.onGetServerVersionCompletedDelegate, userState);
        }

        public ProductInfo GetProductInfo() {
            return base.Channel.GetProductInfo();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProductInfo(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductInfo(callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public ProductInfo EndGetProductInfo(System.IAsyncResult result) {
            return base.Channel.EndGetProductInfo(result);
        }

        private System.IAsyncResult OnBeginGetProductInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetProductInfo(callback, asyncState);
        }

        private object[] OnEndGetProductInfo(System.IAsyncResult result) {
            ProductInfo retVal = this.EndGetProductInfo(result);
            return new object[] {
                    retVal};
        }

        private void OnGetProductInfoCompleted(object state) {
            if ((this.GetProductInfoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductInfoCompleted(this, new GetProductInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetProductInfoAsync() {
            this.GetProductInfoAsync(null);
        }

        public void GetProductInfoAsync(object userState) {
            if ((this.onBeginGetProductInfoDelegate == null)) {
                this.onBeginGetProductInfoDelegate = new BeginOperationDelegate(this.OnBeginGetProductInfo);
            }
            if ((this.onEndGetProductInfoDelegate == null)) {
                this.onEndGetProductInfoDelegate = new EndOperationDelegate(this.OnEndGetProductInfo);
            }
            if ((this.onGetProductInfoCompletedDelegate == null)) {
                this.onGetProductInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductInfoDelegate, null, this.onEndGetProductInfoDelegate,
                this.onGetProductInfoCompletedDelegate, userState);
        }

        public SystemLicenseInfo GetSystemLicenseInfo() {
            return base.Channel.GetSystemLicenseInfo();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemLicenseInfo(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemLicenseInfo(callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SystemLicenseInfo EndGetSystemLicenseInfo(System.IAsyncResult result) {
            return base.Channel.EndGetSystemLicenseInfo(result);
        }

        private System.IAsyncResult OnBeginGetSystemLicenseInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSystemLicenseInfo(callback, asyncState);
        }

        private object[] OnEndGetSystemLicenseInfo(System.IAsyncResult result) {
            SystemLicenseInfo retVal = this.EndGetSystemLicenseInfo(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSystemLicenseInfoCompleted(object state) {
            if ((this.GetSystemLicenseInfoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemLicenseInfoCompleted(this,
                    new GetSystemLicenseInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSystemLicenseInfoAsync() {
            this.GetSystemLicenseInfoAsync(null);
        }

        public void GetSystemLicenseInfoAsync(object userState) {
            if ((this.onBeginGetSystemLicenseInfoDelegate == null)) {
                this.onBeginGetSystemLicenseInfoDelegate = new BeginOperationDelegate(this.OnBeginGetSystemLicenseInfo);
            }
            if ((this.onEndGetSystemLicenseInfoDelegate == null)) {
                this.onEndGetSystemLicenseInfoDelegate = new EndOperationDelegate(this.OnEndGetSystemLicenseInfo);
            }
            if ((this.onGetSystemLicenseInfoCompletedDelegate == null)) {
                this.onGetSystemLicenseInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemLicenseInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetSystemLicenseInfoDelegate, null, this.onEndGetSystemLicenseInfoDelegate,
                this.onGetSystemLicenseInfoCompletedDelegate, userState);
        }

        public SmartClientVersion GetSmartClientVersion() {
            return base.Channel.GetSmartClientVersion();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSmartClientVersion(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSmartClientVersion(callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SmartClientVersion EndGetSmartClientVersion(System.IAsyncResult result) {
            return base.Channel.EndGetSmartClientVersion(result);
        }

        private System.IAsyncResult OnBeginGetSmartClientVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetSmartClientVersion(callback, asyncState);
        }

        private object[] OnEndGetSmartClientVersion(System.IAsyncResult result) {
            SmartClientVersion retVal = this.EndGetSmartClientVersion(result);
            return new object[] {
                    retVal};
        }

        private void OnGetSmartClientVersionCompleted(object state) {
            if ((this.GetSmartClientVersionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSmartClientVersionCompleted(this,
                    new GetSmartClientVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetSmartClientVersionAsync() {
            this.GetSmartClientVersionAsync(null);
        }

        public void GetSmartClientVersionAsync(object userState) {
            if ((this.onBeginGetSmartClientVersionDelegate == null)) {
                this.onBeginGetSmartClientVersionDelegate = new BeginOperationDelegate(this.OnBeginGetSmartClientVersion);
            }
            if ((this.onEndGetSmartClientVersionDelegate == null)) {
                this.onEndGetSmartClientVersionDelegate = new EndOperationDelegate(this.OnEndGetSmartClientVersion);
            }
            if ((this.onGetSmartClientVersionCompletedDelegate == null)) {
                this.onGetSmartClientVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSmartClientVersionCompleted);
            }
            base.InvokeAsync(this.onBeginGetSmartClientVersionDelegate, null, this.onEndGetSmartClientVersionDelegate,
                this.onGetSmartClientVersionCompletedDelegate, userState);
        }

        public SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision) {
            return base.Channel.CheckSmartClientVersion(major, minor, revision);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckSmartClientVersion(int major, int minor, string revision, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckSmartClientVersion(major, minor, revision, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SmartClientVersion EndCheckSmartClientVersion(System.IAsyncResult result) {
            return base.Channel.EndCheckSmartClientVersion(result);
        }

        private System.IAsyncResult OnBeginCheckSmartClientVersion(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int major = ((int)(inValues[0]));
            int minor = ((int)(inValues[1]));
            string revision = ((string)(inValues[2]));
            return this.BeginCheckSmartClientVersion(major, minor, revision, callback, asyncState);
        }

        private object[] OnEndCheckSmartClientVersion(System.IAsyncResult result) {
            SmartClientVersion retVal = this.EndCheckSmartClientVersion(result);
            return new object[] {
                    retVal};
        }

        private void OnCheckSmartClientVersionCompleted(object state) {
            if ((this.CheckSmartClientVersionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CheckSmartClientVersionCompleted(this,
                    new CheckSmartClientVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CheckSmartClientVersionAsync(int major, int minor, string revision) {
            this.CheckSmartClientVersionAsync(major, minor, revision, null);
        }

        public void CheckSmartClientVersionAsync(int major, int minor, string revision, object userState) {
            if ((this.onBeginCheckSmartClientVersionDelegate == null)) {
                this.onBeginCheckSmartClientVersionDelegate = new BeginOperationDelegate(this.OnBeginCheckSmartClientVersion);
            }
            if ((this.onEndCheckSmartClientVersionDelegate == null)) {
                this.onEndCheckSmartClientVersionDelegate = new EndOperationDelegate(this.OnEndCheckSmartClientVersion);
            }
            if ((this.onCheckSmartClientVersionCompletedDelegate == null)) {
                this.onCheckSmartClientVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckSmartClientVersionCompleted);
            }
            base.InvokeAsync(this.onBeginCheckSmartClientVersionDelegate, new object[] {
                        major,
                        minor,
                        revision}, this.onEndCheckSmartClientVersionDelegate, this.onCheckSmartClientVersionCompletedDelegate, userState);
        }

        public bool IsOnline() {
            return base.Channel.IsOnline();
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginIsOnline(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsOnline(callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public bool EndIsOnline(System.IAsyncResult result) {
            return base.Channel.EndIsOnline(result);
        }

        private System.IAsyncResult OnBeginIsOnline(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginIsOnline(callback, asyncState);
        }

        private object[] OnEndIsOnline(System.IAsyncResult result) {
            bool retVal = this.EndIsOnline(result);
            return new object[] {
                    retVal};
        }

        private void OnIsOnlineCompleted(object state) {
            if ((this.IsOnlineCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.IsOnlineCompleted(this, new IsOnlineCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void IsOnlineAsync() {
            this.IsOnlineAsync(null);
        }

        public void IsOnlineAsync(object userState) {
            if ((this.onBeginIsOnlineDelegate == null)) {
                this.onBeginIsOnlineDelegate = new BeginOperationDelegate(this.OnBeginIsOnline);
            }
            if ((this.onEndIsOnlineDelegate == null)) {
                this.onEndIsOnlineDelegate = new EndOperationDelegate(this.OnEndIsOnline);
            }
            if ((this.onIsOnlineCompletedDelegate == null)) {
                this.onIsOnlineCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsOnlineCompleted);
            }
            base.InvokeAsync(this.onBeginIsOnlineDelegate, null, this.onEndIsOnlineDelegate, this.onIsOnlineCompletedDelegate, userState);
        }

        public LoginInfo Login(System.Guid instanceId, string currentToken) {
            return base.Channel.Login(instanceId, currentToken);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLogin(System.Guid instanceId, string currentToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogin(instanceId, currentToken, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public LoginInfo EndLogin(System.IAsyncResult result) {
            return base.Channel.EndLogin(result);
        }

        private System.IAsyncResult OnBeginLogin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid instanceId = ((System.Guid)(inValues[0]));
            string currentToken = ((string)(inValues[1]));
            return this.BeginLogin(instanceId, currentToken, callback, asyncState);
        }

        private object[] OnEndLogin(System.IAsyncResult result) {
            LoginInfo retVal = this.EndLogin(result);
            return new object[] {
                    retVal};
        }

        private void OnLoginCompleted(object state) {
            if ((this.LoginCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoginCompleted(this, new LoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoginAsync(System.Guid instanceId, string currentToken) {
            this.LoginAsync(instanceId, currentToken, null);
        }

        public void LoginAsync(System.Guid instanceId, string currentToken, object userState) {
            if ((this.onBeginLoginDelegate == null)) {
                this.onBeginLoginDelegate = new BeginOperationDelegate(this.OnBeginLogin);
            }
            if ((this.onEndLoginDelegate == null)) {
                this.onEndLoginDelegate = new EndOperationDelegate(this.OnEndLogin);
            }
            if ((this.onLoginCompletedDelegate == null)) {
                this.onLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginCompleted);
            }
            base.InvokeAsync(this.onBeginLoginDelegate, new object[] {
                        instanceId,
                        currentToken}, this.onEndLoginDelegate, this.onLoginCompletedDelegate, userState);
        }

        public void Logout(System.Guid instanceId, string currentToken) {
            base.Channel.Logout(instanceId, currentToken);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLogout(System.Guid instanceId, string currentToken, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogout(instanceId, currentToken, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public void EndLogout(System.IAsyncResult result) {
            base.Channel.EndLogout(result);
        }

        private System.IAsyncResult OnBeginLogout(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid instanceId = ((System.Guid)(inValues[0]));
            string currentToken = ((string)(inValues[1]));
            return this.BeginLogout(instanceId, currentToken, callback, asyncState);
        }

        private object[] OnEndLogout(System.IAsyncResult result) {
            this.EndLogout(result);
            return null;
        }

        private void OnLogoutCompleted(object state) {
            if ((this.LogoutCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogoutCompleted(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogoutAsync(System.Guid instanceId, string currentToken) {
            this.LogoutAsync(instanceId, currentToken, null);
        }

        public void LogoutAsync(System.Guid instanceId, string currentToken, object userState) {
            if ((this.onBeginLogoutDelegate == null)) {
                this.onBeginLogoutDelegate = new BeginOperationDelegate(this.OnBeginLogout);
            }
            if ((this.onEndLogoutDelegate == null)) {
                this.onEndLogoutDelegate = new EndOperationDelegate(this.OnEndLogout);
            }
            if ((this.onLogoutCompletedDelegate == null)) {
                this.onLogoutCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoutCompleted);
            }
            base.InvokeAsync(this.onBeginLogoutDelegate, new object[] {
                        instanceId,
                        currentToken}, this.onEndLogoutDelegate, this.onLogoutCompletedDelegate, userState);
        }

        public string Authorize(string userDomainName, AuthorizationActionType type) {
            return base.Channel.Authorize(userDomainName, type);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAuthorize(string userDomainName, AuthorizationActionType type, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthorize(userDomainName, type, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndAuthorize(System.IAsyncResult result) {
            return base.Channel.EndAuthorize(result);
        }

        private System.IAsyncResult OnBeginAuthorize(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userDomainName = ((string)(inValues[0]));
            AuthorizationActionType type = ((AuthorizationActionType)(inValues[1]));
            return this.BeginAuthorize(userDomainName, type, callback, asyncState);
        }

        private object[] OnEndAuthorize(System.IAsyncResult result) {
            string retVal = this.EndAuthorize(result);
            return new object[] {
                    retVal};
        }

        private void OnAuthorizeCompleted(object state) {
            if ((this.AuthorizeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AuthorizeCompleted(this, new AuthorizeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void AuthorizeAsync(string userDomainName, AuthorizationActionType type) {
            this.AuthorizeAsync(userDomainName, type, null);
        }

        public void AuthorizeAsync(string userDomainName, AuthorizationActionType type, object userState) {
            if ((this.onBeginAuthorizeDelegate == null)) {
                this.onBeginAuthorizeDelegate = new BeginOperationDelegate(this.OnBeginAuthorize);
            }
            if ((this.onEndAuthorizeDelegate == null)) {
                this.onEndAuthorizeDelegate = new EndOperationDelegate(this.OnEndAuthorize);
            }
            if ((this.onAuthorizeCompletedDelegate == null)) {
                this.onAuthorizeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAuthorizeCompleted);
            }
            base.InvokeAsync(this.onBeginAuthorizeDelegate, new object[] {
                        userDomainName,
                        type}, this.onEndAuthorizeDelegate, this.onAuthorizeCompletedDelegate, userState);
        }

        public UserInfo GetUserInfo(string token) {
            return base.Channel.GetUserInfo(token);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUserInfo(string token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserInfo(token, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public UserInfo EndGetUserInfo(System.IAsyncResult result) {
            return base.Channel.EndGetUserInfo(result);
        }

        private System.IAsyncResult OnBeginGetUserInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            return this.BeginGetUserInfo(token, callback, asyncState);
        }

        private object[] OnEndGetUserInfo(System.IAsyncResult result) {
            UserInfo retVal = this.EndGetUserInfo(result);
            return new object[] {
                    retVal};
        }

        private void OnGetUserInfoCompleted(object state) {
            if ((this.GetUserInfoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetUserInfoCompleted(this, new GetUserInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetUserInfoAsync(string token) {
            this.GetUserInfoAsync(token, null);
        }

        public void GetUserInfoAsync(string token, object userState) {
            if ((this.onBeginGetUserInfoDelegate == null)) {
                this.onBeginGetUserInfoDelegate = new BeginOperationDelegate(this.OnBeginGetUserInfo);
            }
            if ((this.onEndGetUserInfoDelegate == null)) {
                this.onEndGetUserInfoDelegate = new EndOperationDelegate(this.OnEndGetUserInfo);
            }
            if ((this.onGetUserInfoCompletedDelegate == null)) {
                this.onGetUserInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserInfoDelegate, new object[] {
                        token}, this.onEndGetUserInfoDelegate, this.onGetUserInfoCompletedDelegate, userState);
        }

        public ConfigurationInfo GetConfiguration(string token) {
            return base.Channel.GetConfiguration(token);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfiguration(string token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfiguration(token, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public ConfigurationInfo EndGetConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetConfiguration(result);
        }

        private System.IAsyncResult OnBeginGetConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            return this.BeginGetConfiguration(token, callback, asyncState);
        }

        private object[] OnEndGetConfiguration(System.IAsyncResult result) {
            ConfigurationInfo retVal = this.EndGetConfiguration(result);
            return new object[] {
                    retVal};
        }

        private void OnGetConfigurationCompleted(object state) {
            if ((this.GetConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetConfigurationCompleted(this, new GetConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetConfigurationAsync(string token) {
            this.GetConfigurationAsync(token, null);
        }

        public void GetConfigurationAsync(string token, object userState) {
            if ((this.onBeginGetConfigurationDelegate == null)) {
                this.onBeginGetConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetConfiguration);
            }
            if ((this.onEndGetConfigurationDelegate == null)) {
                this.onEndGetConfigurationDelegate = new EndOperationDelegate(this.OnEndGetConfiguration);
            }
            if ((this.onGetConfigurationCompletedDelegate == null)) {
                this.onGetConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetConfigurationDelegate, new object[] {
                        token}, this.onEndGetConfigurationDelegate, this.onGetConfigurationCompletedDelegate, userState);
        }

        public RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds) {
            return base.Channel.GetConfigurationRecorders(token, recorderIds);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfigurationRecorders(string token, System.Guid[] recorderIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfigurationRecorders(token, recorderIds, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public RecorderInfo[] EndGetConfigurationRecorders(System.IAsyncResult result) {
            return base.Channel.EndGetConfigurationRecorders(result);
        }

        private System.IAsyncResult OnBeginGetConfigurationRecorders(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid[] recorderIds = ((System.Guid[])(inValues[1]));
            return this.BeginGetConfigurationRecorders(token, recorderIds, callback, asyncState);
        }

        private object[] OnEndGetConfigurationRecorders(System.IAsyncResult result) {
            RecorderInfo[] retVal = this.EndGetConfigurationRecorders(result);
            return new object[] {
                    retVal};
        }
    }
}
