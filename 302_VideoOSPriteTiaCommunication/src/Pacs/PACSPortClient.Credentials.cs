#pragma warning disable 1591

namespace VideoOS.PriteTia.Communication.Pacs {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort {
        
        public string GetCredentialInfoList(int Limit, string StartReference, out CredentialInfo[] CredentialInfo) {
            GetCredentialInfoListRequest inValue = new GetCredentialInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetCredentialInfoListResponse retVal = ((PACSPort)(this)).GetCredentialInfoList(inValue);
            CredentialInfo = retVal.CredentialInfo;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetCredentialInfoList(GetCredentialInfoListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCredentialInfoList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCredentialInfoList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetCredentialInfoListRequest inValue = new GetCredentialInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetCredentialInfoList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialInfoListResponse PACSPort.EndGetCredentialInfoList(System.IAsyncResult result) {
            return base.Channel.EndGetCredentialInfoList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetCredentialInfoList(System.IAsyncResult result, out CredentialInfo[] CredentialInfo) {
            GetCredentialInfoListResponse retVal = ((PACSPort)(this)).EndGetCredentialInfoList(result);
            CredentialInfo = retVal.CredentialInfo;
            return retVal.NextStartReference;
        }
        
        private System.IAsyncResult OnBeginGetCredentialInfoList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetCredentialInfoList(Limit, StartReference, callback, asyncState);
        }
        
        private object[] OnEndGetCredentialInfoList(System.IAsyncResult result) {
            CredentialInfo[] _CredentialInfo = this.GetDefaultValueForInitialization<CredentialInfo[]>();
            string retVal = this.EndGetCredentialInfoList(result, out _CredentialInfo);
            return new object[] {
                    _CredentialInfo,
                    retVal};
        }
        
        private void OnGetCredentialInfoListCompleted(object state) {
            if ((this.GetCredentialInfoListCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCredentialInfoListCompleted(this, new GetCredentialInfoListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCredentialInfoListAsync(int Limit, string StartReference) {
            this.GetCredentialInfoListAsync(Limit, StartReference, null);
        }
        
        public void GetCredentialInfoListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetCredentialInfoListDelegate == null)) {
                this.onBeginGetCredentialInfoListDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetCredentialInfoList);
            }
            if ((this.onEndGetCredentialInfoListDelegate == null)) {
                this.onEndGetCredentialInfoListDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetCredentialInfoList);
            }
            if ((this.onGetCredentialInfoListCompletedDelegate == null)) {
                this.onGetCredentialInfoListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCredentialInfoListCompleted);
            }
            base.InvokeAsync(this.onBeginGetCredentialInfoListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetCredentialInfoListDelegate, this.onGetCredentialInfoListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialInfoResponse PACSPort.GetCredentialInfo(GetCredentialInfoRequest request) {
            return base.Channel.GetCredentialInfo(request);
        }
        
        public CredentialInfo[] GetCredentialInfo(string[] Token) {
            GetCredentialInfoRequest inValue = new GetCredentialInfoRequest();
            inValue.Token = Token;
            GetCredentialInfoResponse retVal = ((PACSPort)(this)).GetCredentialInfo(inValue);
            return retVal.CredentialInfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetCredentialInfo(GetCredentialInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCredentialInfo(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCredentialInfo(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetCredentialInfoRequest inValue = new GetCredentialInfoRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetCredentialInfo(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialInfoResponse PACSPort.EndGetCredentialInfo(System.IAsyncResult result) {
            return base.Channel.EndGetCredentialInfo(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CredentialInfo[] EndGetCredentialInfo(System.IAsyncResult result) {
            GetCredentialInfoResponse retVal = ((PACSPort)(this)).EndGetCredentialInfo(result);
            return retVal.CredentialInfo;
        }
        
        private System.IAsyncResult OnBeginGetCredentialInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetCredentialInfo(Token, callback, asyncState);
        }
        
        private object[] OnEndGetCredentialInfo(System.IAsyncResult result) {
            CredentialInfo[] retVal = this.EndGetCredentialInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCredentialInfoCompleted(object state) {
            if ((this.GetCredentialInfoCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCredentialInfoCompleted(this, new GetCredentialInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCredentialInfoAsync(string[] Token) {
            this.GetCredentialInfoAsync(Token, null);
        }
        
        public void GetCredentialInfoAsync(string[] Token, object userState) {
            if ((this.onBeginGetCredentialInfoDelegate == null)) {
                this.onBeginGetCredentialInfoDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetCredentialInfo);
            }
            if ((this.onEndGetCredentialInfoDelegate == null)) {
                this.onEndGetCredentialInfoDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetCredentialInfo);
            }
            if ((this.onGetCredentialInfoCompletedDelegate == null)) {
                this.onGetCredentialInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCredentialInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetCredentialInfoDelegate, new object[] {
                        Token}, this.onEndGetCredentialInfoDelegate, this.onGetCredentialInfoCompletedDelegate, userState);
        }
        
        public void EnableCredential(string Token) {
            base.Channel.EnableCredential(Token);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEnableCredential(string Token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableCredential(Token, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEnableCredential(System.IAsyncResult result) {
            base.Channel.EndEnableCredential(result);
        }
        
        private System.IAsyncResult OnBeginEnableCredential(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Token = ((string)(inValues[0]));
            return this.BeginEnableCredential(Token, callback, asyncState);
        }
        
        private object[] OnEndEnableCredential(System.IAsyncResult result) {
            this.EndEnableCredential(result);
            return null;
        }
        
        private void OnEnableCredentialCompleted(object state) {
            if ((this.EnableCredentialCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.EnableCredentialCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void EnableCredentialAsync(string Token) {
            this.EnableCredentialAsync(Token, null);
        }
        
        public void EnableCredentialAsync(string Token, object userState) {
            if ((this.onBeginEnableCredentialDelegate == null)) {
                this.onBeginEnableCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginEnableCredential);
            }
            if ((this.onEndEnableCredentialDelegate == null)) {
                this.onEndEnableCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndEnableCredential);
            }
            if ((this.onEnableCredentialCompletedDelegate == null)) {
                this.onEnableCredentialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableCredentialCompleted);
            }
            base.InvokeAsync(this.onBeginEnableCredentialDelegate, new object[] {
                        Token}, this.onEndEnableCredentialDelegate, this.onEnableCredentialCompletedDelegate, userState);
        }
        
        public void DisableCredential(string Token, CredentialStatusEnum Status) {
            base.Channel.DisableCredential(Token, Status);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDisableCredential(string Token, CredentialStatusEnum Status, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisableCredential(Token, Status, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDisableCredential(System.IAsyncResult result) {
            base.Channel.EndDisableCredential(result);
        }
        
        private System.IAsyncResult OnBeginDisableCredential(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Token = ((string)(inValues[0]));
            CredentialStatusEnum Status = ((CredentialStatusEnum)(inValues[1]));
            return this.BeginDisableCredential(Token, Status, callback, asyncState);
        }
        
        private object[] OnEndDisableCredential(System.IAsyncResult result) {
            this.EndDisableCredential(result);
            return null;
        }
        
        private void OnDisableCredentialCompleted(object state) {
            if ((this.DisableCredentialCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.DisableCredentialCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DisableCredentialAsync(string Token, CredentialStatusEnum Status) {
            this.DisableCredentialAsync(Token, Status, null);
        }
        
        public void DisableCredentialAsync(string Token, CredentialStatusEnum Status, object userState) {
            if ((this.onBeginDisableCredentialDelegate == null)) {
                this.onBeginDisableCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginDisableCredential);
            }
            if ((this.onEndDisableCredentialDelegate == null)) {
                this.onEndDisableCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndDisableCredential);
            }
            if ((this.onDisableCredentialCompletedDelegate == null)) {
                this.onDisableCredentialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisableCredentialCompleted);
            }
            base.InvokeAsync(this.onBeginDisableCredentialDelegate, new object[] {
                        Token,
                        Status}, this.onEndDisableCredentialDelegate, this.onDisableCredentialCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialListResponse PACSPort.GetCredentialList(GetCredentialListRequest request) {
            return base.Channel.GetCredentialList(request);
        }
        
        public string GetCredentialList(int Limit, string StartReference, out Credential[] Credential) {
            GetCredentialListRequest inValue = new GetCredentialListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetCredentialListResponse retVal = ((PACSPort)(this)).GetCredentialList(inValue);
            Credential = retVal.Credential;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetCredentialList(GetCredentialListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCredentialList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCredentialList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetCredentialListRequest inValue = new GetCredentialListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetCredentialList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialListResponse PACSPort.EndGetCredentialList(System.IAsyncResult result) {
            return base.Channel.EndGetCredentialList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetCredentialList(System.IAsyncResult result, out Credential[] Credential) {
            GetCredentialListResponse retVal = ((PACSPort)(this)).EndGetCredentialList(result);
            Credential = retVal.Credential;
            return retVal.NextStartReference;
        }
        
        private System.IAsyncResult OnBeginGetCredentialList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetCredentialList(Limit, StartReference, callback, asyncState);
        }
        
        private object[] OnEndGetCredentialList(System.IAsyncResult result) {
            Credential[] _Credential = this.GetDefaultValueForInitialization<Credential[]>();
            string retVal = this.EndGetCredentialList(result, out _Credential);
            return new object[] {
                    _Credential,
                    retVal};
        }
        
        private void OnGetCredentialListCompleted(object state) {
            if ((this.GetCredentialListCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCredentialListCompleted(this, new GetCredentialListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCredentialListAsync(int Limit, string StartReference) {
            this.GetCredentialListAsync(Limit, StartReference, null);
        }
        
        public void GetCredentialListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetCredentialListDelegate == null)) {
                this.onBeginGetCredentialListDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetCredentialList);
            }
            if ((this.onEndGetCredentialListDelegate == null)) {
                this.onEndGetCredentialListDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetCredentialList);
            }
            if ((this.onGetCredentialListCompletedDelegate == null)) {
                this.onGetCredentialListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCredentialListCompleted);
            }
            base.InvokeAsync(this.onBeginGetCredentialListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetCredentialListDelegate, this.onGetCredentialListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialResponse PACSPort.GetCredential(GetCredentialRequest request) {
            return base.Channel.GetCredential(request);
        }
        
        public Credential[] GetCredential(string[] Token) {
            GetCredentialRequest inValue = new GetCredentialRequest();
            inValue.Token = Token;
            GetCredentialResponse retVal = ((PACSPort)(this)).GetCredential(inValue);
            return retVal.Credential;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetCredential(GetCredentialRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCredential(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCredential(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetCredentialRequest inValue = new GetCredentialRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetCredential(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCredentialResponse PACSPort.EndGetCredential(System.IAsyncResult result) {
            return base.Channel.EndGetCredential(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Credential[] EndGetCredential(System.IAsyncResult result) {
            GetCredentialResponse retVal = ((PACSPort)(this)).EndGetCredential(result);
            return retVal.Credential;
        }
        
        private System.IAsyncResult OnBeginGetCredential(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetCredential(Token, callback, asyncState);
        }
        
        private object[] OnEndGetCredential(System.IAsyncResult result) {
            Credential[] retVal = this.EndGetCredential(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCredentialCompleted(object state) {
            if ((this.GetCredentialCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCredentialCompleted(this, new GetCredentialCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCredentialAsync(string[] Token) {
            this.GetCredentialAsync(Token, null);
        }
        
        public void GetCredentialAsync(string[] Token, object userState) {
            if ((this.onBeginGetCredentialDelegate == null)) {
                this.onBeginGetCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetCredential);
            }
            if ((this.onEndGetCredentialDelegate == null)) {
                this.onEndGetCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetCredential);
            }
            if ((this.onGetCredentialCompletedDelegate == null)) {
                this.onGetCredentialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCredentialCompleted);
            }
            base.InvokeAsync(this.onBeginGetCredentialDelegate, new object[] {
                        Token}, this.onEndGetCredentialDelegate, this.onGetCredentialCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCredentialResponse PACSPort.SetCredential(SetCredentialRequest request) {
            return base.Channel.SetCredential(request);
        }
        
        public string[] SetCredential(Credential[] Credential) {
            SetCredentialRequest inValue = new SetCredentialRequest();
            inValue.Credential = Credential;
            SetCredentialResponse retVal = ((PACSPort)(this)).SetCredential(inValue);
            return retVal.Token;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginSetCredential(SetCredentialRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCredential(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCredential(Credential[] Credential, System.AsyncCallback callback, object asyncState) {
            SetCredentialRequest inValue = new SetCredentialRequest();
            inValue.Credential = Credential;
            return ((PACSPort)(this)).BeginSetCredential(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCredentialResponse PACSPort.EndSetCredential(System.IAsyncResult result) {
            return base.Channel.EndSetCredential(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetCredential(System.IAsyncResult result) {
            SetCredentialResponse retVal = ((PACSPort)(this)).EndSetCredential(result);
            return retVal.Token;
        }
        
        private System.IAsyncResult OnBeginSetCredential(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Credential[] Credential = ((Credential[])(inValues[0]));
            return this.BeginSetCredential(Credential, callback, asyncState);
        }
        
        private object[] OnEndSetCredential(System.IAsyncResult result) {
            string[] retVal = this.EndSetCredential(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetCredentialCompleted(object state) {
            if ((this.SetCredentialCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCredentialCompleted(this, new SetCredentialCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetCredentialAsync(Credential[] Credential) {
            this.SetCredentialAsync(Credential, null);
        }
        
        public void SetCredentialAsync(Credential[] Credential, object userState) {
            if ((this.onBeginSetCredentialDelegate == null)) {
                this.onBeginSetCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginSetCredential);
            }
            if ((this.onEndSetCredentialDelegate == null)) {
                this.onEndSetCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndSetCredential);
            }
            if ((this.onSetCredentialCompletedDelegate == null)) {
                this.onSetCredentialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCredentialCompleted);
            }
            base.InvokeAsync(this.onBeginSetCredentialDelegate, new object[] {
                        Credential}, this.onEndSetCredentialDelegate, this.onSetCredentialCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveCredentialResponse PACSPort.RemoveCredential(RemoveCredentialRequest request) {
            return base.Channel.RemoveCredential(request);
        }
        
        public void RemoveCredential(string[] Token) {
            RemoveCredentialRequest inValue = new RemoveCredentialRequest();
            inValue.Token = Token;
            RemoveCredentialResponse retVal = ((PACSPort)(this)).RemoveCredential(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginRemoveCredential(RemoveCredentialRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveCredential(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveCredential(string[] Token, System.AsyncCallback callback, object asyncState) {
            RemoveCredentialRequest inValue = new RemoveCredentialRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginRemoveCredential(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveCredentialResponse PACSPort.EndRemoveCredential(System.IAsyncResult result) {
            return base.Channel.EndRemoveCredential(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveCredential(System.IAsyncResult result) {
            RemoveCredentialResponse retVal = ((PACSPort)(this)).EndRemoveCredential(result);
        }
        
        private System.IAsyncResult OnBeginRemoveCredential(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveCredential(Token, callback, asyncState);
        }
        
        private object[] OnEndRemoveCredential(System.IAsyncResult result) {
            this.EndRemoveCredential(result);
            return null;
        }
        
        private void OnRemoveCredentialCompleted(object state) {
            if ((this.RemoveCredentialCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveCredentialCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveCredentialAsync(string[] Token) {
            this.RemoveCredentialAsync(Token, null);
        }
        
        public void RemoveCredentialAsync(string[] Token, object userState) {
            if ((this.onBeginRemoveCredentialDelegate == null)) {
                this.onBeginRemoveCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginRemoveCredential);
            }
            if ((this.onEndRemoveCredentialDelegate == null)) {
                this.onEndRemoveCredentialDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndRemoveCredential);
            }
            if ((this.onRemoveCredentialCompletedDelegate == null)) {
                this.onRemoveCredentialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveCredentialCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveCredentialDelegate, new object[] {
                        Token}, this.onEndRemoveCredentialDelegate, this.onRemoveCredentialCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileInfoListResponse PACSPort.GetAccessProfileInfoList(GetAccessProfileInfoListRequest request) {
            return base.Channel.GetAccessProfileInfoList(request);
        }
        
        public string GetAccessProfileInfoList(int Limit, string StartReference, out AccessProfileInfo[] AccessProfileInfo) {
            GetAccessProfileInfoListRequest inValue = new GetAccessProfileInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetAccessProfileInfoListResponse retVal = ((PACSPort)(this)).GetAccessProfileInfoList(inValue);
            AccessProfileInfo = retVal.AccessProfileInfo;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessProfileInfoList(GetAccessProfileInfoListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessProfileInfoList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessProfileInfoList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetAccessProfileInfoListRequest inValue = new GetAccessProfileInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetAccessProfileInfoList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileInfoListResponse PACSPort.EndGetAccessProfileInfoList(System.IAsyncResult result) {
            return base.Channel.EndGetAccessProfileInfoList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAccessProfileInfoList(System.IAsyncResult result, out AccessProfileInfo[] AccessProfileInfo) {
            GetAccessProfileInfoListResponse retVal = ((PACSPort)(this)).EndGetAccessProfileInfoList(result);
            AccessProfileInfo = retVal.AccessProfileInfo;
            return retVal.NextStartReference;
        }
        
        private System.IAsyncResult OnBeginGetAccessProfileInfoList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAccessProfileInfoList(Limit, StartReference, callback, asyncState);
        }
        
        private object[] OnEndGetAccessProfileInfoList(System.IAsyncResult result) {
            AccessProfileInfo[] _AccessProfileInfo = this.GetDefaultValueForInitialization<AccessProfileInfo[]>();
            string retVal = this.EndGetAccessProfileInfoList(result, out _AccessProfileInfo);
            return new object[] {
                    _AccessProfileInfo,
                    retVal};
        }
        
        private void OnGetAccessProfileInfoListCompleted(object state) {
            if ((this.GetAccessProfileInfoListCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessProfileInfoListCompleted(this, new GetAccessProfileInfoListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAccessProfileInfoListAsync(int Limit, string StartReference) {
            this.GetAccessProfileInfoListAsync(Limit, StartReference, null);
        }
        
        public void GetAccessProfileInfoListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetAccessProfileInfoListDelegate == null)) {
                this.onBeginGetAccessProfileInfoListDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetAccessProfileInfoList);
            }
            if ((this.onEndGetAccessProfileInfoListDelegate == null)) {
                this.onEndGetAccessProfileInfoListDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetAccessProfileInfoList);
            }
            if ((this.onGetAccessProfileInfoListCompletedDelegate == null)) {
                this.onGetAccessProfileInfoListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessProfileInfoListCompleted);
            }
            base.InvokeAsync(this.onBeginGetAccessProfileInfoListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAccessProfileInfoListDelegate, this.onGetAccessProfileInfoListCompletedDelegate, userState);
        }
    }
}
#pragma warning restore 1591
