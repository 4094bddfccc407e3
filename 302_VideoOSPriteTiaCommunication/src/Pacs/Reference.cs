namespace VideoOS.PriteTia.Communication.Pacs {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.ServiceModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorInfoList", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    public partial class GetDoorInfoListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=1)]
        public string StartReference;
        
        /// <remarks/>
        public GetDoorInfoListRequest() {
        }
        
        /// <remarks/>
        public GetDoorInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    public partial class GetDoorInfoListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.Xml.Serialization.XmlElementAttribute("DoorInfo")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=1)]
        public DoorInfo[] DoorInfo;
        
        /// <remarks/>
        public GetDoorInfoListResponse() {
        }
        
        /// <remarks/>
        public GetDoorInfoListResponse(string NextStartReference, DoorInfo[] DoorInfo) {
            this.NextStartReference = NextStartReference;
            this.DoorInfo = DoorInfo;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorInfo", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    public partial class GetDoorInfoRequest {
        
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public string[] Token;
        
        /// <remarks/>
        public GetDoorInfoRequest() {
        }
        
        /// <remarks/>
        public GetDoorInfoRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorInfoResponse", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    public partial class GetDoorInfoResponse {
        
        [System.Xml.Serialization.XmlElementAttribute("DoorInfo")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public DoorInfo[] DoorInfo;
        
        /// <remarks/>
        public GetDoorInfoResponse() {
        }
        
        /// <remarks/>
        public GetDoorInfoResponse(DoorInfo[] DoorInfo) {
            this.DoorInfo = DoorInfo;
        }
    }

    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort {
        
        private object[] OnEndGetAuthenticationProfileList(System.IAsyncResult result) {
            AuthenticationProfile[] AuthenticationProfile = this.GetDefaultValueForInitialization<AuthenticationProfile[]>();
            string NextStartReference = this.EndGetAuthenticationProfileList(result, out AuthenticationProfile);
            return new object[] {
                    AuthenticationProfile,
                    NextStartReference};
        }
        
        private void OnGetAuthenticationProfileListCompleted(object state) {
            if ((this.GetAuthenticationProfileListCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAuthenticationProfileListCompleted(this, new GetAuthenticationProfileListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAuthenticationProfileListAsync(int Limit, string StartReference) {
            this.GetAuthenticationProfileListAsync(Limit, StartReference, null);
        }
        
        public void GetAuthenticationProfileListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetAuthenticationProfileListDelegate == null)) {
                this.onBeginGetAuthenticationProfileListDelegate = new BeginOperationDelegate(this.OnBeginGetAuthenticationProfileList);
            }
            if ((this.onEndGetAuthenticationProfileListDelegate == null)) {
                this.onEndGetAuthenticationProfileListDelegate = new EndOperationDelegate(this.OnEndGetAuthenticationProfileList);
            }
            if ((this.onGetAuthenticationProfileListCompletedDelegate == null)) {
                this.onGetAuthenticationProfileListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationProfileListCompleted);
            }
            base.InvokeAsync(this.onBeginGetAuthenticationProfileListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAuthenticationProfileListDelegate, this.onGetAuthenticationProfileListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileResponse PACSPort.GetAuthenticationProfile(GetAuthenticationProfileRequest request) {
            return base.Channel.GetAuthenticationProfile(request);
        }
        
        public AuthenticationProfile[] GetAuthenticationProfile(string[] Token) {
            GetAuthenticationProfileRequest inValue = new GetAuthenticationProfileRequest();
            inValue.Token = Token;
            GetAuthenticationProfileResponse retVal = ((PACSPort)(this)).GetAuthenticationProfile(inValue);
            return retVal.AuthenticationProfile;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAuthenticationProfile(GetAuthenticationProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuthenticationProfile(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAuthenticationProfile(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetAuthenticationProfileRequest inValue = new GetAuthenticationProfileRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetAuthenticationProfile(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileResponse PACSPort.EndGetAuthenticationProfile(System.IAsyncResult result) {
            return base.Channel.EndGetAuthenticationProfile(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AuthenticationProfile[] EndGetAuthenticationProfile(System.IAsyncResult result) {
            GetAuthenticationProfileResponse retVal = ((PACSPort)(this)).EndGetAuthenticationProfile(result);
            return retVal.AuthenticationProfile;
        }
        
        private System.IAsyncResult OnBeginGetAuthenticationProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetAuthenticationProfile(Token, callback, asyncState);
        }
        
        private object[] OnEndGetAuthenticationProfile(System.IAsyncResult result) {
            AuthenticationProfile[] retVal = this.EndGetAuthenticationProfile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAuthenticationProfileCompleted(object state) {
            if ((this.GetAuthenticationProfileCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAuthenticationProfileCompleted(this, new GetAuthenticationProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAuthenticationProfileAsync(string[] Token) {
            this.GetAuthenticationProfileAsync(Token, null);
        }
        
        public void GetAuthenticationProfileAsync(string[] Token, object userState) {
            if ((this.onBeginGetAuthenticationProfileDelegate == null)) {
                this.onBeginGetAuthenticationProfileDelegate = new BeginOperationDelegate(this.OnBeginGetAuthenticationProfile);
            }
            if ((this.onEndGetAuthenticationProfileDelegate == null)) {
                this.onEndGetAuthenticationProfileDelegate = new EndOperationDelegate(this.OnEndGetAuthenticationProfile);
            }
            if ((this.onGetAuthenticationProfileCompletedDelegate == null)) {
                this.onGetAuthenticationProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationProfileCompleted);
            }
            base.InvokeAsync(this.onBeginGetAuthenticationProfileDelegate, new object[] {
                        Token}, this.onEndGetAuthenticationProfileDelegate, this.onGetAuthenticationProfileCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetAuthenticationProfileResponse PACSPort.SetAuthenticationProfile(SetAuthenticationProfileRequest request) {
            return base.Channel.SetAuthenticationProfile(request);
        }
        
        public string[] SetAuthenticationProfile(AuthenticationProfile[] AuthenticationProfile) {
            SetAuthenticationProfileRequest inValue = new SetAuthenticationProfileRequest();
            inValue.AuthenticationProfile = AuthenticationProfile;
            SetAuthenticationProfileResponse retVal = ((PACSPort)(this)).SetAuthenticationProfile(inValue);
            return retVal.Token;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginSetAuthenticationProfile(SetAuthenticationProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAuthenticationProfile(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAuthenticationProfile(AuthenticationProfile[] AuthenticationProfile, System.AsyncCallback callback, object asyncState) {
            SetAuthenticationProfileRequest inValue = new SetAuthenticationProfileRequest();
            inValue.AuthenticationProfile = AuthenticationProfile;
            return ((PACSPort)(this)).BeginSetAuthenticationProfile(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetAuthenticationProfileResponse PACSPort.EndSetAuthenticationProfile(System.IAsyncResult result) {
            return base.Channel.EndSetAuthenticationProfile(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetAuthenticationProfile(System.IAsyncResult result) {
            SetAuthenticationProfileResponse retVal = ((PACSPort)(this)).EndSetAuthenticationProfile(result);
            return retVal.Token;
        }
        
        private System.IAsyncResult OnBeginSetAuthenticationProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AuthenticationProfile[] AuthenticationProfile = ((AuthenticationProfile[])(inValues[0]));
            return this.BeginSetAuthenticationProfile(AuthenticationProfile, callback, asyncState);
        }
        
        private object[] OnEndSetAuthenticationProfile(System.IAsyncResult result) {
            string[] retVal = this.EndSetAuthenticationProfile(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetAuthenticationProfileCompleted(object state) {
            if ((this.SetAuthenticationProfileCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAuthenticationProfileCompleted(this, new SetAuthenticationProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAuthenticationProfileAsync(AuthenticationProfile[] AuthenticationProfile) {
            this.SetAuthenticationProfileAsync(AuthenticationProfile, null);
        }
        
        public void SetAuthenticationProfileAsync(AuthenticationProfile[] AuthenticationProfile, object userState) {
            if ((this.onBeginSetAuthenticationProfileDelegate == null)) {
                this.onBeginSetAuthenticationProfileDelegate = new BeginOperationDelegate(this.OnBeginSetAuthenticationProfile);
            }
            if ((this.onEndSetAuthenticationProfileDelegate == null)) {
                this.onEndSetAuthenticationProfileDelegate = new EndOperationDelegate(this.OnEndSetAuthenticationProfile);
            }
            if ((this.onSetAuthenticationProfileCompletedDelegate == null)) {
                this.onSetAuthenticationProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAuthenticationProfileCompleted);
            }
            base.InvokeAsync(this.onBeginSetAuthenticationProfileDelegate, new object[] {
                        AuthenticationProfile}, this.onEndSetAuthenticationProfileDelegate, this.onSetAuthenticationProfileCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveAuthenticationProfileResponse PACSPort.RemoveAuthenticationProfile(RemoveAuthenticationProfileRequest request) {
            return base.Channel.RemoveAuthenticationProfile(request);
        }
        
        public void RemoveAuthenticationProfile(string[] Token) {
            RemoveAuthenticationProfileRequest inValue = new RemoveAuthenticationProfileRequest();
            inValue.Token = Token;
            ((PACSPort)(this)).RemoveAuthenticationProfile(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginRemoveAuthenticationProfile(RemoveAuthenticationProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveAuthenticationProfile(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveAuthenticationProfile(string[] Token, System.AsyncCallback callback, object asyncState) {
            RemoveAuthenticationProfileRequest inValue = new RemoveAuthenticationProfileRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginRemoveAuthenticationProfile(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveAuthenticationProfileResponse PACSPort.EndRemoveAuthenticationProfile(System.IAsyncResult result) {
            return base.Channel.EndRemoveAuthenticationProfile(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveAuthenticationProfile(System.IAsyncResult result) {
            ((PACSPort)(this)).EndRemoveAuthenticationProfile(result);
        }
        
        private System.IAsyncResult OnBeginRemoveAuthenticationProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveAuthenticationProfile(Token, callback, asyncState);
        }
        
        private object[] OnEndRemoveAuthenticationProfile(System.IAsyncResult result) {
            this.EndRemoveAuthenticationProfile(result);
            return null;
        }
        
        private void OnRemoveAuthenticationProfileCompleted(object state) {
            if ((this.RemoveAuthenticationProfileCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveAuthenticationProfileCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveAuthenticationProfileAsync(string[] Token) {
            this.RemoveAuthenticationProfileAsync(Token, null);
        }
        
        public void RemoveAuthenticationProfileAsync(string[] Token, object userState) {
            if ((this.onBeginRemoveAuthenticationProfileDelegate == null)) {
                this.onBeginRemoveAuthenticationProfileDelegate = new BeginOperationDelegate(this.OnBeginRemoveAuthenticationProfile);
            }
            if ((this.onEndRemoveAuthenticationProfileDelegate == null)) {
                this.onEndRemoveAuthenticationProfileDelegate = new EndOperationDelegate(this.OnEndRemoveAuthenticationProfile);
            }
            if ((this.onRemoveAuthenticationProfileCompletedDelegate == null)) {
                this.onRemoveAuthenticationProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAuthenticationProfileCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveAuthenticationProfileDelegate, new object[] {
                        Token}, this.onEndRemoveAuthenticationProfileDelegate, this.onRemoveAuthenticationProfileCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIdMatchOperatorsResponse PACSPort.GetIdMatchOperators(GetIdMatchOperatorsRequest request) {
            return base.Channel.GetIdMatchOperators(request);
        }
        
        public IdMatchOperator[] GetIdMatchOperators() {
            GetIdMatchOperatorsRequest inValue = new GetIdMatchOperatorsRequest();
            GetIdMatchOperatorsResponse retVal = ((PACSPort)(this)).GetIdMatchOperators(inValue);
            return retVal.IdMatchOperator;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetIdMatchOperators(GetIdMatchOperatorsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIdMatchOperators(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIdMatchOperators(System.AsyncCallback callback, object asyncState) {
            GetIdMatchOperatorsRequest inValue = new GetIdMatchOperatorsRequest();
            return ((PACSPort)(this)).BeginGetIdMatchOperators(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetIdMatchOperatorsResponse PACSPort.EndGetIdMatchOperators(System.IAsyncResult result) {
            return base.Channel.EndGetIdMatchOperators(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public IdMatchOperator[] EndGetIdMatchOperators(System.IAsyncResult result) {
            GetIdMatchOperatorsResponse retVal = ((PACSPort)(this)).EndGetIdMatchOperators(result);
            return retVal.IdMatchOperator;
        }
        
        private System.IAsyncResult OnBeginGetIdMatchOperators(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetIdMatchOperators(callback, asyncState);
        }
        
        private object[] OnEndGetIdMatchOperators(System.IAsyncResult result) {
            IdMatchOperator[] retVal = this.EndGetIdMatchOperators(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetIdMatchOperatorsCompleted(object state) {
            if ((this.GetIdMatchOperatorsCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetIdMatchOperatorsCompleted(this, new GetIdMatchOperatorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetIdMatchOperatorsAsync() {
            this.GetIdMatchOperatorsAsync(null);
        }
        
        public void GetIdMatchOperatorsAsync(object userState) {
            if ((this.onBeginGetIdMatchOperatorsDelegate == null)) {
                this.onBeginGetIdMatchOperatorsDelegate = new BeginOperationDelegate(this.OnBeginGetIdMatchOperators);
            }
            if ((this.onEndGetIdMatchOperatorsDelegate == null)) {
                this.onEndGetIdMatchOperatorsDelegate = new EndOperationDelegate(this.OnEndGetIdMatchOperators);
            }
            if ((this.onGetIdMatchOperatorsCompletedDelegate == null)) {
                this.onGetIdMatchOperatorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIdMatchOperatorsCompleted);
            }
            base.InvokeAsync(this.onBeginGetIdMatchOperatorsDelegate, null, this.onEndGetIdMatchOperatorsDelegate, this.onGetIdMatchOperatorsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRuleOperatorsResponse PACSPort.GetRuleOperators(GetRuleOperatorsRequest request) {
            return base.Channel.GetRuleOperators(request);
        }
        
        public RuleOperator[] GetRuleOperators() {
            GetRuleOperatorsRequest inValue = new GetRuleOperatorsRequest();
            GetRuleOperatorsResponse retVal = ((PACSPort)(this)).GetRuleOperators(inValue);
            return retVal.RuleOperator;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetRuleOperators(GetRuleOperatorsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRuleOperators(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRuleOperators(System.AsyncCallback callback, object asyncState) {
            GetRuleOperatorsRequest inValue = new GetRuleOperatorsRequest();
            return ((PACSPort)(this)).BeginGetRuleOperators(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRuleOperatorsResponse PACSPort.EndGetRuleOperators(System.IAsyncResult result) {
            return base.Channel.EndGetRuleOperators(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RuleOperator[] EndGetRuleOperators(System.IAsyncResult result) {
            GetRuleOperatorsResponse retVal = ((PACSPort)(this)).EndGetRuleOperators(result);
            return retVal.RuleOperator;
        }
        
        private System.IAsyncResult OnBeginGetRuleOperators(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetRuleOperators(callback, asyncState);
        }
        
        private object[] OnEndGetRuleOperators(System.IAsyncResult result) {
            RuleOperator[] retVal = this.EndGetRuleOperators(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRuleOperatorsCompleted(object state) {
            if ((this.GetRuleOperatorsCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRuleOperatorsCompleted(this, new GetRuleOperatorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRuleOperatorsAsync() {
            this.GetRuleOperatorsAsync(null);
        }
        
        public void GetRuleOperatorsAsync(object userState) {
            if ((this.onBeginGetRuleOperatorsDelegate == null)) {
                this.onBeginGetRuleOperatorsDelegate = new BeginOperationDelegate(this.OnBeginGetRuleOperators);
            }
            if ((this.onEndGetRuleOperatorsDelegate == null)) {
                this.onEndGetRuleOperatorsDelegate = new EndOperationDelegate(this.OnEndGetRuleOperators);
            }
            if ((this.onGetRuleOperatorsCompletedDelegate == null)) {
                this.onGetRuleOperatorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRuleOperatorsCompleted);
            }
            base.InvokeAsync(this.onBeginGetRuleOperatorsDelegate, null, this.onEndGetRuleOperatorsDelegate, this.onGetRuleOperatorsCompletedDelegate, userState);
        }
    }
}
