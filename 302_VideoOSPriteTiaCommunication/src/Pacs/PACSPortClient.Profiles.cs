/*
 * Wraps the PACSPort service contract for access profiles and authentication profiles, offering
 * each operation three calling styles over one channel. The explicit PACSPort members pass typed
 * request messages straight to base.Channel and return its response messages. The public
 * synchronous and Begin/End members build those request messages from plain arguments, reach the
 * explicit members by casting this to PACSPort, and unwrap the wanted response fields. The
 * ...Async methods give ClientBase.InvokeAsync a begin delegate, an end delegate and a completion
 * callback, each cached in a per-instance field. The On... helpers convert between InvokeAsync's
 * object[] argument and result arrays and the typed methods, then raise the matching ...Completed
 * event; the slot order in those arrays is the only link between the side that packs them and the
 * side that unpacks them.
 */
namespace VideoOS.PriteTia.Communication.Pacs {
    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort {
        
        /// <summary>
        /// Explicit implementation, so it can only be called through a PACSPort reference. It hands
        /// the finished request message to the channel proxy unchanged and returns the proxy's
        /// response message. The Advanced browsable state only hides the member from IntelliSense
        /// by default; it has no effect at run time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileInfoResponse PACSPort.GetAccessProfileInfo(GetAccessProfileInfoRequest request) {
            return base.Channel.GetAccessProfileInfo(request);
        }
        
        /// <summary>
        /// Synchronous form: puts the token array into a new request, sends it through the explicit
        /// member and returns only the AccessProfileInfo array of the response. Token is not
        /// checked, so a null or empty array reaches the service as given. Channel or fault
        /// exceptions pass straight to the caller.
        /// </summary>
        public AccessProfileInfo[] GetAccessProfileInfo(string[] Token) {
            GetAccessProfileInfoRequest inValue = new GetAccessProfileInfoRequest();
            inValue.Token = Token;
            // The cast is needed because the explicit member is not visible on a PACSPortClient
            // reference. Without it, the call would resolve to the public string[] overload and
            // would not compile with a request argument.
            GetAccessProfileInfoResponse retVal = ((PACSPort)(this)).GetAccessProfileInfo(inValue);
            return retVal.AccessProfileInfo;
        }
        
