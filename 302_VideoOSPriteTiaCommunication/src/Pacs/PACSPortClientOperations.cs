#pragma warning disable 1591

// The PACSPort client's GetServiceCapabilities and GetAccessPointInfoList operations, which the other
// pieces of PACSPortClient call (OnEndGetAccessPointInfoList, the GetServiceCapabilities delegates
// and event) without holding them.
namespace VideoOS.PriteTia.Communication.Pacs {
    
    public partial class PACSPortClient {
        
        public ServiceCapabilities GetServiceCapabilities() {
            return base.Channel.GetServiceCapabilities();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServiceCapabilities(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServiceCapabilities EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        private System.IAsyncResult OnBeginGetServiceCapabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetServiceCapabilities(callback, asyncState);
        }
        
        private object[] OnEndGetServiceCapabilities(System.IAsyncResult result) {
            ServiceCapabilities retVal = this.EndGetServiceCapabilities(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServiceCapabilitiesCompleted(object state) {
            if ((this.GetServiceCapabilitiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServiceCapabilitiesCompleted(this, new GetServiceCapabilitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServiceCapabilitiesAsync() {
            this.GetServiceCapabilitiesAsync(null);
        }
        
        public void GetServiceCapabilitiesAsync(object userState) {
            if ((this.onBeginGetServiceCapabilitiesDelegate == null)) {
                this.onBeginGetServiceCapabilitiesDelegate = new BeginOperationDelegate(this.OnBeginGetServiceCapabilities);
            }
            if ((this.onEndGetServiceCapabilitiesDelegate == null)) {
                this.onEndGetServiceCapabilitiesDelegate = new EndOperationDelegate(this.OnEndGetServiceCapabilities);
            }
            if ((this.onGetServiceCapabilitiesCompletedDelegate == null)) {
                this.onGetServiceCapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServiceCapabilitiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetServiceCapabilitiesDelegate, null, this.onEndGetServiceCapabilitiesDelegate, this.onGetServiceCapabilitiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessPointInfoListResponse PACSPort.GetAccessPointInfoList(GetAccessPointInfoListRequest request) {
            return base.Channel.GetAccessPointInfoList(request);
        }
        
        public string GetAccessPointInfoList(int Limit, string StartReference, out AccessPointInfo[] AccessPointInfo) {
            GetAccessPointInfoListRequest inValue = new GetAccessPointInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetAccessPointInfoListResponse retVal = ((PACSPort)(this)).GetAccessPointInfoList(inValue);
            AccessPointInfo = retVal.AccessPointInfo;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessPointInfoList(GetAccessPointInfoListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessPointInfoList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessPointInfoList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetAccessPointInfoListRequest inValue = new GetAccessPointInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetAccessPointInfoList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessPointInfoListResponse PACSPort.EndGetAccessPointInfoList(System.IAsyncResult result) {
            return base.Channel.EndGetAccessPointInfoList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAccessPointInfoList(System.IAsyncResult result, out AccessPointInfo[] AccessPointInfo) {
            GetAccessPointInfoListResponse retVal = ((PACSPort)(this)).EndGetAccessPointInfoList(result);
            AccessPointInfo = retVal.AccessPointInfo;
            return retVal.NextStartReference;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetServiceCapabilitiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        public GetServiceCapabilitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        public ServiceCapabilities Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((ServiceCapabilities)(this.results[0]));
            }
        }
    }
}
