/*
 * Exposes two PACSPort service operations on the client, each in synchronous, Begin/End and, for
 * GetServiceCapabilities, event-based asynchronous form. Every call ends at base.Channel, the WCF
 * proxy that sends the request. GetAccessPointInfoList has message-typed explicit PACSPort
 * implementations, and public overloads that build the request from Limit and StartReference and
 * split the response into an out array and a returned string. The event-based path runs through
 * ClientBase.InvokeAsync, which uses the begin delegate, end delegate and completion callback that
 * are cached in fields on first use.
 */
#pragma warning disable 1591

// The PACSPort client's GetServiceCapabilities and GetAccessPointInfoList operations and completion
// events, which the other pieces of PACSPortClient call (OnEndGetAccessPointInfoList, the
// GetServiceCapabilities delegates and event, the completed handlers) without holding them.
namespace VideoOS.PriteTia.Communication.Pacs {
    
    public partial class PACSPortClient {
        
        // The completion events that the client's other pieces raise and declare nowhere.
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableCredentialCompleted;
        /// <summary>
        /// Each event fires only for handlers attached before the matching completion callback
        /// runs.
        /// </summary>
        public event System.EventHandler<GetAccessProfileCompletedEventArgs> GetAccessProfileCompleted;
        public event System.EventHandler<GetAccessProfileInfoCompletedEventArgs> GetAccessProfileInfoCompleted;
        public event System.EventHandler<GetAccessProfileInfoListCompletedEventArgs> GetAccessProfileInfoListCompleted;
        public event System.EventHandler<GetAccessProfileListCompletedEventArgs> GetAccessProfileListCompleted;
        public event System.EventHandler<GetAuthenticationProfileCompletedEventArgs> GetAuthenticationProfileCompleted;
        public event System.EventHandler<GetAuthenticationProfileInfoCompletedEventArgs> GetAuthenticationProfileInfoCompleted;
        public event System.EventHandler<GetAuthenticationProfileInfoListCompletedEventArgs> GetAuthenticationProfileInfoListCompleted;
        public event System.EventHandler<GetAuthenticationProfileListCompletedEventArgs> GetAuthenticationProfileListCompleted;
        public event System.EventHandler<GetCredentialCompletedEventArgs> GetCredentialCompleted;
        public event System.EventHandler<GetCredentialListCompletedEventArgs> GetCredentialListCompleted;
        public event System.EventHandler<GetIdMatchOperatorsCompletedEventArgs> GetIdMatchOperatorsCompleted;
        public event System.EventHandler<GetRuleOperatorsCompletedEventArgs> GetRuleOperatorsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAccessProfileCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAuthenticationProfileCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveCredentialCompleted;
        public event System.EventHandler<SetAccessProfileCompletedEventArgs> SetAccessProfileCompleted;
        public event System.EventHandler<SetAuthenticationProfileCompletedEventArgs> SetAuthenticationProfileCompleted;
        public event System.EventHandler<SetCredentialCompletedEventArgs> SetCredentialCompleted;
        
        /// <summary>
        /// Blocks until the service replies, and any channel fault surfaces here as an exception.
        /// </summary>
        public ServiceCapabilities GetServiceCapabilities() {
            return base.Channel.GetServiceCapabilities();
        }
        
        /// <summary>
        /// Advanced browsability hides these Begin/End members from default IntelliSense lists, so
        /// callers are steered toward the simpler forms.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServiceCapabilities(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ServiceCapabilities EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        /// <summary>
        /// Adapts the operation to BeginOperationDelegate's signature; inValues is ignored because
        /// the operation takes no input.
        /// </summary>
        private System.IAsyncResult OnBeginGetServiceCapabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetServiceCapabilities(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single result so InvokeAsync can carry it as Results. For example, the
        /// returned capabilities become element 0 of a one-element array, which the completed event
        /// args read back.
        /// </summary>
        private object[] OnEndGetServiceCapabilities(System.IAsyncResult result) {
            ServiceCapabilities retVal = this.EndGetServiceCapabilities(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync calls this through the captured synchronization context, so handlers run
        /// there, for example on a UI thread. The state is cast to InvokeAsyncCompletedEventArgs,
        /// whose results, error, cancel flag and user state are copied into the typed args.
        /// </summary>
        private void OnGetServiceCapabilitiesCompleted(object state) {
            if ((this.GetServiceCapabilitiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServiceCapabilitiesCompleted(this, new GetServiceCapabilitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServiceCapabilitiesAsync() {
            this.GetServiceCapabilitiesAsync(null);
        }
        
        /// <summary>
        /// Each delegate is built once and reused, so repeated calls allocate no new delegates.
        /// </summary>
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
            // Null is passed as inValues because OnBeginGetServiceCapabilities reads no inputs;
            // userState is returned unchanged in the completed args so callers can tell
            // overlapping calls apart.
            base.InvokeAsync(this.onBeginGetServiceCapabilitiesDelegate, null, this.onEndGetServiceCapabilitiesDelegate, this.onGetServiceCapabilitiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// An explicit interface member, reachable only through a PACSPort reference, that sends
        /// the whole request message unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessPointInfoListResponse PACSPort.GetAccessPointInfoList(GetAccessPointInfoListRequest request) {
            return base.Channel.GetAccessPointInfoList(request);
        }
        
        /// <summary>
        /// Returns the response's NextStartReference and outputs its AccessPointInfo array. With
        /// Limit 10 and a StartReference, one round trip yields up to the page the service sends
        /// plus the string paired with StartReference for the next request.
        /// </summary>
        public string GetAccessPointInfoList(int Limit, string StartReference, out AccessPointInfo[] AccessPointInfo) {
            GetAccessPointInfoListRequest inValue = new GetAccessPointInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            // The cast is required to reach the explicit message-typed implementation; calling
            // this overload's own name would not resolve to it.
            GetAccessPointInfoListResponse retVal = ((PACSPort)(this)).GetAccessPointInfoList(inValue);
            AccessPointInfo = retVal.AccessPointInfo;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessPointInfoList(GetAccessPointInfoListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessPointInfoList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the synchronous overload; pass the returned IAsyncResult to
        /// EndGetAccessPointInfoList to obtain the result.
        /// </summary>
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
        
        /// <summary>
        /// Blocks if the operation is still pending, rethrows any fault raised while it ran, and
        /// then unpacks the response just as the synchronous overload does.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAccessPointInfoList(System.IAsyncResult result, out AccessPointInfo[] AccessPointInfo) {
            GetAccessPointInfoListResponse retVal = ((PACSPort)(this)).EndGetAccessPointInfoList(result);
            AccessPointInfo = retVal.AccessPointInfo;
            return retVal.NextStartReference;
        }
    }
}
