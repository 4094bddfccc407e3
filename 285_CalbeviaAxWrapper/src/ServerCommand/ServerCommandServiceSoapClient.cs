namespace Calbevia.AxWrapper.ServerCommand {
    
    /// <summary>
    /// The client of the server command service reference, with the operations that the session
    /// calls: Login (blocking, Begin/End and event-based) and GetConfiguration, GetProductInfo.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class ServerCommandServiceSoapClient : System.ServiceModel.ClientBase<ServerCommandServiceSoap> {
        
        private System.ServiceModel.ClientBase<ServerCommandServiceSoap>.BeginOperationDelegate onBeginLoginDelegate;
        
        private System.ServiceModel.ClientBase<ServerCommandServiceSoap>.EndOperationDelegate onEndLoginDelegate;
        
        private System.Threading.SendOrPostCallback onLoginCompletedDelegate;
        
        public event System.EventHandler<LoginCompletedEventArgs> LoginCompleted;
        
        public ServerCommandServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public GetProductInfoResponse GetProductInfo(GetProductInfoRequest request) {
            return base.Channel.GetProductInfo(request);
        }
        
        public LoginResponse Login(LoginRequest request) {
            return base.Channel.Login(request);
        }
        
        public System.IAsyncResult BeginLogin(LoginRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogin(request, callback, asyncState);
        }
        
        public LoginResponse EndLogin(System.IAsyncResult result) {
            return base.Channel.EndLogin(result);
        }
        
        private System.IAsyncResult OnBeginLogin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LoginRequest request = ((LoginRequest)(inValues[0]));
            return this.BeginLogin(request, callback, asyncState);
        }
        
        private object[] OnEndLogin(System.IAsyncResult result) {
            LoginResponse retVal = this.EndLogin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoginCompleted(object state) {
            if ((this.LoginCompleted != null)) {
                System.ServiceModel.ClientBase<ServerCommandServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ServerCommandServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoginCompleted(this, new LoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoginAsync(LoginRequest request, object userState) {
            if ((this.onBeginLoginDelegate == null)) {
                this.onBeginLoginDelegate = new System.ServiceModel.ClientBase<ServerCommandServiceSoap>.BeginOperationDelegate(this.OnBeginLogin);
            }
            if ((this.onEndLoginDelegate == null)) {
                this.onEndLoginDelegate = new System.ServiceModel.ClientBase<ServerCommandServiceSoap>.EndOperationDelegate(this.OnEndLogin);
            }
            if ((this.onLoginCompletedDelegate == null)) {
                this.onLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginCompleted);
            }
            base.InvokeAsync(this.onBeginLoginDelegate, new object[] {
                        request}, this.onEndLoginDelegate, this.onLoginCompletedDelegate, userState);
        }
        
        public GetConfigurationResponse GetConfiguration(GetConfigurationRequest request) {
            return base.Channel.GetConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetConfiguration(GetConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfiguration(request, callback, asyncState);
        }
        
        public GetConfigurationResponse EndGetConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetConfiguration(result);
        }
    }
}
