namespace VideoOS.PriteTia.Communication.Pacs {
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ConnectionPortClient : System.ServiceModel.ClientBase<ConnectionPort>, ConnectionPort {
        
        private System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate onBeginGetPeerListDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate onEndGetPeerListDelegate;
        
        private System.Threading.SendOrPostCallback onGetPeerListCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate onBeginAddPeersDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate onEndAddPeersDelegate;
        
        private System.Threading.SendOrPostCallback onAddPeersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate onBeginRemovePeersDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate onEndRemovePeersDelegate;
        
        private System.Threading.SendOrPostCallback onRemovePeersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate onBeginSetStandAloneModeDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate onEndSetStandAloneModeDelegate;
        
        private System.Threading.SendOrPostCallback onSetStandAloneModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate onBeginGetStandAloneModeDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate onEndGetStandAloneModeDelegate;
        
        private System.Threading.SendOrPostCallback onGetStandAloneModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate onBeginLeaveNetworkDelegate;
        
        private System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate onEndLeaveNetworkDelegate;
        
        private System.Threading.SendOrPostCallback onLeaveNetworkCompletedDelegate;
        
        public ConnectionPortClient() {
        }
        
        public ConnectionPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ConnectionPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConnectionPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ConnectionPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetPeerListCompletedEventArgs> GetPeerListCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddPeersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemovePeersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetStandAloneModeCompleted;
        
        public event System.EventHandler<GetStandAloneModeCompletedEventArgs> GetStandAloneModeCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LeaveNetworkCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPeerListResponse ConnectionPort.GetPeerList(GetPeerListRequest request) {
            return base.Channel.GetPeerList(request);
        }
        
        public Peer GetPeerList(out Peer[] Peer) {
            GetPeerListRequest inValue = new GetPeerListRequest();
            GetPeerListResponse retVal = ((ConnectionPort)(this)).GetPeerList(inValue);
            Peer = retVal.Peer;
            return retVal.Self;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ConnectionPort.BeginGetPeerList(GetPeerListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPeerList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPeerList(System.AsyncCallback callback, object asyncState) {
            GetPeerListRequest inValue = new GetPeerListRequest();
            return ((ConnectionPort)(this)).BeginGetPeerList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPeerListResponse ConnectionPort.EndGetPeerList(System.IAsyncResult result) {
            return base.Channel.EndGetPeerList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Peer EndGetPeerList(System.IAsyncResult result, out Peer[] Peer) {
            GetPeerListResponse retVal = ((ConnectionPort)(this)).EndGetPeerList(result);
            Peer = retVal.Peer;
            return retVal.Self;
        }
        
        private System.IAsyncResult OnBeginGetPeerList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetPeerList(callback, asyncState);
        }
        
        private object[] OnEndGetPeerList(System.IAsyncResult result) {
            Peer[] Peer;
            VideoOS.PriteTia.Communication.Pacs.Peer retVal = this.EndGetPeerList(result, out Peer);
            return new object[] {
                    Peer,
                    retVal};
        }
        
        private void OnGetPeerListCompleted(object state) {
            if ((this.GetPeerListCompleted != null)) {
                System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPeerListCompleted(this, new GetPeerListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPeerListAsync() {
            this.GetPeerListAsync(null);
        }
        
        public void GetPeerListAsync(object userState) {
            if ((this.onBeginGetPeerListDelegate == null)) {
                this.onBeginGetPeerListDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate(this.OnBeginGetPeerList);
            }
            if ((this.onEndGetPeerListDelegate == null)) {
                this.onEndGetPeerListDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate(this.OnEndGetPeerList);
            }
            if ((this.onGetPeerListCompletedDelegate == null)) {
                this.onGetPeerListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPeerListCompleted);
            }
            base.InvokeAsync(this.onBeginGetPeerListDelegate, null, this.onEndGetPeerListDelegate, this.onGetPeerListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPeersResponse ConnectionPort.AddPeers(AddPeersRequest request) {
            return base.Channel.AddPeers(request);
        }
        
        public void AddPeers(PeerInfo[] Peer) {
            AddPeersRequest inValue = new AddPeersRequest();
            inValue.Peer = Peer;
            ((ConnectionPort)(this)).AddPeers(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ConnectionPort.BeginAddPeers(AddPeersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddPeers(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddPeers(PeerInfo[] Peer, System.AsyncCallback callback, object asyncState) {
            AddPeersRequest inValue = new AddPeersRequest();
            inValue.Peer = Peer;
            return ((ConnectionPort)(this)).BeginAddPeers(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AddPeersResponse ConnectionPort.EndAddPeers(System.IAsyncResult result) {
            return base.Channel.EndAddPeers(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndAddPeers(System.IAsyncResult result) {
            ((ConnectionPort)(this)).EndAddPeers(result);
        }
        
        private System.IAsyncResult OnBeginAddPeers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VideoOS.PriteTia.Communication.Pacs.PeerInfo[] Peer = ((VideoOS.PriteTia.Communication.Pacs.PeerInfo[])(inValues[0]));
            return this.BeginAddPeers(Peer, callback, asyncState);
        }
        
        private object[] OnEndAddPeers(System.IAsyncResult result) {
            this.EndAddPeers(result);
            return null;
        }
        
        private void OnAddPeersCompleted(object state) {
            if ((this.AddPeersCompleted != null)) {
                System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs)(state));
                this.AddPeersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AddPeersAsync(PeerInfo[] Peer) {
            this.AddPeersAsync(Peer, null);
        }
        
        public void AddPeersAsync(PeerInfo[] Peer, object userState) {
            if ((this.onBeginAddPeersDelegate == null)) {
                this.onBeginAddPeersDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate(this.OnBeginAddPeers);
            }
            if ((this.onEndAddPeersDelegate == null)) {
                this.onEndAddPeersDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate(this.OnEndAddPeers);
            }
            if ((this.onAddPeersCompletedDelegate == null)) {
                this.onAddPeersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddPeersCompleted);
            }
            base.InvokeAsync(this.onBeginAddPeersDelegate, new object[] {
                        Peer}, this.onEndAddPeersDelegate, this.onAddPeersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemovePeersResponse ConnectionPort.RemovePeers(RemovePeersRequest request) {
            return base.Channel.RemovePeers(request);
        }
        
        public void RemovePeers(PeerInfo[] Peer) {
            RemovePeersRequest inValue = new RemovePeersRequest();
            inValue.Peer = Peer;
            ((ConnectionPort)(this)).RemovePeers(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ConnectionPort.BeginRemovePeers(RemovePeersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemovePeers(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemovePeers(PeerInfo[] Peer, System.AsyncCallback callback, object asyncState) {
            RemovePeersRequest inValue = new RemovePeersRequest();
            inValue.Peer = Peer;
            return ((ConnectionPort)(this)).BeginRemovePeers(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemovePeersResponse ConnectionPort.EndRemovePeers(System.IAsyncResult result) {
            return base.Channel.EndRemovePeers(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemovePeers(System.IAsyncResult result) {
            ((ConnectionPort)(this)).EndRemovePeers(result);
        }
        
        private System.IAsyncResult OnBeginRemovePeers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VideoOS.PriteTia.Communication.Pacs.PeerInfo[] Peer = ((VideoOS.PriteTia.Communication.Pacs.PeerInfo[])(inValues[0]));
            return this.BeginRemovePeers(Peer, callback, asyncState);
        }
        
        private object[] OnEndRemovePeers(System.IAsyncResult result) {
            this.EndRemovePeers(result);
            return null;
        }
        
        private void OnRemovePeersCompleted(object state) {
            if ((this.RemovePeersCompleted != null)) {
                System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemovePeersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemovePeersAsync(PeerInfo[] Peer) {
            this.RemovePeersAsync(Peer, null);
        }
        
        public void RemovePeersAsync(PeerInfo[] Peer, object userState) {
            if ((this.onBeginRemovePeersDelegate == null)) {
                this.onBeginRemovePeersDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate(this.OnBeginRemovePeers);
            }
            if ((this.onEndRemovePeersDelegate == null)) {
                this.onEndRemovePeersDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate(this.OnEndRemovePeers);
            }
            if ((this.onRemovePeersCompletedDelegate == null)) {
                this.onRemovePeersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemovePeersCompleted);
            }
            base.InvokeAsync(this.onBeginRemovePeersDelegate, new object[] {
                        Peer}, this.onEndRemovePeersDelegate, this.onRemovePeersCompletedDelegate, userState);
        }
        
        public void SetStandAloneMode(bool StandAlone) {
            base.Channel.SetStandAloneMode(StandAlone);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetStandAloneMode(bool StandAlone, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetStandAloneMode(StandAlone, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSetStandAloneMode(System.IAsyncResult result) {
            base.Channel.EndSetStandAloneMode(result);
        }
        
        private System.IAsyncResult OnBeginSetStandAloneMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            bool StandAlone = ((bool)(inValues[0]));
            return this.BeginSetStandAloneMode(StandAlone, callback, asyncState);
        }
        
        private object[] OnEndSetStandAloneMode(System.IAsyncResult result) {
            this.EndSetStandAloneMode(result);
            return null;
        }
        
        private void OnSetStandAloneModeCompleted(object state) {
            if ((this.SetStandAloneModeCompleted != null)) {
                System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetStandAloneModeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetStandAloneModeAsync(bool StandAlone) {
            this.SetStandAloneModeAsync(StandAlone, null);
        }
        
        public void SetStandAloneModeAsync(bool StandAlone, object userState) {
            if ((this.onBeginSetStandAloneModeDelegate == null)) {
                this.onBeginSetStandAloneModeDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate(this.OnBeginSetStandAloneMode);
            }
            if ((this.onEndSetStandAloneModeDelegate == null)) {
                this.onEndSetStandAloneModeDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate(this.OnEndSetStandAloneMode);
            }
            if ((this.onSetStandAloneModeCompletedDelegate == null)) {
                this.onSetStandAloneModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetStandAloneModeCompleted);
            }
            base.InvokeAsync(this.onBeginSetStandAloneModeDelegate, new object[] {
                        StandAlone}, this.onEndSetStandAloneModeDelegate, this.onSetStandAloneModeCompletedDelegate, userState);
        }
        
        public bool GetStandAloneMode() {
            return base.Channel.GetStandAloneMode();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStandAloneMode(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStandAloneMode(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndGetStandAloneMode(System.IAsyncResult result) {
            return base.Channel.EndGetStandAloneMode(result);
        }
        
        private System.IAsyncResult OnBeginGetStandAloneMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetStandAloneMode(callback, asyncState);
        }
        
        private object[] OnEndGetStandAloneMode(System.IAsyncResult result) {
            bool retVal = this.EndGetStandAloneMode(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStandAloneModeCompleted(object state) {
            if ((this.GetStandAloneModeCompleted != null)) {
                System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStandAloneModeCompleted(this, new GetStandAloneModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStandAloneModeAsync() {
            this.GetStandAloneModeAsync(null);
        }
        
        public void GetStandAloneModeAsync(object userState) {
            if ((this.onBeginGetStandAloneModeDelegate == null)) {
                this.onBeginGetStandAloneModeDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate(this.OnBeginGetStandAloneMode);
            }
            if ((this.onEndGetStandAloneModeDelegate == null)) {
                this.onEndGetStandAloneModeDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate(this.OnEndGetStandAloneMode);
            }
            if ((this.onGetStandAloneModeCompletedDelegate == null)) {
                this.onGetStandAloneModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStandAloneModeCompleted);
            }
            base.InvokeAsync(this.onBeginGetStandAloneModeDelegate, null, this.onEndGetStandAloneModeDelegate, this.onGetStandAloneModeCompletedDelegate, userState);
        }
        
        public void LeaveNetwork() {
            base.Channel.LeaveNetwork();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLeaveNetwork(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLeaveNetwork(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndLeaveNetwork(System.IAsyncResult result) {
            base.Channel.EndLeaveNetwork(result);
        }
        
        private System.IAsyncResult OnBeginLeaveNetwork(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLeaveNetwork(callback, asyncState);
        }
        
        private object[] OnEndLeaveNetwork(System.IAsyncResult result) {
            this.EndLeaveNetwork(result);
            return null;
        }
        
        private void OnLeaveNetworkCompleted(object state) {
            if ((this.LeaveNetworkCompleted != null)) {
                System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ConnectionPort>.InvokeAsyncCompletedEventArgs)(state));
                this.LeaveNetworkCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LeaveNetworkAsync() {
            this.LeaveNetworkAsync(null);
        }
        
        public void LeaveNetworkAsync(object userState) {
            if ((this.onBeginLeaveNetworkDelegate == null)) {
                this.onBeginLeaveNetworkDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.BeginOperationDelegate(this.OnBeginLeaveNetwork);
            }
            if ((this.onEndLeaveNetworkDelegate == null)) {
                this.onEndLeaveNetworkDelegate = new System.ServiceModel.ClientBase<ConnectionPort>.EndOperationDelegate(this.OnEndLeaveNetwork);
            }
            if ((this.onLeaveNetworkCompletedDelegate == null)) {
                this.onLeaveNetworkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLeaveNetworkCompleted);
            }
            base.InvokeAsync(this.onBeginLeaveNetworkDelegate, null, this.onEndLeaveNetworkDelegate, this.onLeaveNetworkCompletedDelegate, userState);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIdPointInfoList", WrapperNamespace="http://www.onvif.org/ver10/idpoint/wsdl", IsWrapped=true)]
    public class GetIdPointInfoListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/idpoint/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/idpoint/wsdl", Order=1)]
        public string StartReference;
        
        public GetIdPointInfoListRequest() {
        }
        
        public GetIdPointInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetIdPointInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/idpoint/wsdl", IsWrapped=true)]
    public class GetIdPointInfoListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/idpoint/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/idpoint/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("IdPointInfo")]
        public IdPointInfo[] IdPointInfo;
        
        public GetIdPointInfoListResponse() {
        }
        
        public GetIdPointInfoListResponse(string NextStartReference, IdPointInfo[] IdPointInfo) {
            this.NextStartReference = NextStartReference;
            this.IdPointInfo = IdPointInfo;
        }
    }
}