        /// <summary>
        /// Starts the channel's asynchronous call. Callback and asyncState go to the channel
        /// untouched, and the returned IAsyncResult must later be passed to the End member on this
        /// same client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessProfileInfo(GetAccessProfileInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessProfileInfo(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin half of the IAsyncResult pattern, taking plain arguments. It only builds the
        /// request, so each Begin call needs one matching EndGetAccessProfileInfo call with the
        /// IAsyncResult it returns. The result and any failure appear only at that End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessProfileInfo(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetAccessProfileInfoRequest inValue = new GetAccessProfileInfoRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetAccessProfileInfo(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileInfoResponse PACSPort.EndGetAccessProfileInfo(System.IAsyncResult result) {
            return base.Channel.EndGetAccessProfileInfo(result);
        }
        
        /// <summary>
        /// Completes a call started by BeginGetAccessProfileInfo and unwraps the response to its
        /// AccessProfileInfo array. A service fault or transport failure is thrown here, not from
        /// Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AccessProfileInfo[] EndGetAccessProfileInfo(System.IAsyncResult result) {
            GetAccessProfileInfoResponse retVal = ((PACSPort)(this)).EndGetAccessProfileInfo(result);
            return retVal.AccessProfileInfo;
        }
        
        /// <summary>
        /// Begin delegate for InvokeAsync. It receives the object array built in
        /// GetAccessProfileInfoAsync and must read it with the same layout, which here is Token as
        /// the only entry, at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessProfileInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A null entry passes the cast, because null converts to any reference type. An entry
            // of an unrelated type would throw InvalidCastException before any request is built.
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetAccessProfileInfo(Token, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate for InvokeAsync. It finishes the call and wraps the typed result in a
        /// one-element array, which InvokeAsync exposes as Results of the completion arguments. If
        /// EndGetAccessProfileInfo throws, InvokeAsync reports the exception as Error instead of
        /// letting it escape.
        /// </summary>
        private object[] OnEndGetAccessProfileInfo(System.IAsyncResult result) {
            VideoOS.PriteTia.Communication.Pacs.AccessProfileInfo[] retVal = this.EndGetAccessProfileInfo(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback. InvokeAsync runs it through the AsyncOperation it created, which
        /// posts it to the SynchronizationContext captured when the call began, such as a UI
        /// thread. If nobody has subscribed, the result is discarded without notice, and so is any
        /// error.
        /// </summary>
        private void OnGetAccessProfileInfoCompleted(object state) {
            if ((this.GetAccessProfileInfoCompleted != null)) {
                // InvokeAsync always passes its InvokeAsyncCompletedEventArgs as state. Its
                // Results, Error, Cancelled and UserState are copied into the operation-specific
                // argument type that subscribers receive.
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessProfileInfoCompleted(this, new GetAccessProfileInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with no user state. Passing null means overlapping calls cannot be told apart
        /// by UserState in the Completed handler.
        /// </summary>
        public void GetAccessProfileInfoAsync(string[] Token) {
            this.GetAccessProfileInfoAsync(Token, null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns at once and reports through
        /// GetAccessProfileInfoCompleted. Each of the three delegates is created on the first call
        /// and kept in a field, so later calls on the same client reuse it. userState comes back
        /// unchanged as e.UserState.
        /// </summary>
        public void GetAccessProfileInfoAsync(string[] Token, object userState) {
            if ((this.onBeginGetAccessProfileInfoDelegate == null)) {
                this.onBeginGetAccessProfileInfoDelegate = new BeginOperationDelegate(this.OnBeginGetAccessProfileInfo);
            }
            if ((this.onEndGetAccessProfileInfoDelegate == null)) {
                this.onEndGetAccessProfileInfoDelegate = new EndOperationDelegate(this.OnEndGetAccessProfileInfo);
            }
            if ((this.onGetAccessProfileInfoCompletedDelegate == null)) {
                this.onGetAccessProfileInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessProfileInfoCompleted);
            }
            // Token becomes element 0 of the argument array that OnBeginGetAccessProfileInfo
            // unpacks. Adding or reordering entries here needs the same change there.
            base.InvokeAsync(this.onBeginGetAccessProfileInfoDelegate, new object[] {
                        Token}, this.onEndGetAccessProfileInfoDelegate, this.onGetAccessProfileInfoCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the paged list request to the channel unchanged. Both Limit and StartReference
        /// travel inside the request message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileListResponse PACSPort.GetAccessProfileList(GetAccessProfileListRequest request) {
            return base.Channel.GetAccessProfileList(request);
        }
        
        /// <summary>
        /// Paged read. Limit and StartReference go into the request unchecked, the page of
        /// AccessProfile items comes back through the out parameter, and the response's
        /// NextStartReference is the return value. For example, GetAccessProfileList(10, null, out
        /// page) sends Limit 10 with no start reference, and whatever the service puts in both
        /// response fields is handed back.
        /// </summary>
        public string GetAccessProfileList(int Limit, string StartReference, out AccessProfile[] AccessProfile) {
            GetAccessProfileListRequest inValue = new GetAccessProfileListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetAccessProfileListResponse retVal = ((PACSPort)(this)).GetAccessProfileList(inValue);
            // The items and the reference are read from the same response object, so they always
            // belong to one page.
            AccessProfile = retVal.AccessProfile;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessProfileList(GetAccessProfileListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessProfileList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same paged request as the synchronous form. The page and NextStartReference
        /// only become available from EndGetAccessProfileList with the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessProfileList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetAccessProfileListRequest inValue = new GetAccessProfileListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetAccessProfileList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileListResponse PACSPort.EndGetAccessProfileList(System.IAsyncResult result) {
            return base.Channel.EndGetAccessProfileList(result);
        }
        
        /// <summary>
        /// Asynchronous counterpart of the synchronous paged call: the items go to the out
        /// parameter and NextStartReference is the return value. Any failure of the call is thrown
        /// from here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAccessProfileList(System.IAsyncResult result, out AccessProfile[] AccessProfile) {
            GetAccessProfileListResponse retVal = ((PACSPort)(this)).EndGetAccessProfileList(result);
            AccessProfile = retVal.AccessProfile;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Unpacks the two-entry array built by GetAccessProfileListAsync: index 0 holds the boxed
        /// Limit and index 1 holds StartReference.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessProfileList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing needs exactly a boxed int in this slot. A null would throw
            // NullReferenceException, and a boxed long or short would throw InvalidCastException.
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAccessProfileList(Limit, StartReference, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the two outputs for InvokeAsync, with the items at index 0 and NextStartReference
        /// at index 1. This order is what the completion arguments receive as Results, so swapping
        /// the two changes what every reader of Results gets at each index.
        /// </summary>
        private object[] OnEndGetAccessProfileList(System.IAsyncResult result) {
            VideoOS.PriteTia.Communication.Pacs.AccessProfile[] AccessProfile;
            string retVal = this.EndGetAccessProfileList(result, out AccessProfile);
            return new object[] {
                    AccessProfile,
                    retVal};
        }
        
        /// <summary>
        /// Raises GetAccessProfileListCompleted with the two-entry Results array. It does nothing
        /// when there are no subscribers.
        /// </summary>
        private void OnGetAccessProfileListCompleted(object state) {
            if ((this.GetAccessProfileListCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessProfileListCompleted(this, new GetAccessProfileListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAccessProfileListAsync(int Limit, string StartReference) {
            this.GetAccessProfileListAsync(Limit, StartReference, null);
        }
        
        /// <summary>
        /// Event-based paged call. For example, GetAccessProfileListAsync(25, "abc", state) builds
        /// {25, "abc"}, and OnBeginGetAccessProfileList unboxes 25 and reads "abc" to start the
        /// request. The handler later receives the page and the next reference through Results,
        /// with e.UserState equal to state. The delegates are cached on first use, as in the other
        /// Async methods.
        /// </summary>
        public void GetAccessProfileListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetAccessProfileListDelegate == null)) {
                this.onBeginGetAccessProfileListDelegate = new BeginOperationDelegate(this.OnBeginGetAccessProfileList);
            }
            if ((this.onEndGetAccessProfileListDelegate == null)) {
                this.onEndGetAccessProfileListDelegate = new EndOperationDelegate(this.OnEndGetAccessProfileList);
            }
            if ((this.onGetAccessProfileListCompletedDelegate == null)) {
                this.onGetAccessProfileListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessProfileListCompleted);
            }
            // Limit is boxed into the object array here. Its position and that of StartReference
            // must stay in step with the indices read in OnBeginGetAccessProfileList.
            base.InvokeAsync(this.onBeginGetAccessProfileListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAccessProfileListDelegate, this.onGetAccessProfileListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Channel pass-through for reading full access profiles by token.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileResponse PACSPort.GetAccessProfile(GetAccessProfileRequest request) {
            return base.Channel.GetAccessProfile(request);
        }
        
        /// <summary>
        /// Returns full AccessProfile records for the given tokens. It builds the request and
        /// unwraps the response the same way as GetAccessProfileInfo, but reads the response's
        /// AccessProfile array.
        /// </summary>
        public AccessProfile[] GetAccessProfile(string[] Token) {
            GetAccessProfileRequest inValue = new GetAccessProfileRequest();
            inValue.Token = Token;
            GetAccessProfileResponse retVal = ((PACSPort)(this)).GetAccessProfile(inValue);
            return retVal.AccessProfile;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessProfile(GetAccessProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessProfile(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of GetAccessProfile. It needs one matching EndGetAccessProfile call, which is
        /// where the records or any failure appear.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessProfile(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetAccessProfileRequest inValue = new GetAccessProfileRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetAccessProfile(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAccessProfileResponse PACSPort.EndGetAccessProfile(System.IAsyncResult result) {
            return base.Channel.EndGetAccessProfile(result);
        }
        
        /// <summary>
        /// Unwraps the AccessProfile array from the completed response. A fault from the service is
        /// thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AccessProfile[] EndGetAccessProfile(System.IAsyncResult result) {
            GetAccessProfileResponse retVal = ((PACSPort)(this)).EndGetAccessProfile(result);
            return retVal.AccessProfile;
        }
        
        /// <summary>
        /// Single-slot unpacking: Token sits at index 0, matching the array built in
        /// GetAccessProfileAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetAccessProfile(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the record array as the only Results entry. Exceptions from the End call are
        /// turned into Error by InvokeAsync.
        /// </summary>
        private object[] OnEndGetAccessProfile(System.IAsyncResult result) {
            VideoOS.PriteTia.Communication.Pacs.AccessProfile[] retVal = this.EndGetAccessProfile(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetAccessProfileCompleted on the captured context. Like the other completion
        /// callbacks, it discards the outcome when nobody has subscribed.
        /// </summary>
        private void OnGetAccessProfileCompleted(object state) {
            if ((this.GetAccessProfileCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessProfileCompleted(this, new GetAccessProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAccessProfileAsync(string[] Token) {
            this.GetAccessProfileAsync(Token, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use, then starts the call through InvokeAsync with
        /// Token as the single argument. userState is returned as e.UserState.
        /// </summary>
        public void GetAccessProfileAsync(string[] Token, object userState) {
            if ((this.onBeginGetAccessProfileDelegate == null)) {
                this.onBeginGetAccessProfileDelegate = new BeginOperationDelegate(this.OnBeginGetAccessProfile);
            }
            if ((this.onEndGetAccessProfileDelegate == null)) {
                this.onEndGetAccessProfileDelegate = new EndOperationDelegate(this.OnEndGetAccessProfile);
            }
            if ((this.onGetAccessProfileCompletedDelegate == null)) {
                this.onGetAccessProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessProfileCompleted);
            }
            base.InvokeAsync(this.onBeginGetAccessProfileDelegate, new object[] {
                        Token}, this.onEndGetAccessProfileDelegate, this.onGetAccessProfileCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Channel pass-through for the write operation. The response message carries the Token
        /// array that the public overloads return.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetAccessProfileResponse PACSPort.SetAccessProfile(SetAccessProfileRequest request) {
            return base.Channel.SetAccessProfile(request);
        }

        /// <summary>
        /// Sends all given profiles in one request and returns the response's Token array
        /// unchanged. The array is placed in the request as given, with no check for null, empty or
        /// duplicate entries.
        /// </summary>
        public string[] SetAccessProfile(AccessProfile[] AccessProfile) {
            SetAccessProfileRequest inValue = new SetAccessProfileRequest();
            inValue.AccessProfile = AccessProfile;
            SetAccessProfileResponse retVal = ((PACSPort)(this)).SetAccessProfile(inValue);
            return retVal.Token;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginSetAccessProfile(SetAccessProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAccessProfile(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of SetAccessProfile. The tokens come back only from EndSetAccessProfile.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAccessProfile(AccessProfile[] AccessProfile, System.AsyncCallback callback, object asyncState) {
            SetAccessProfileRequest inValue = new SetAccessProfileRequest();
            inValue.AccessProfile = AccessProfile;
            return ((PACSPort)(this)).BeginSetAccessProfile(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetAccessProfileResponse PACSPort.EndSetAccessProfile(System.IAsyncResult result) {
            return base.Channel.EndSetAccessProfile(result);
        }
        
        /// <summary>
        /// Completes the write and returns the Token array from the response. A rejected write
        /// surfaces here as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetAccessProfile(System.IAsyncResult result) {
            SetAccessProfileResponse retVal = ((PACSPort)(this)).EndSetAccessProfile(result);
            return retVal.Token;
        }
        
        /// <summary>
        /// Slot 0 must hold an AccessProfile array or null. Anything else throws
        /// InvalidCastException before a request is built.
        /// </summary>
        private System.IAsyncResult OnBeginSetAccessProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VideoOS.PriteTia.Communication.Pacs.AccessProfile[] AccessProfile = ((VideoOS.PriteTia.Communication.Pacs.AccessProfile[])(inValues[0]));
            return this.BeginSetAccessProfile(AccessProfile, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned token array as the single Results entry for
        /// SetAccessProfileCompleted.
        /// </summary>
        private object[] OnEndSetAccessProfile(System.IAsyncResult result) {
            string[] retVal = this.EndSetAccessProfile(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds SetAccessProfileCompletedEventArgs from the generic completion arguments, but
        /// only when a handler is attached.
        /// </summary>
        private void OnSetAccessProfileCompleted(object state) {
            if ((this.SetAccessProfileCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAccessProfileCompleted(this, new SetAccessProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAccessProfileAsync(AccessProfile[] AccessProfile) {
            this.SetAccessProfileAsync(AccessProfile, null);
        }
        
        /// <summary>
        /// Starts the write through InvokeAsync. The object array holds a reference to the caller's
        /// AccessProfile array, not a copy of it. The delegates are created once and then reused.
        /// </summary>
        public void SetAccessProfileAsync(AccessProfile[] AccessProfile, object userState) {
            if ((this.onBeginSetAccessProfileDelegate == null)) {
                this.onBeginSetAccessProfileDelegate = new BeginOperationDelegate(this.OnBeginSetAccessProfile);
            }
            if ((this.onEndSetAccessProfileDelegate == null)) {
                this.onEndSetAccessProfileDelegate = new EndOperationDelegate(this.OnEndSetAccessProfile);
            }
            if ((this.onSetAccessProfileCompletedDelegate == null)) {
                this.onSetAccessProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAccessProfileCompleted);
            }
            base.InvokeAsync(this.onBeginSetAccessProfileDelegate, new object[] {
                        AccessProfile}, this.onEndSetAccessProfileDelegate, this.onSetAccessProfileCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Channel pass-through for deleting profiles by token.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveAccessProfileResponse PACSPort.RemoveAccessProfile(RemoveAccessProfileRequest request) {
            return base.Channel.RemoveAccessProfile(request);
        }
        
        /// <summary>
        /// Deletes the profiles named by Token. Nothing is returned, so success is shown only by
        /// the method returning without an exception; a service fault or communication failure is
        /// thrown to the caller.
        /// </summary>
        public void RemoveAccessProfile(string[] Token) {
            RemoveAccessProfileRequest inValue = new RemoveAccessProfileRequest();
            inValue.Token = Token;
            RemoveAccessProfileResponse retVal = ((PACSPort)(this)).RemoveAccessProfile(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginRemoveAccessProfile(RemoveAccessProfileRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveAccessProfile(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of the delete. It must be paired with EndRemoveAccessProfile so the outcome
        /// is observed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveAccessProfile(string[] Token, System.AsyncCallback callback, object asyncState) {
            RemoveAccessProfileRequest inValue = new RemoveAccessProfileRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginRemoveAccessProfile(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveAccessProfileResponse PACSPort.EndRemoveAccessProfile(System.IAsyncResult result) {
            return base.Channel.EndRemoveAccessProfile(result);
        }
        
        /// <summary>
        /// Must still be called to finish the operation, because this is where a failed delete
        /// shows up as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveAccessProfile(System.IAsyncResult result) {
            RemoveAccessProfileResponse retVal = ((PACSPort)(this)).EndRemoveAccessProfile(result);
        }
        
        private System.IAsyncResult OnBeginRemoveAccessProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveAccessProfile(Token, callback, asyncState);
        }
        
        /// <summary>
        /// There is no value to pass back, so the result array is null. EndRemoveAccessProfile is
        /// still called so that InvokeAsync can catch a failure and report it as Error.
        /// </summary>
        private object[] OnEndRemoveAccessProfile(System.IAsyncResult result) {
            this.EndRemoveAccessProfile(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs because there are no Results to expose. Handlers
        /// learn whether the delete succeeded only from Error and Cancelled.
        /// </summary>
        private void OnRemoveAccessProfileCompleted(object state) {
            if ((this.RemoveAccessProfileCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveAccessProfileCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveAccessProfileAsync(string[] Token) {
            this.RemoveAccessProfileAsync(Token, null);
        }
        
        /// <summary>
        /// Starts the delete through InvokeAsync with Token at index 0, using delegates created on
        /// the first call and reused after that.
        /// </summary>
        public void RemoveAccessProfileAsync(string[] Token, object userState) {
            if ((this.onBeginRemoveAccessProfileDelegate == null)) {
                this.onBeginRemoveAccessProfileDelegate = new BeginOperationDelegate(this.OnBeginRemoveAccessProfile);
            }
            if ((this.onEndRemoveAccessProfileDelegate == null)) {
                this.onEndRemoveAccessProfileDelegate = new EndOperationDelegate(this.OnEndRemoveAccessProfile);
            }
            if ((this.onRemoveAccessProfileCompletedDelegate == null)) {
                this.onRemoveAccessProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAccessProfileCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveAccessProfileDelegate, new object[] {
                        Token}, this.onEndRemoveAccessProfileDelegate, this.onRemoveAccessProfileCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Channel pass-through for the paged listing of AuthenticationProfileInfo.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileInfoListResponse PACSPort.GetAuthenticationProfileInfoList(GetAuthenticationProfileInfoListRequest request) {
            return base.Channel.GetAuthenticationProfileInfoList(request);
        }
        
        /// <summary>
        /// Paged listing of AuthenticationProfileInfo, with the same Limit, StartReference and
        /// NextStartReference handling as GetAccessProfileList. The items come back through the out
        /// parameter and the reference is the return value.
        /// </summary>
        public string GetAuthenticationProfileInfoList(int Limit, string StartReference, out AuthenticationProfileInfo[] AuthenticationProfileInfo) {
            GetAuthenticationProfileInfoListRequest inValue = new GetAuthenticationProfileInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetAuthenticationProfileInfoListResponse retVal = ((PACSPort)(this)).GetAuthenticationProfileInfoList(inValue);
            AuthenticationProfileInfo = retVal.AuthenticationProfileInfo;
            return retVal.NextStartReference;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAuthenticationProfileInfoList(GetAuthenticationProfileInfoListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuthenticationProfileInfoList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of the paged info listing. The page and the next reference come only from the
        /// matching End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAuthenticationProfileInfoList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetAuthenticationProfileInfoListRequest inValue = new GetAuthenticationProfileInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetAuthenticationProfileInfoList(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileInfoListResponse PACSPort.EndGetAuthenticationProfileInfoList(System.IAsyncResult result) {
            return base.Channel.EndGetAuthenticationProfileInfoList(result);
        }
        
        /// <summary>
        /// Completes the paged info call, assigning the items to the out parameter and returning
        /// NextStartReference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAuthenticationProfileInfoList(System.IAsyncResult result, out AuthenticationProfileInfo[] AuthenticationProfileInfo) {
            GetAuthenticationProfileInfoListResponse retVal = ((PACSPort)(this)).EndGetAuthenticationProfileInfoList(result);
            AuthenticationProfileInfo = retVal.AuthenticationProfileInfo;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Reads the boxed Limit from slot 0 and StartReference from slot 1, the layout built by
        /// GetAuthenticationProfileInfoListAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAuthenticationProfileInfoList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAuthenticationProfileInfoList(Limit, StartReference, callback, asyncState);
        }
        
        /// <summary>
        /// Results layout for this operation: the info items at index 0 and NextStartReference at
        /// index 1.
        /// </summary>
        private object[] OnEndGetAuthenticationProfileInfoList(System.IAsyncResult result) {
            VideoOS.PriteTia.Communication.Pacs.AuthenticationProfileInfo[] AuthenticationProfileInfo;
            string retVal = this.EndGetAuthenticationProfileInfoList(result, out AuthenticationProfileInfo);
            return new object[] {
                    AuthenticationProfileInfo,
                    retVal};
        }
        
        /// <summary>
        /// Raises GetAuthenticationProfileInfoListCompleted when a handler is attached. Otherwise
        /// the page and any error are dropped.
        /// </summary>
        private void OnGetAuthenticationProfileInfoListCompleted(object state) {
            if ((this.GetAuthenticationProfileInfoListCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAuthenticationProfileInfoListCompleted(this, new GetAuthenticationProfileInfoListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAuthenticationProfileInfoListAsync(int Limit, string StartReference) {
            this.GetAuthenticationProfileInfoListAsync(Limit, StartReference, null);
        }
        
        /// <summary>
        /// Packs Limit and StartReference in that order, caches the delegates on first use and
        /// starts the call. Completion arrives later on the context captured here.
        /// </summary>
        public void GetAuthenticationProfileInfoListAsync(int Limit, string StartReference, object userState) {
            if ((this.onBeginGetAuthenticationProfileInfoListDelegate == null)) {
                this.onBeginGetAuthenticationProfileInfoListDelegate = new BeginOperationDelegate(this.OnBeginGetAuthenticationProfileInfoList);
            }
            if ((this.onEndGetAuthenticationProfileInfoListDelegate == null)) {
                this.onEndGetAuthenticationProfileInfoListDelegate = new EndOperationDelegate(this.OnEndGetAuthenticationProfileInfoList);
            }
            if ((this.onGetAuthenticationProfileInfoListCompletedDelegate == null)) {
                this.onGetAuthenticationProfileInfoListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationProfileInfoListCompleted);
            }
            base.InvokeAsync(this.onBeginGetAuthenticationProfileInfoListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAuthenticationProfileInfoListDelegate, this.onGetAuthenticationProfileInfoListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Channel pass-through for reading authentication profile info by token.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileInfoResponse PACSPort.GetAuthenticationProfileInfo(GetAuthenticationProfileInfoRequest request) {
            return base.Channel.GetAuthenticationProfileInfo(request);
        }
        
        /// <summary>
        /// Returns the AuthenticationProfileInfo array for the given tokens. Token is forwarded
        /// unchecked, and exceptions from the channel reach the caller.
        /// </summary>
        public AuthenticationProfileInfo[] GetAuthenticationProfileInfo(string[] Token) {
            GetAuthenticationProfileInfoRequest inValue = new GetAuthenticationProfileInfoRequest();
            inValue.Token = Token;
            GetAuthenticationProfileInfoResponse retVal = ((PACSPort)(this)).GetAuthenticationProfileInfo(inValue);
            return retVal.AuthenticationProfileInfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAuthenticationProfileInfo(GetAuthenticationProfileInfoRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuthenticationProfileInfo(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of GetAuthenticationProfileInfo, to be paired with
        /// EndGetAuthenticationProfileInfo on this client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAuthenticationProfileInfo(string[] Token, System.AsyncCallback callback, object asyncState) {
            GetAuthenticationProfileInfoRequest inValue = new GetAuthenticationProfileInfoRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetAuthenticationProfileInfo(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileInfoResponse PACSPort.EndGetAuthenticationProfileInfo(System.IAsyncResult result) {
            return base.Channel.EndGetAuthenticationProfileInfo(result);
        }
        
        /// <summary>
        /// Unwraps the info array from the completed response. A failure of the call is thrown
        /// here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AuthenticationProfileInfo[] EndGetAuthenticationProfileInfo(System.IAsyncResult result) {
            GetAuthenticationProfileInfoResponse retVal = ((PACSPort)(this)).EndGetAuthenticationProfileInfo(result);
            return retVal.AuthenticationProfileInfo;
        }
        
        /// <summary>
        /// Token is read from index 0, the only slot filled by GetAuthenticationProfileInfoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAuthenticationProfileInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetAuthenticationProfileInfo(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the info array as the single Results entry.
        /// </summary>
        private object[] OnEndGetAuthenticationProfileInfo(System.IAsyncResult result) {
            VideoOS.PriteTia.Communication.Pacs.AuthenticationProfileInfo[] retVal = this.EndGetAuthenticationProfileInfo(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the generic completion arguments into
        /// GetAuthenticationProfileInfoCompletedEventArgs for subscribers. It is skipped when there
        /// are none.
        /// </summary>
        private void OnGetAuthenticationProfileInfoCompleted(object state) {
            if ((this.GetAuthenticationProfileInfoCompleted != null)) {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAuthenticationProfileInfoCompleted(this, new GetAuthenticationProfileInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAuthenticationProfileInfoAsync(string[] Token) {
            this.GetAuthenticationProfileInfoAsync(Token, null);
        }
        
        /// <summary>
        /// Event-based form. It starts the call through InvokeAsync with Token as the only argument
        /// and hands userState back unchanged as e.UserState.
        /// </summary>
        public void GetAuthenticationProfileInfoAsync(string[] Token, object userState) {
            if ((this.onBeginGetAuthenticationProfileInfoDelegate == null)) {
                this.onBeginGetAuthenticationProfileInfoDelegate = new BeginOperationDelegate(this.OnBeginGetAuthenticationProfileInfo);
            }
            if ((this.onEndGetAuthenticationProfileInfoDelegate == null)) {
                this.onEndGetAuthenticationProfileInfoDelegate = new EndOperationDelegate(this.OnEndGetAuthenticationProfileInfo);
            }
            if ((this.onGetAuthenticationProfileInfoCompletedDelegate == null)) {
                this.onGetAuthenticationProfileInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationProfileInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetAuthenticationProfileInfoDelegate, new object[] {
                        Token}, this.onEndGetAuthenticationProfileInfoDelegate, this.onGetAuthenticationProfileInfoCompletedDelegate, userState);
        }

        /// <summary>
        /// Channel pass-through for the paged listing of full authentication profiles.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileListResponse PACSPort.GetAuthenticationProfileList(GetAuthenticationProfileListRequest request) {
            return base.Channel.GetAuthenticationProfileList(request);
        }

        /// <summary>
        /// Paged listing of AuthenticationProfile records. The page comes back through the out
        /// parameter, and the response's NextStartReference is the return value; Limit and
        /// StartReference are sent unchecked.
        /// </summary>
        public string GetAuthenticationProfileList(int Limit, string StartReference, out AuthenticationProfile[] AuthenticationProfile) {
            GetAuthenticationProfileListRequest inValue = new GetAuthenticationProfileListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            GetAuthenticationProfileListResponse retVal = ((PACSPort)(this)).GetAuthenticationProfileList(inValue);
            AuthenticationProfile = retVal.AuthenticationProfile;
            return retVal.NextStartReference;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAuthenticationProfileList(GetAuthenticationProfileListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuthenticationProfileList(request, callback, asyncState);
        }

        /// <summary>
        /// Begin form of the paged authentication profile listing. Its results come only from
        /// EndGetAuthenticationProfileList.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAuthenticationProfileList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState) {
            GetAuthenticationProfileListRequest inValue = new GetAuthenticationProfileListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((PACSPort)(this)).BeginGetAuthenticationProfileList(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAuthenticationProfileListResponse PACSPort.EndGetAuthenticationProfileList(System.IAsyncResult result) {
            return base.Channel.EndGetAuthenticationProfileList(result);
        }

        /// <summary>
        /// Completes the paged call, assigning the records to the out parameter and returning
        /// NextStartReference. Failures are thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAuthenticationProfileList(System.IAsyncResult result, out AuthenticationProfile[] AuthenticationProfile) {
            GetAuthenticationProfileListResponse retVal = ((PACSPort)(this)).EndGetAuthenticationProfileList(result);
            AuthenticationProfile = retVal.AuthenticationProfile;
            return retVal.NextStartReference;
        }

        /// <summary>
        /// Begin delegate for the authentication profile listing. Slot 0 must hold a boxed int
        /// Limit and slot 1 the StartReference string, so whatever packs the argument array for
        /// InvokeAsync must use that layout.
        /// </summary>
        private System.IAsyncResult OnBeginGetAuthenticationProfileList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAuthenticationProfileList(Limit, StartReference, callback, asyncState);
        }
    }
}
