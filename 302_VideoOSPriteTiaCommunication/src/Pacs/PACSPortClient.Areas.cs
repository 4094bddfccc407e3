/*
 * Implements the access point, area and access controller operations of a PACSPort service client,
 * each surfaced in three calling styles over one channel. The synchronous style packs plain
 * arguments into a request message, calls the explicit PACSPort method that forwards to
 * base.Channel, and unpacks the response fields. The Begin/End style does the same packing and
 * unpacking around the channel's asynchronous pair. The event style (…Async plus …Completed) hands
 * the private OnBegin/OnEnd adapters to ClientBase.InvokeAsync, which runs them in that order and
 * then posts an On…Completed callback that raises the public event. The lazily created delegate
 * fields are the only per-client state these members share, and each is reused by every later call
 * of its operation.
 */
namespace VideoOS.PriteTia.Communication.Pacs
{
    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort
    {
        /// <summary>
        /// Starts an access point lookup without blocking; the result arrives later through the
        /// completion callback, and userState is handed back unchanged so a caller can tell
        /// overlapping requests apart.
        /// </summary>
        public void GetAccessPointAsync(string[] Token, object userState)
        {
            // The three delegates are built on the first call only and cached in fields, so
            // repeated calls reuse the same instances instead of allocating new ones each time.
            if ((this.onBeginGetAccessPointDelegate == null))
            {
                this.onBeginGetAccessPointDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetAccessPoint);
            }
            if ((this.onEndGetAccessPointDelegate == null))
            {
                this.onEndGetAccessPointDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetAccessPoint);
            }
            if ((this.onGetAccessPointCompletedDelegate == null))
            {
                this.onGetAccessPointCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessPointCompleted);
            }
            // InvokeAsync calls the begin delegate with this object array, then the end delegate
            // when the channel finishes, then posts the completion delegate through the
            // synchronization context captured at this call, so a UI-thread caller gets the event
            // on its own thread.
            base.InvokeAsync(this.onBeginGetAccessPointDelegate, new object[] {
                        Token}, this.onEndGetAccessPointDelegate, this.onGetAccessPointCompletedDelegate, userState);
        }
        /// <summary>
        /// Explicit interface member: it can only be reached through a PACSPort reference, and it
        /// passes the request message straight to the channel, so any fault or communication
        /// exception from the service propagates unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.SetAccessPointResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.SetAccessPoint(VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest request)
        {
            return base.Channel.SetAccessPoint(request);
        }
        /// <summary>
        /// Synchronous convenience form: wraps the array in a SetAccessPointRequest and returns
        /// only the Token array from the response, hiding the message types from callers.
        /// </summary>
        public string[] SetAccessPoint(VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest inValue = new VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest();
            inValue.AccessPoint = AccessPoint;
            // The cast to PACSPort is required because the message-based overload is an explicit
            // interface implementation; without it, overload resolution would only see the public
            // array-based SetAccessPoint and the call would not compile.
            VideoOS.PriteTia.Communication.Pacs.SetAccessPointResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).SetAccessPoint(inValue);
            // If the service returns no tokens, whatever the response holds (possibly null) is
            // passed through as is; no empty array is substituted.
            return retVal.Token;
        }
        
        /// <summary>
        /// Channel-level begin call for the message form; the IAsyncResult it returns must later be
        /// given to EndSetAccessPoint on this same client.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginSetAccessPoint(VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetAccessPoint(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form taking plain arguments: it builds the request exactly as the synchronous form
        /// does and goes through the explicit interface member, so both paths send identical
        /// messages.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAccessPoint(VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest inValue = new VideoOS.PriteTia.Communication.Pacs.SetAccessPointRequest();
            inValue.AccessPoint = AccessPoint;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginSetAccessPoint(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call started by BeginSetAccessPoint; a service fault raised during
        /// the call surfaces here as an exception rather than at the begin step.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.SetAccessPointResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndSetAccessPoint(System.IAsyncResult result)
        {
            return base.Channel.EndSetAccessPoint(result);
        }
        
        /// <summary>
        /// Unwraps the response from the matching begin call and returns only its Token array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetAccessPoint(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAccessPointResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndSetAccessPoint(result);
            return retVal.Token;
        }
        
        /// <summary>
        /// Adapter with the BeginOperationDelegate shape that InvokeAsync expects: it unpacks the
        /// boxed argument array built in SetAccessPointAsync and forwards to the typed begin
        /// method.
        /// </summary>
        private System.IAsyncResult OnBeginSetAccessPoint(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Index 0 must hold an AccessPoint array because SetAccessPointAsync puts exactly that
            // one element in the array; any other type would throw InvalidCastException here.
            VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint = ((VideoOS.PriteTia.Communication.Pacs.AccessPoint[])(inValues[0]));
            return this.BeginSetAccessPoint(AccessPoint, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter with the EndOperationDelegate shape: it finishes the call and boxes the token
        /// array as the single element of the results array InvokeAsync stores for the completion
        /// step.
        /// </summary>
        private object[] OnEndSetAccessPoint(System.IAsyncResult result)
        {
            string[] Token = this.EndSetAccessPoint(result);
            return new object[] {
                    Token};
        }
        
        /// <summary>
        /// Runs after InvokeAsync posts completion; state is the InvokeAsyncCompletedEventArgs
        /// carrying the results array from OnEndSetAccessPoint, or the error if the call failed.
        /// </summary>
        private void OnSetAccessPointCompleted(object state)
        {
            // With no subscriber the outcome, including any error, is dropped silently, so callers
            // of SetAccessPointAsync must attach the handler before starting the call to observe
            // anything.
            if ((this.SetAccessPointCompleted != null))
            {
                // Results, Error, Cancelled and UserState are copied into the operation-specific
                // event args, so handlers see the same values InvokeAsync collected.
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.SetAccessPointCompleted(this, new VideoOS.PriteTia.Communication.Pacs.SetAccessPointCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes a null userState, which handlers then see as UserState.
        /// </summary>
        public void SetAccessPointAsync(VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint)
        {
            this.SetAccessPointAsync(AccessPoint, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other Async methods; the delegates route InvokeAsync
        /// through OnBeginSetAccessPoint, OnEndSetAccessPoint and OnSetAccessPointCompleted in that
        /// order.
        /// </summary>
        public void SetAccessPointAsync(VideoOS.PriteTia.Communication.Pacs.AccessPoint[] AccessPoint, object userState)
        {
            if ((this.onBeginSetAccessPointDelegate == null))
            {
                this.onBeginSetAccessPointDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginSetAccessPoint);
            }
            if ((this.onEndSetAccessPointDelegate == null))
            {
                this.onEndSetAccessPointDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndSetAccessPoint);
            }
            if ((this.onSetAccessPointCompletedDelegate == null))
            {
                this.onSetAccessPointCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAccessPointCompleted);
            }
            // The argument array holds the AccessPoint array alone at index 0, matching the cast
            // in OnBeginSetAccessPoint.
            base.InvokeAsync(this.onBeginSetAccessPointDelegate, new object[] {
                        AccessPoint}, this.onEndSetAccessPointDelegate, this.onSetAccessPointCompletedDelegate, userState);
        }
        /// <summary>
        /// Forwards the removal request message to the channel; the response message is returned
        /// here but the public wrapper ignores it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.RemoveAccessPoint(VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest request)
        {
            return base.Channel.RemoveAccessPoint(request);
        }
        /// <summary>
        /// Removal returns nothing to the caller; success is signalled only by the call returning
        /// without an exception.
        /// </summary>
        public void RemoveAccessPoint(string[] Token)
        {
            VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest();
            inValue.Token = Token;
            ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).RemoveAccessPoint(inValue);
        }
        
        /// <summary>
        /// Starts the removal on the channel; the returned IAsyncResult is needed by
        /// EndRemoveAccessPoint.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginRemoveAccessPoint(VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRemoveAccessPoint(request, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the token array into a RemoveAccessPointRequest the same way the synchronous form
        /// does, then begins the channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveAccessPoint(string[] Token, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointRequest();
            inValue.Token = Token;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginRemoveAccessPoint(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the channel call and yields the response message, which carries nothing the
        /// public End form uses.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessPointResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndRemoveAccessPoint(System.IAsyncResult result)
        {
            return base.Channel.EndRemoveAccessPoint(result);
        }
        
        /// <summary>
        /// Has no result, but must still be called after the begin step to finish the call, because
        /// that is where a failed removal throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveAccessPoint(System.IAsyncResult result)
        {
            ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndRemoveAccessPoint(result);
        }
        
        /// <summary>
        /// Unboxes the token array placed at index 0 by RemoveAccessPointAsync and starts the typed
        /// begin call.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveAccessPoint(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveAccessPoint(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Calls the typed End form to complete the call and surface any exception to InvokeAsync.
        /// </summary>
        private object[] OnEndRemoveAccessPoint(System.IAsyncResult result)
        {
            // Returning null is enough because OnRemoveAccessPointCompleted builds plain
            // AsyncCompletedEventArgs and never reads Results.
            this.EndRemoveAccessPoint(result);
            return null;
        }
        
        /// <summary>
        /// Completion callback for removal: only error, cancellation and user state are reported,
        /// as the operation yields no data.
        /// </summary>
        private void OnRemoveAccessPointCompleted(object state)
        {
            if ((this.RemoveAccessPointCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs is used here since no operation-specific result
                // exists to expose.
                this.RemoveAccessPointCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts removal with a null userState.
        /// </summary>
        public void RemoveAccessPointAsync(string[] Token)
        {
            this.RemoveAccessPointAsync(Token, null);
        }
        
        /// <summary>
        /// Wires the three removal delegates on first use and hands the token array to InvokeAsync;
        /// the method returns before the service replies.
        /// </summary>
        public void RemoveAccessPointAsync(string[] Token, object userState)
        {
            if ((this.onBeginRemoveAccessPointDelegate == null))
            {
                this.onBeginRemoveAccessPointDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginRemoveAccessPoint);
            }
            if ((this.onEndRemoveAccessPointDelegate == null))
            {
                this.onEndRemoveAccessPointDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndRemoveAccessPoint);
            }
            if ((this.onRemoveAccessPointCompletedDelegate == null))
            {
                this.onRemoveAccessPointCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAccessPointCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveAccessPointDelegate, new object[] {
                        Token}, this.onEndRemoveAccessPointDelegate, this.onRemoveAccessPointCompletedDelegate, userState);
        }
        /// <summary>
        /// Channel call for one page of areas; the request carries the page size and the position
        /// to continue from.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAreaListResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.GetAreaList(VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest request)
        {
            return base.Channel.GetAreaList(request);
        }
        /// <summary>
        /// Fetches one page per round trip: areas come back through the out parameter and the
        /// returned NextStartReference is what a caller passes as StartReference to request the
        /// following page; any loop over all pages belongs to the caller.
        /// </summary>
        public string GetAreaList(int Limit, string StartReference, out VideoOS.PriteTia.Communication.Pacs.Area[] Area)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            VideoOS.PriteTia.Communication.Pacs.GetAreaListResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).GetAreaList(inValue);
            // The out array is assigned only once a response arrives; if the channel call throws,
            // control leaves before this line.
            Area = retVal.Area;
            return retVal.NextStartReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginGetAreaList(VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAreaList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of the paged listing: Limit and StartReference go into the request in the
        /// same way as the synchronous form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAreaList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAreaListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginGetAreaList(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the paged listing on the channel and returns the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAreaListResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndGetAreaList(System.IAsyncResult result)
        {
            return base.Channel.EndGetAreaList(result);
        }
        
        /// <summary>
        /// Splits the response like the synchronous form: areas through the out parameter, the
        /// continuation reference as the return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAreaList(System.IAsyncResult result, out VideoOS.PriteTia.Communication.Pacs.Area[] Area)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAreaListResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndGetAreaList(result);
            Area = retVal.Area;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Unpacks the two boxed arguments in the order GetAreaListAsync stored them: Limit at 0,
        /// StartReference at 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetAreaList(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Unboxing to int needs the element to be a boxed int; GetAreaListAsync boxes Limit as
            // one, so this holds.
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAreaList(Limit, StartReference, callback, asyncState);
        }
        
        /// <summary>
        /// Turns the out-parameter result into the results array carried to OnGetAreaListCompleted.
        /// </summary>
        private object[] OnEndGetAreaList(System.IAsyncResult result)
        {
            // GetDefaultValueForInitialization returns default for the type, null for an array,
            // and the out argument on the next line replaces it.
            VideoOS.PriteTia.Communication.Pacs.Area[] Area = this.GetDefaultValueForInitialization<VideoOS.PriteTia.Communication.Pacs.Area[]> ();
            string NextStartReference = this.EndGetAreaList(result, out Area);
            // Element order is Area then NextStartReference, so GetAreaListCompletedEventArgs
            // receives that order in Results; swapping them would change what each position holds
            // for that class.
            return new object[] {
                    Area,
                    NextStartReference};
        }
        
        /// <summary>
        /// Raises GetAreaListCompleted with the page and continuation reference collected by
        /// OnEndGetAreaList, or with the error when the call failed.
        /// </summary>
        private void OnGetAreaListCompleted(object state)
        {
            if ((this.GetAreaListCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.GetAreaListCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetAreaListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts a paged listing with a null userState.
        /// </summary>
        public void GetAreaListAsync(int Limit, string StartReference)
        {
            this.GetAreaListAsync(Limit, StartReference, null);
        }
        
        /// <summary>
        /// Sets up the paged listing delegates on first use; the page arrives later through
        /// GetAreaListCompleted.
        /// </summary>
        public void GetAreaListAsync(int Limit, string StartReference, object userState)
        {
            if ((this.onBeginGetAreaListDelegate == null))
            {
                this.onBeginGetAreaListDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetAreaList);
            }
            if ((this.onEndGetAreaListDelegate == null))
            {
                this.onEndGetAreaListDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetAreaList);
            }
            if ((this.onGetAreaListCompletedDelegate == null))
            {
                this.onGetAreaListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAreaListCompleted);
            }
            // Limit is boxed into the object array here, which is why OnBeginGetAreaList must
            // unbox it back to int at index 0.
            base.InvokeAsync(this.onBeginGetAreaListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAreaListDelegate, this.onGetAreaListCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the lookup by token to the channel and returns the raw response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAreaResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.GetArea(VideoOS.PriteTia.Communication.Pacs.GetAreaRequest request)
        {
            return base.Channel.GetArea(request);
        }
        
        /// <summary>
        /// Looks up areas for the given tokens in one round trip and returns the Area array from
        /// the response, passed through as the service sent it.
        /// </summary>
        public VideoOS.PriteTia.Communication.Pacs.Area[] GetArea(string[] Token)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAreaRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAreaRequest();
            inValue.Token = Token;
            VideoOS.PriteTia.Communication.Pacs.GetAreaResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).GetArea(inValue);
            return retVal.Area;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginGetArea(VideoOS.PriteTia.Communication.Pacs.GetAreaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetArea(request, callback, asyncState);
        }
        
        /// <summary>
        /// Begin form of the token lookup; the request is built the same way as in the synchronous
        /// form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetArea(string[] Token, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAreaRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAreaRequest();
            inValue.Token = Token;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginGetArea(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the lookup on the channel and returns the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAreaResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndGetArea(System.IAsyncResult result)
        {
            return base.Channel.EndGetArea(result);
        }
        
        /// <summary>
        /// Finishes the lookup and returns only the Area array taken from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoOS.PriteTia.Communication.Pacs.Area[] EndGetArea(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAreaResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndGetArea(result);
            return retVal.Area;
        }
        
        /// <summary>
        /// Recovers the token array that GetAreaAsync stored at index 0 and starts the typed begin
        /// call.
        /// </summary>
        private System.IAsyncResult OnBeginGetArea(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetArea(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the returned area array as the single results element read on completion.
        /// </summary>
        private object[] OnEndGetArea(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.Area[] Area = this.EndGetArea(result);
            return new object[] {
                    Area};
        }
        
        /// <summary>
        /// Raises GetAreaCompleted only when a handler is attached; the state object always comes
        /// from InvokeAsync.
        /// </summary>
        private void OnGetAreaCompleted(object state)
        {
            if ((this.GetAreaCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.GetAreaCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetAreaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Token lookup with a null userState.
        /// </summary>
        public void GetAreaAsync(string[] Token)
        {
            this.GetAreaAsync(Token, null);
        }
        
        /// <summary>
        /// Lazily builds the lookup delegates and queues the call through InvokeAsync, returning at
        /// once.
        /// </summary>
        public void GetAreaAsync(string[] Token, object userState)
        {
            if ((this.onBeginGetAreaDelegate == null))
            {
                this.onBeginGetAreaDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetArea);
            }
            if ((this.onEndGetAreaDelegate == null))
            {
                this.onEndGetAreaDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetArea);
            }
            if ((this.onGetAreaCompletedDelegate == null))
            {
                this.onGetAreaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAreaCompleted);
            }
            base.InvokeAsync(this.onBeginGetAreaDelegate, new object[] {
                        Token}, this.onEndGetAreaDelegate, this.onGetAreaCompletedDelegate, userState);
        }
        /// <summary>
        /// Channel call that submits area definitions and returns a response carrying tokens.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.SetAreaResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.SetArea(VideoOS.PriteTia.Communication.Pacs.SetAreaRequest request)
        {
            return base.Channel.SetArea(request);
        }
        /// <summary>
        /// Sends the given areas in one request and returns the Token array from the response.
        /// </summary>
        public string[] SetArea(VideoOS.PriteTia.Communication.Pacs.Area[] Area)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAreaRequest inValue = new VideoOS.PriteTia.Communication.Pacs.SetAreaRequest();
            inValue.Area = Area;
            VideoOS.PriteTia.Communication.Pacs.SetAreaResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).SetArea(inValue);
            return retVal.Token;
        }
        
        /// <summary>
        /// Begins the area submission on the channel; the matching EndSetArea completes it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginSetArea(VideoOS.PriteTia.Communication.Pacs.SetAreaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetArea(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same request as the synchronous SetArea and begins it through the explicit
        /// interface member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetArea(VideoOS.PriteTia.Communication.Pacs.Area[] Area, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAreaRequest inValue = new VideoOS.PriteTia.Communication.Pacs.SetAreaRequest();
            inValue.Area = Area;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginSetArea(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call and returns the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.SetAreaResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndSetArea(System.IAsyncResult result)
        {
            return base.Channel.EndSetArea(result);
        }
        
        /// <summary>
        /// Returns only the tokens from the completed submission.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetArea(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAreaResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndSetArea(result);
            return retVal.Token;
        }
        
        /// <summary>
        /// Unboxes the Area array that SetAreaAsync placed at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginSetArea(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.Area[] Area = ((VideoOS.PriteTia.Communication.Pacs.Area[])(inValues[0]));
            return this.BeginSetArea(Area, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the returned tokens as the only results element handed to OnSetAreaCompleted.
        /// </summary>
        private object[] OnEndSetArea(System.IAsyncResult result)
        {
            string[] Token = this.EndSetArea(result);
            return new object[] {
                    Token};
        }
        
        /// <summary>
        /// Copies results and status into SetAreaCompletedEventArgs; without a subscriber the
        /// outcome is discarded.
        /// </summary>
        private void OnSetAreaCompleted(object state)
        {
            if ((this.SetAreaCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.SetAreaCompleted(this, new VideoOS.PriteTia.Communication.Pacs.SetAreaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Submits areas with a null userState.
        /// </summary>
        public void SetAreaAsync(VideoOS.PriteTia.Communication.Pacs.Area[] Area)
        {
            this.SetAreaAsync(Area, null);
        }
        
        /// <summary>
        /// Area submission through InvokeAsync; the three delegates are created the first time
        /// only.
        /// </summary>
        public void SetAreaAsync(VideoOS.PriteTia.Communication.Pacs.Area[] Area, object userState)
        {
            if ((this.onBeginSetAreaDelegate == null))
            {
                this.onBeginSetAreaDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginSetArea);
            }
            if ((this.onEndSetAreaDelegate == null))
            {
                this.onEndSetAreaDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndSetArea);
            }
            if ((this.onSetAreaCompletedDelegate == null))
            {
                this.onSetAreaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAreaCompleted);
            }
            base.InvokeAsync(this.onBeginSetAreaDelegate, new object[] {
                        Area}, this.onEndSetAreaDelegate, this.onSetAreaCompletedDelegate, userState);
        }
        /// <summary>
        /// Forwards the area removal message to the channel; the response is not used by the public
        /// form.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RemoveAreaResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.RemoveArea(VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest request)
        {
            return base.Channel.RemoveArea(request);
        }
        /// <summary>
        /// Removes areas by token; as with access point removal, success is just the absence of an
        /// exception.
        /// </summary>
        public void RemoveArea(string[] Token)
        {
            VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest();
            inValue.Token = Token;
            ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).RemoveArea(inValue);
        }
        
        /// <summary>
        /// Begins removal on the channel; EndRemoveArea must be called with the result to finish
        /// it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginRemoveArea(VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRemoveArea(request, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the token array into a RemoveAreaRequest and begins the channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveArea(string[] Token, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RemoveAreaRequest();
            inValue.Token = Token;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginRemoveArea(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel removal and returns its response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RemoveAreaResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndRemoveArea(System.IAsyncResult result)
        {
            return base.Channel.EndRemoveArea(result);
        }
        
        /// <summary>
        /// Completes the removal and discards the empty response; this is where a failed removal
        /// throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveArea(System.IAsyncResult result)
        {
            ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndRemoveArea(result);
        }
        
        /// <summary>
        /// Takes the token array from index 0 of the array built in RemoveAreaAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveArea(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveArea(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call so that any error reaches InvokeAsync; null is returned because there
        /// is no result.
        /// </summary>
        private object[] OnEndRemoveArea(System.IAsyncResult result)
        {
            this.EndRemoveArea(result);
            return null;
        }
        
        /// <summary>
        /// Reports only error, cancellation and user state, using plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnRemoveAreaCompleted(object state)
        {
            if ((this.RemoveAreaCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveAreaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Area removal with a null userState.
        /// </summary>
        public void RemoveAreaAsync(string[] Token)
        {
            this.RemoveAreaAsync(Token, null);
        }
        
        /// <summary>
        /// Wires the removal delegates on first use and starts the call, returning at once.
        /// </summary>
        public void RemoveAreaAsync(string[] Token, object userState)
        {
            if ((this.onBeginRemoveAreaDelegate == null))
            {
                this.onBeginRemoveAreaDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginRemoveArea);
            }
            if ((this.onEndRemoveAreaDelegate == null))
            {
                this.onEndRemoveAreaDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndRemoveArea);
            }
            if ((this.onRemoveAreaCompletedDelegate == null))
            {
                this.onRemoveAreaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAreaCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveAreaDelegate, new object[] {
                        Token}, this.onEndRemoveAreaDelegate, this.onRemoveAreaCompletedDelegate, userState);
        }
        /// <summary>
        /// Channel call for one page of access controller info.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.GetAccessControllerInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest request)
        {
            return base.Channel.GetAccessControllerInfoList(request);
        }
        /// <summary>
        /// Paged like GetAreaList: the info array comes back through the out parameter, and the
        /// returned NextStartReference is fed back as StartReference to get the next page.
        /// </summary>
        public string GetAccessControllerInfoList(int Limit, string StartReference, out VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] AccessControllerInfo)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).GetAccessControllerInfoList(inValue);
            AccessControllerInfo = retVal.AccessControllerInfo;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Channel begin call for the paged info listing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginGetAccessControllerInfoList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAccessControllerInfoList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the paged request from Limit and StartReference and begins the channel call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessControllerInfoList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginGetAccessControllerInfoList(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the paged info listing on the channel and returns the response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndGetAccessControllerInfoList(System.IAsyncResult result)
        {
            return base.Channel.EndGetAccessControllerInfoList(result);
        }
        
        /// <summary>
        /// Splits the completed response into the out info array and the returned continuation
        /// reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAccessControllerInfoList(System.IAsyncResult result, out VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] AccessControllerInfo)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndGetAccessControllerInfoList(result);
            AccessControllerInfo = retVal.AccessControllerInfo;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Reads Limit at index 0 and StartReference at index 1, the order
        /// GetAccessControllerInfoListAsync uses when building the array.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessControllerInfoList(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAccessControllerInfoList(Limit, StartReference, callback, asyncState);
        }
        
        /// <summary>
        /// Collects both outputs of the paged call into the results array for the completion step.
        /// </summary>
        private object[] OnEndGetAccessControllerInfoList(System.IAsyncResult result)
        {
            // The default value (null for this array type) is replaced by the out argument of the
            // End call.
            VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] AccessControllerInfo = this.GetDefaultValueForInitialization<VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[]> ();
            string NextStartReference = this.EndGetAccessControllerInfoList(result, out AccessControllerInfo);
            // The info array goes first and the continuation reference second; this order is what
            // GetAccessControllerInfoListCompletedEventArgs receives in Results.
            return new object[] {
                    AccessControllerInfo,
                    NextStartReference};
        }
        
        /// <summary>
        /// Raises the completion event for the paged info listing, passing results, error,
        /// cancellation flag and user state.
        /// </summary>
        private void OnGetAccessControllerInfoListCompleted(object state)
        {
            if ((this.GetAccessControllerInfoListCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessControllerInfoListCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the paged info listing with a null userState.
        /// </summary>
        public void GetAccessControllerInfoListAsync(int Limit, string StartReference)
        {
            this.GetAccessControllerInfoListAsync(Limit, StartReference, null);
        }
        
        /// <summary>
        /// Lazily builds the paged info listing delegates and hands the call to InvokeAsync.
        /// </summary>
        public void GetAccessControllerInfoListAsync(int Limit, string StartReference, object userState)
        {
            if ((this.onBeginGetAccessControllerInfoListDelegate == null))
            {
                this.onBeginGetAccessControllerInfoListDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetAccessControllerInfoList);
            }
            if ((this.onEndGetAccessControllerInfoListDelegate == null))
            {
                this.onEndGetAccessControllerInfoListDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetAccessControllerInfoList);
            }
            if ((this.onGetAccessControllerInfoListCompletedDelegate == null))
            {
                this.onGetAccessControllerInfoListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessControllerInfoListCompleted);
            }
            // Limit is boxed here and must be unboxed as int in
            // OnBeginGetAccessControllerInfoList.
            base.InvokeAsync(this.onBeginGetAccessControllerInfoListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAccessControllerInfoListDelegate, this.onGetAccessControllerInfoListCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the info-by-token request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.GetAccessControllerInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest request)
        {
            return base.Channel.GetAccessControllerInfo(request);
        }
        /// <summary>
        /// Returns the AccessControllerInfo array for the given tokens from a single round trip.
        /// </summary>
        public VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] GetAccessControllerInfo(string[] Token)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest();
            inValue.Token = Token;
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).GetAccessControllerInfo(inValue);
            return retVal.AccessControllerInfo;
        }

        /// <summary>
        /// Begins the info-by-token call on the channel; EndGetAccessControllerInfo completes it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult VideoOS.PriteTia.Communication.Pacs.PACSPort.BeginGetAccessControllerInfo(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAccessControllerInfo(request, callback, asyncState);
        }

        /// <summary>
        /// Same request packing as the synchronous form, then begins the call on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessControllerInfo(string[] Token, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoRequest();
            inValue.Token = Token;
            return ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).BeginGetAccessControllerInfo(inValue, callback, asyncState);
        }

        /// <summary>
        /// Completes the channel call and returns the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.EndGetAccessControllerInfo(System.IAsyncResult result)
        {
            return base.Channel.EndGetAccessControllerInfo(result);
        }

        /// <summary>
        /// Completes the call and returns just the info array from the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] EndGetAccessControllerInfo(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).EndGetAccessControllerInfo(result);
            return retVal.AccessControllerInfo;
        }

        /// <summary>
        /// Unboxes the token array stored at index 0 by GetAccessControllerInfoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessControllerInfo(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetAccessControllerInfo(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the info array as the single results element for
        /// OnGetAccessControllerInfoCompleted.
        /// </summary>
        private object[] OnEndGetAccessControllerInfo(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.AccessControllerInfo[] AccessControllerInfo = this.EndGetAccessControllerInfo(result);
            return new object[] {
                    AccessControllerInfo};
        }
        
        /// <summary>
        /// Raises GetAccessControllerInfoCompleted when a handler is attached; otherwise the
        /// outcome is dropped.
        /// </summary>
        private void OnGetAccessControllerInfoCompleted(object state)
        {
            if ((this.GetAccessControllerInfoCompleted != null))
            {
                VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs e = ((VideoOS.PriteTia.Communication.Pacs.PACSPortClient.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessControllerInfoCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Info-by-token lookup with a null userState.
        /// </summary>
        public void GetAccessControllerInfoAsync(string[] Token)
        {
            this.GetAccessControllerInfoAsync(Token, null);
        }
        
        /// <summary>
        /// Lazily creates the three delegates and starts the lookup through InvokeAsync without
        /// blocking.
        /// </summary>
        public void GetAccessControllerInfoAsync(string[] Token, object userState)
        {
            if ((this.onBeginGetAccessControllerInfoDelegate == null))
            {
                this.onBeginGetAccessControllerInfoDelegate = new System.ServiceModel.ClientBase<PACSPort>.BeginOperationDelegate(this.OnBeginGetAccessControllerInfo);
            }
            if ((this.onEndGetAccessControllerInfoDelegate == null))
            {
                this.onEndGetAccessControllerInfoDelegate = new System.ServiceModel.ClientBase<PACSPort>.EndOperationDelegate(this.OnEndGetAccessControllerInfo);
            }
            if ((this.onGetAccessControllerInfoCompletedDelegate == null))
            {
                this.onGetAccessControllerInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessControllerInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetAccessControllerInfoDelegate, new object[] {
                        Token}, this.onEndGetAccessControllerInfoDelegate, this.onGetAccessControllerInfoCompletedDelegate, userState);
        }
        /// <summary>
        /// Channel call for one page of access controllers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListResponse VideoOS.PriteTia.Communication.Pacs.PACSPort.GetAccessControllerList(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest request)
        {
            return base.Channel.GetAccessControllerList(request);
        }
        
        /// <summary>
        /// Another paged listing: the controllers come back through the out parameter, and
        /// NextStartReference is the continuation to pass as StartReference on the next call.
        /// </summary>
        public string GetAccessControllerList(int Limit, string StartReference, out VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            // Goes through the explicit interface member so the message-based overload is selected
            // rather than this one.
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListResponse retVal = ((VideoOS.PriteTia.Communication.Pacs.PACSPort)(this)).GetAccessControllerList(inValue);
            AccessController = retVal.AccessController;
            // The out array is set on the line above from the same response, so both outputs come
            // from a single round trip.
            return retVal.NextStartReference;
        }
    }
}
