/*
 * Forwards custom-setting reads and writes, event triggers, matrix monitor camera activation,
 * change and recorder queries and bookmark reference requests to the remote service through
 * ClientBase.Channel. Each operation comes in three calling styles: a blocking call, a Begin/End
 * pair taken straight from the channel, and an event-based Async call. The Async path runs through
 * ClientBase.InvokeAsync. It packs the arguments into an object array. An OnBegin adapter unpacks
 * them by position and calls Begin. An OnEnd adapter calls End and wraps any return value in a
 * one-element array, or returns null for void operations. An On...Completed callback then raises
 * the matching Completed event. The begin, end and completion delegates are created once per
 * client on first use and kept in fields for every later call.
 */
namespace VideoOS.Common.Proxy.Server.WCF {
    public partial class ServerCommandServiceClient : System.ServiceModel.ClientBase<IServerCommandService>, IServerCommandService {

        /// <summary>
        /// Builds or reuses the three delegates, then passes four arguments to InvokeAsync in the
        /// order token, customSettingId, customSettingData, forceOverride. The begin adapter reads
        /// them back by that index, so reordering this array alone would break its casts. userState
        /// is not read here; it travels untouched to the completed event, where handlers can use it
        /// to match a reply to its request.
        /// </summary>
        public void SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, object userState) {
            // The null check makes creation lazy. The first Async call on this client instance
            // allocates the delegate, and every later call reuses the cached one.
            if ((this.onBeginSetCustomSettingDataUserDelegate == null)) {
                this.onBeginSetCustomSettingDataUserDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginSetCustomSettingDataUser);
            }
            if ((this.onEndSetCustomSettingDataUserDelegate == null)) {
                this.onEndSetCustomSettingDataUserDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndSetCustomSettingDataUser);
            }
            if ((this.onSetCustomSettingDataUserCompletedDelegate == null)) {
                this.onSetCustomSettingDataUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCustomSettingDataUserCompleted);
            }
            // InvokeAsync returns at once without waiting for the service. The outcome, including
            // any exception from Begin or End, arrives later through the completion callback
            // rather than being thrown to this caller.
            base.InvokeAsync(this.onBeginSetCustomSettingDataUserDelegate, new object[] {
                        token,
                        customSettingId,
                        customSettingData,
                        forceOverride}, this.onEndSetCustomSettingDataUserDelegate, this.onSetCustomSettingDataUserCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call: the calling thread waits for the service reply and gets it back
        /// unchanged. Faults and communication errors surface here as exceptions, whereas the Async
        /// form delivers them in the event arguments.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataGlobal2(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataGlobal2(token, customSettingId);
        }

        /// <summary>
        /// The Advanced browsable state hides the raw Begin/End pair from default IntelliSense
        /// listings, which steers callers to the blocking or event-based forms. The IAsyncResult
        /// returned here is the handle that EndGetCustomSettingDataGlobal2 needs to collect the
        /// reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCustomSettingDataGlobal2(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCustomSettingDataGlobal2(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Needs the IAsyncResult from the matching Begin call on this same channel. If called
        /// before the operation has finished, it waits for it, and it rethrows any failure of the
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CustomSettingInternal EndGetCustomSettingDataGlobal2(System.IAsyncResult result) {
            return base.Channel.EndGetCustomSettingDataGlobal2(result);
        }

        /// <summary>
        /// Begin adapter that InvokeAsync calls. inValues is the array built in
        /// GetCustomSettingDataGlobal2Async, so index 0 holds the token string and index 1 the
        /// boxed Guid. If the Async method put the Guid first, (string)inValues[0] would throw
        /// InvalidCastException before any request was sent.
        /// </summary>
        private System.IAsyncResult OnBeginGetCustomSettingDataGlobal2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            // The Async method takes a Guid parameter, so this slot always holds a boxed Guid. The
            // unboxing therefore never meets null or another type.
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            return this.BeginGetCustomSettingDataGlobal2(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// End adapter: gets the typed reply and wraps it in a one-element array. InvokeAsync hands
        /// that array to the completion callback as e.Results, so the reply sits at index 0.
        /// </summary>
        private object[] OnEndGetCustomSettingDataGlobal2(System.IAsyncResult result) {
            CustomSettingInternal retVal = this.EndGetCustomSettingDataGlobal2(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Runs as the completion callback that InvokeAsync posts through the caller's
        /// synchronization context, so when the Async call started on a UI thread the event is
        /// raised on that thread. With no subscriber, the reply and any error are dropped without
        /// notice.
        /// </summary>
        private void OnGetCustomSettingDataGlobal2Completed(object state) {
            if ((this.GetCustomSettingDataGlobal2Completed != null)) {
                // The state object is always the InvokeAsyncCompletedEventArgs that InvokeAsync
                // builds, so this cast holds. On failure its Error is set, and Results is not a
                // usable reply.
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                // Copies Results, Error, Cancelled and UserState into the operation-specific
                // arguments type. Subscribers then get the reply together with the userState they
                // passed to the Async call.
                this.GetCustomSettingDataGlobal2Completed(this, new GetCustomSettingDataGlobal2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload without user state: it forwards null. Handlers then cannot use UserState to
        /// tell overlapping calls of this operation apart.
        /// </summary>
        public void GetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId) {
            this.GetCustomSettingDataGlobal2Async(token, customSettingId, null);
        }

        /// <summary>
        /// Same three-step pattern as the other Async methods: create the delegates on first use,
        /// then start the call with the token at index 0 and customSettingId at index 1.
        /// </summary>
        public void GetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId, object userState) {
            if ((this.onBeginGetCustomSettingDataGlobal2Delegate == null)) {
                this.onBeginGetCustomSettingDataGlobal2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginGetCustomSettingDataGlobal2);
            }
            if ((this.onEndGetCustomSettingDataGlobal2Delegate == null)) {
                this.onEndGetCustomSettingDataGlobal2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndGetCustomSettingDataGlobal2);
            }
            if ((this.onGetCustomSettingDataGlobal2CompletedDelegate == null)) {
                this.onGetCustomSettingDataGlobal2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustomSettingDataGlobal2Completed);
            }
            base.InvokeAsync(this.onBeginGetCustomSettingDataGlobal2Delegate, new object[] {
                        token,
                        customSettingId}, this.onEndGetCustomSettingDataGlobal2Delegate, this.onGetCustomSettingDataGlobal2CompletedDelegate, userState);
        }

        /// <summary>
        /// Same shape as GetCustomSettingDataGlobal2, but it calls the channel's User2 operation.
        /// Both return a CustomSettingInternal for the given id, and exceptions propagate directly
        /// to the caller.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataUser2(string token, System.Guid customSettingId) {
            return base.Channel.GetCustomSettingDataUser2(token, customSettingId);
        }

        /// <summary>
        /// Starts the User2 read without blocking. The result stays on the channel until
        /// EndGetCustomSettingDataUser2 is called with the returned handle.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCustomSettingDataUser2(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCustomSettingDataUser2(token, customSettingId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CustomSettingInternal EndGetCustomSettingDataUser2(System.IAsyncResult result) {
            return base.Channel.EndGetCustomSettingDataUser2(result);
        }

        /// <summary>
        /// Index 0 is the token and index 1 is customSettingId, matching the array that
        /// GetCustomSettingDataUser2Async builds.
        /// </summary>
        private System.IAsyncResult OnBeginGetCustomSettingDataUser2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            return this.BeginGetCustomSettingDataUser2(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the reply so that InvokeAsync can pass it on as e.Results[0].
        /// </summary>
        private object[] OnEndGetCustomSettingDataUser2(System.IAsyncResult result) {
            CustomSettingInternal retVal = this.EndGetCustomSettingDataUser2(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raised on the caller's synchronization context. It does nothing when the event has no
        /// handlers.
        /// </summary>
        private void OnGetCustomSettingDataUser2Completed(object state) {
            if ((this.GetCustomSettingDataUser2Completed != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomSettingDataUser2Completed(this, new GetCustomSettingDataUser2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state to the full overload.
        /// </summary>
        public void GetCustomSettingDataUser2Async(string token, System.Guid customSettingId) {
            this.GetCustomSettingDataUser2Async(token, customSettingId, null);
        }

        /// <summary>
        /// Caches the three User2 delegates on first use. Later calls share them, so the only
        /// per-call allocation is the argument array.
        /// </summary>
        public void GetCustomSettingDataUser2Async(string token, System.Guid customSettingId, object userState) {
            if ((this.onBeginGetCustomSettingDataUser2Delegate == null)) {
                this.onBeginGetCustomSettingDataUser2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginGetCustomSettingDataUser2);
            }
            if ((this.onEndGetCustomSettingDataUser2Delegate == null)) {
                this.onEndGetCustomSettingDataUser2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndGetCustomSettingDataUser2);
            }
            if ((this.onGetCustomSettingDataUser2CompletedDelegate == null)) {
                this.onGetCustomSettingDataUser2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustomSettingDataUser2Completed);
            }
            base.InvokeAsync(this.onBeginGetCustomSettingDataUser2Delegate, new object[] {
                        token,
                        customSettingId}, this.onEndGetCustomSettingDataUser2Delegate, this.onGetCustomSettingDataUser2CompletedDelegate, userState);
        }

        /// <summary>
        /// Write call: sends customSettingData for customSettingId together with the forceOverride
        /// flag, and returns the service's SetCustomSettingResultType. The client adds no checks of
        /// its own, so a null data object is passed through as given.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataGlobal2(token, customSettingId, customSettingData, forceOverride);
        }

        /// <summary>
        /// Begin half of the Global2 write. Pair it with EndSetCustomSettingDataGlobal2 to receive
        /// the SetCustomSettingResultType.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCustomSettingDataGlobal2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCustomSettingDataGlobal2(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Returns the outcome that the service reported, or rethrows the failure of the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetCustomSettingResultType EndSetCustomSettingDataGlobal2(System.IAsyncResult result) {
            return base.Channel.EndSetCustomSettingDataGlobal2(result);
        }

        /// <summary>
        /// The four slots come in a fixed order: token, customSettingId, customSettingData,
        /// forceOverride. Reading a shifted index would throw InvalidCastException. For example,
        /// unboxing inValues[2] as bool fails because that slot holds the data object.
        /// </summary>
        private System.IAsyncResult OnBeginSetCustomSettingDataGlobal2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            // A reference-type cast accepts null, so a null customSettingData passes this step and
            // reaches Begin unchanged.
            CustomSettingInternalData customSettingData = ((CustomSettingInternalData)(inValues[2]));
            // forceOverride was boxed when the Async method built the array and is unboxed back to
            // bool here.
            bool forceOverride = ((bool)(inValues[3]));
            return this.BeginSetCustomSettingDataGlobal2(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// The single SetCustomSettingResultType value is boxed into element 0 of the results
        /// array.
        /// </summary>
        private object[] OnEndSetCustomSettingDataGlobal2(System.IAsyncResult result) {
            SetCustomSettingResultType retVal = this.EndSetCustomSettingDataGlobal2(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Delivers the write outcome, or the error, to subscribers of
        /// SetCustomSettingDataGlobal2Completed.
        /// </summary>
        private void OnSetCustomSettingDataGlobal2Completed(object state) {
            if ((this.SetCustomSettingDataGlobal2Completed != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCustomSettingDataGlobal2Completed(this, new SetCustomSettingDataGlobal2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void SetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride) {
            this.SetCustomSettingDataGlobal2Async(token, customSettingId, customSettingData, forceOverride, null);
        }

        /// <summary>
        /// Packs the four write arguments in the order the begin adapter expects, after caching the
        /// delegates on first use.
        /// </summary>
        public void SetCustomSettingDataGlobal2Async(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, object userState) {
            if ((this.onBeginSetCustomSettingDataGlobal2Delegate == null)) {
                this.onBeginSetCustomSettingDataGlobal2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginSetCustomSettingDataGlobal2);
            }
            if ((this.onEndSetCustomSettingDataGlobal2Delegate == null)) {
                this.onEndSetCustomSettingDataGlobal2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndSetCustomSettingDataGlobal2);
            }
            if ((this.onSetCustomSettingDataGlobal2CompletedDelegate == null)) {
                this.onSetCustomSettingDataGlobal2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCustomSettingDataGlobal2Completed);
            }
            base.InvokeAsync(this.onBeginSetCustomSettingDataGlobal2Delegate, new object[] {
                        token,
                        customSettingId,
                        customSettingData,
                        forceOverride}, this.onEndSetCustomSettingDataGlobal2Delegate, this.onSetCustomSettingDataGlobal2CompletedDelegate, userState);
        }

        /// <summary>
        /// User-scoped counterpart of SetCustomSettingDataGlobal2, with the same parameters and the
        /// same SetCustomSettingResultType return.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataUser2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride) {
            return base.Channel.SetCustomSettingDataUser2(token, customSettingId, customSettingData, forceOverride);
        }

        /// <summary>
        /// Starts the User2 write on the channel. The handle must go to
        /// EndSetCustomSettingDataUser2.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCustomSettingDataUser2(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCustomSettingDataUser2(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Collects the result of the User2 write started by the matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetCustomSettingResultType EndSetCustomSettingDataUser2(System.IAsyncResult result) {
            return base.Channel.EndSetCustomSettingDataUser2(result);
        }

        /// <summary>
        /// Same slot order as the Global2 write. Keeping the two adapters aligned with their Async
        /// methods is what makes the positional casts hold.
        /// </summary>
        private System.IAsyncResult OnBeginSetCustomSettingDataUser2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            CustomSettingInternalData customSettingData = ((CustomSettingInternalData)(inValues[2]));
            bool forceOverride = ((bool)(inValues[3]));
            return this.BeginSetCustomSettingDataUser2(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Wraps the result for InvokeAsync in a one-element array.
        /// </summary>
        private object[] OnEndSetCustomSettingDataUser2(System.IAsyncResult result) {
            SetCustomSettingResultType retVal = this.EndSetCustomSettingDataUser2(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// With no subscriber attached, the write outcome is discarded.
        /// </summary>
        private void OnSetCustomSettingDataUser2Completed(object state) {
            if ((this.SetCustomSettingDataUser2Completed != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCustomSettingDataUser2Completed(this, new SetCustomSettingDataUser2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void SetCustomSettingDataUser2Async(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride) {
            this.SetCustomSettingDataUser2Async(token, customSettingId, customSettingData, forceOverride, null);
        }

        /// <summary>
        /// Builds or reuses the User2 write delegates and starts the call with the four arguments
        /// in fixed order.
        /// </summary>
        public void SetCustomSettingDataUser2Async(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, object userState) {
            if ((this.onBeginSetCustomSettingDataUser2Delegate == null)) {
                this.onBeginSetCustomSettingDataUser2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginSetCustomSettingDataUser2);
            }
            if ((this.onEndSetCustomSettingDataUser2Delegate == null)) {
                this.onEndSetCustomSettingDataUser2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndSetCustomSettingDataUser2);
            }
            if ((this.onSetCustomSettingDataUser2CompletedDelegate == null)) {
                this.onSetCustomSettingDataUser2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCustomSettingDataUser2Completed);
            }
            base.InvokeAsync(this.onBeginSetCustomSettingDataUser2Delegate, new object[] {
                        token,
                        customSettingId,
                        customSettingData,
                        forceOverride}, this.onEndSetCustomSettingDataUser2Delegate, this.onSetCustomSettingDataUser2CompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the token and event id and returns nothing. Its Async form therefore has no
        /// result to carry, only completion, error and cancellation state.
        /// </summary>
        public void EventTrigger(string token, System.Guid eventId) {
            base.Channel.EventTrigger(token, eventId);
        }

        /// <summary>
        /// Begin half of the event trigger. The returned handle must be passed to EndEventTrigger.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEventTrigger(string token, System.Guid eventId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEventTrigger(token, eventId, callback, asyncState);
        }

        /// <summary>
        /// Completes the trigger call and rethrows any failure. There is no value to return.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEventTrigger(System.IAsyncResult result) {
            base.Channel.EndEventTrigger(result);
        }

        /// <summary>
        /// Index 0 is the token and index 1 is eventId, matching EventTriggerAsync.
        /// </summary>
        private System.IAsyncResult OnBeginEventTrigger(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid eventId = ((System.Guid)(inValues[1]));
            return this.BeginEventTrigger(token, eventId, callback, asyncState);
        }

        /// <summary>
        /// End is still called so that the operation completes and any failure is raised inside
        /// InvokeAsync, where it becomes e.Error. Returning null leaves no results, which is why
        /// the completion handler uses plain AsyncCompletedEventArgs.
        /// </summary>
        private object[] OnEndEventTrigger(System.IAsyncResult result) {
            this.EndEventTrigger(result);
            return null;
        }

        /// <summary>
        /// The event uses AsyncCompletedEventArgs with only Error, Cancelled and UserState, because
        /// no result exists to expose.
        /// </summary>
        private void OnEventTriggerCompleted(object state) {
            if ((this.EventTriggerCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.EventTriggerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void EventTriggerAsync(string token, System.Guid eventId) {
            this.EventTriggerAsync(token, eventId, null);
        }

        /// <summary>
        /// Caches the trigger delegates on first use, then starts the call with the token and
        /// eventId.
        /// </summary>
        public void EventTriggerAsync(string token, System.Guid eventId, object userState) {
            if ((this.onBeginEventTriggerDelegate == null)) {
                this.onBeginEventTriggerDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginEventTrigger);
            }
            if ((this.onEndEventTriggerDelegate == null)) {
                this.onEndEventTriggerDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndEventTrigger);
            }
            if ((this.onEventTriggerCompletedDelegate == null)) {
                this.onEventTriggerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEventTriggerCompleted);
            }
            base.InvokeAsync(this.onBeginEventTriggerDelegate, new object[] {
                        token,
                        eventId}, this.onEndEventTriggerDelegate, this.onEventTriggerCompletedDelegate, userState);
        }

        /// <summary>
        /// Works like EventTrigger but also sends a KeyValue array of metadata. The array reference
        /// goes straight to the channel without being copied or checked here.
        /// </summary>
        public void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata) {
            base.Channel.EventTriggerWithMetadata(token, eventId, metadata);
        }

        /// <summary>
        /// Begin half of the trigger with metadata. The metadata array is passed unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEventTriggerWithMetadata(token, eventId, metadata, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call started by BeginEventTriggerWithMetadata and rethrows any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEventTriggerWithMetadata(System.IAsyncResult result) {
            base.Channel.EndEventTriggerWithMetadata(result);
        }

        /// <summary>
        /// Slots are token, eventId and metadata, in that order.
        /// </summary>
        private System.IAsyncResult OnBeginEventTriggerWithMetadata(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid eventId = ((System.Guid)(inValues[1]));
            // Slot 2 holds the KeyValue array. A null array passes the reference cast and is
            // forwarded as null.
            KeyValue[] metadata = ((KeyValue[])(inValues[2]));
            return this.BeginEventTriggerWithMetadata(token, eventId, metadata, callback, asyncState);
        }

        /// <summary>
        /// Void operation: null results, with failures reported only through e.Error.
        /// </summary>
        private object[] OnEndEventTriggerWithMetadata(System.IAsyncResult result) {
            this.EndEventTriggerWithMetadata(result);
            return null;
        }

        /// <summary>
        /// Reports completion without a result, as EventTriggerCompleted does.
        /// </summary>
        private void OnEventTriggerWithMetadataCompleted(object state) {
            if ((this.EventTriggerWithMetadataCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.EventTriggerWithMetadataCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata) {
            this.EventTriggerWithMetadataAsync(token, eventId, metadata, null);
        }

        /// <summary>
        /// Packs the three trigger arguments after creating the delegates on first use.
        /// </summary>
        public void EventTriggerWithMetadataAsync(string token, System.Guid eventId, KeyValue[] metadata, object userState) {
            if ((this.onBeginEventTriggerWithMetadataDelegate == null)) {
                this.onBeginEventTriggerWithMetadataDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginEventTriggerWithMetadata);
            }
            if ((this.onEndEventTriggerWithMetadataDelegate == null)) {
                this.onEndEventTriggerWithMetadataDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndEventTriggerWithMetadata);
            }
            if ((this.onEventTriggerWithMetadataCompletedDelegate == null)) {
                this.onEventTriggerWithMetadataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEventTriggerWithMetadataCompleted);
            }
            base.InvokeAsync(this.onBeginEventTriggerWithMetadataDelegate, new object[] {
                        token,
                        eventId,
                        metadata}, this.onEndEventTriggerWithMetadataDelegate, this.onEventTriggerWithMetadataCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes two Guids, matrixMonitorId and then deviceId. Both have the same type, so swapping
        /// them still compiles and passes every cast. Their order must be kept by hand in every
        /// layer below.
        /// </summary>
        public void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId) {
            base.Channel.MatrixMonitorActivateCamera(token, matrixMonitorId, deviceId);
        }

        /// <summary>
        /// Begin half of the camera activation. The handle must go to
        /// EndMatrixMonitorActivateCamera.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMatrixMonitorActivateCamera(token, matrixMonitorId, deviceId, callback, asyncState);
        }

        /// <summary>
        /// Completes the activation call and rethrows any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndMatrixMonitorActivateCamera(System.IAsyncResult result) {
            base.Channel.EndMatrixMonitorActivateCamera(result);
        }

        /// <summary>
        /// Index 1 is matrixMonitorId and index 2 is deviceId. Both unbox as Guid, so a swapped
        /// order in the Async array would go unnoticed here and reach the service reversed.
        /// </summary>
        private System.IAsyncResult OnBeginMatrixMonitorActivateCamera(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid matrixMonitorId = ((System.Guid)(inValues[1]));
            System.Guid deviceId = ((System.Guid)(inValues[2]));
            return this.BeginMatrixMonitorActivateCamera(token, matrixMonitorId, deviceId, callback, asyncState);
        }

        /// <summary>
        /// No return value, so the results are null.
        /// </summary>
        private object[] OnEndMatrixMonitorActivateCamera(System.IAsyncResult result) {
            this.EndMatrixMonitorActivateCamera(result);
            return null;
        }

        /// <summary>
        /// Raises a result-less completion event only when a handler is attached.
        /// </summary>
        private void OnMatrixMonitorActivateCameraCompleted(object state) {
            if ((this.MatrixMonitorActivateCameraCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MatrixMonitorActivateCameraCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId) {
            this.MatrixMonitorActivateCameraAsync(token, matrixMonitorId, deviceId, null);
        }

        /// <summary>
        /// Keeps the order token, matrixMonitorId, deviceId that OnBeginMatrixMonitorActivateCamera
        /// reads by index.
        /// </summary>
        public void MatrixMonitorActivateCameraAsync(string token, System.Guid matrixMonitorId, System.Guid deviceId, object userState) {
            if ((this.onBeginMatrixMonitorActivateCameraDelegate == null)) {
                this.onBeginMatrixMonitorActivateCameraDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMatrixMonitorActivateCamera);
            }
            if ((this.onEndMatrixMonitorActivateCameraDelegate == null)) {
                this.onEndMatrixMonitorActivateCameraDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMatrixMonitorActivateCamera);
            }
            if ((this.onMatrixMonitorActivateCameraCompletedDelegate == null)) {
                this.onMatrixMonitorActivateCameraCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMatrixMonitorActivateCameraCompleted);
            }
            base.InvokeAsync(this.onBeginMatrixMonitorActivateCameraDelegate, new object[] {
                        token,
                        matrixMonitorId,
                        deviceId}, this.onEndMatrixMonitorActivateCameraDelegate, this.onMatrixMonitorActivateCameraCompletedDelegate, userState);
        }

        /// <summary>
        /// Returns the Change array that the service reports for the changesFrom value. The
        /// DateTime is forwarded as given, with no conversion on the client.
        /// </summary>
        public Change[] QueryChanges(string token, System.DateTime changesFrom) {
            return base.Channel.QueryChanges(token, changesFrom);
        }

        /// <summary>
        /// Begin half of the change query. The array is collected with EndQueryChanges.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginQueryChanges(string token, System.DateTime changesFrom, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginQueryChanges(token, changesFrom, callback, asyncState);
        }

        /// <summary>
        /// Returns the Change array from the call started by BeginQueryChanges.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Change[] EndQueryChanges(System.IAsyncResult result) {
            return base.Channel.EndQueryChanges(result);
        }

        /// <summary>
        /// Slot 1 holds a boxed DateTime. It unboxes only to exactly DateTime, so passing a
        /// DateTimeOffset there would throw.
        /// </summary>
        private System.IAsyncResult OnBeginQueryChanges(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.DateTime changesFrom = ((System.DateTime)(inValues[1]));
            return this.BeginQueryChanges(token, changesFrom, callback, asyncState);
        }

        /// <summary>
        /// The whole array becomes the single element of the results array. For example, three
        /// changes give new object[] { Change[3] }, not three separate entries.
        /// </summary>
        private object[] OnEndQueryChanges(System.IAsyncResult result) {
            Change[] retVal = this.EndQueryChanges(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Hands the Change array or the error to QueryChangesCompleted subscribers.
        /// </summary>
        private void OnQueryChangesCompleted(object state) {
            if ((this.QueryChangesCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.QueryChangesCompleted(this, new QueryChangesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void QueryChangesAsync(string token, System.DateTime changesFrom) {
            this.QueryChangesAsync(token, changesFrom, null);
        }

        /// <summary>
        /// Caches the query delegates on first use and starts the call with the token and
        /// changesFrom.
        /// </summary>
        public void QueryChangesAsync(string token, System.DateTime changesFrom, object userState) {
            if ((this.onBeginQueryChangesDelegate == null)) {
                this.onBeginQueryChangesDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginQueryChanges);
            }
            if ((this.onEndQueryChangesDelegate == null)) {
                this.onEndQueryChangesDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndQueryChanges);
            }
            if ((this.onQueryChangesCompletedDelegate == null)) {
                this.onQueryChangesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnQueryChangesCompleted);
            }
            base.InvokeAsync(this.onBeginQueryChangesDelegate, new object[] {
                        token,
                        changesFrom}, this.onEndQueryChangesDelegate, this.onQueryChangesCompletedDelegate, userState);
        }

        /// <summary>
        /// Asks the service for RecorderInfo about recorderId and returns the reply unchanged.
        /// </summary>
        public RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId) {
            return base.Channel.QueryRecorderInfo(token, recorderId);
        }

        /// <summary>
        /// Begin half of the recorder query. The handle goes to EndQueryRecorderInfo.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginQueryRecorderInfo(string token, System.Guid recorderId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginQueryRecorderInfo(token, recorderId, callback, asyncState);
        }

        /// <summary>
        /// Returns the RecorderInfo from the matching Begin call, or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RecorderInfo EndQueryRecorderInfo(System.IAsyncResult result) {
            return base.Channel.EndQueryRecorderInfo(result);
        }

        /// <summary>
        /// Index 0 is the token and index 1 is recorderId, matching QueryRecorderInfoAsync.
        /// </summary>
        private System.IAsyncResult OnBeginQueryRecorderInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid recorderId = ((System.Guid)(inValues[1]));
            return this.BeginQueryRecorderInfo(token, recorderId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the RecorderInfo as element 0 of the results array.
        /// </summary>
        private object[] OnEndQueryRecorderInfo(System.IAsyncResult result) {
            RecorderInfo retVal = this.EndQueryRecorderInfo(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Delivers the RecorderInfo or the error to QueryRecorderInfoCompleted subscribers.
        /// </summary>
        private void OnQueryRecorderInfoCompleted(object state) {
            if ((this.QueryRecorderInfoCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.QueryRecorderInfoCompleted(this, new QueryRecorderInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state.
        /// </summary>
        public void QueryRecorderInfoAsync(string token, System.Guid recorderId) {
            this.QueryRecorderInfoAsync(token, recorderId, null);
        }

        /// <summary>
        /// Starts the recorder query after the three delegates are created once and cached.
        /// </summary>
        public void QueryRecorderInfoAsync(string token, System.Guid recorderId, object userState) {
            if ((this.onBeginQueryRecorderInfoDelegate == null)) {
                this.onBeginQueryRecorderInfoDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginQueryRecorderInfo);
            }
            if ((this.onEndQueryRecorderInfoDelegate == null)) {
                this.onEndQueryRecorderInfoDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndQueryRecorderInfo);
            }
            if ((this.onQueryRecorderInfoCompletedDelegate == null)) {
                this.onQueryRecorderInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnQueryRecorderInfoCompleted);
            }
            base.InvokeAsync(this.onBeginQueryRecorderInfoDelegate, new object[] {
                        token,
                        recorderId}, this.onEndQueryRecorderInfoDelegate, this.onQueryRecorderInfoCompletedDelegate, userState);
        }

        /// <summary>
        /// Passes the device id and the live flag through unchanged and returns the
        /// BookmarkReference that the service sends back.
        /// </summary>
        public BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live) {
            return base.Channel.BookmarkGetNewReference(token, deviceId, live);
        }

        /// <summary>
        /// Begin half of the bookmark request. The handle goes to EndBookmarkGetNewReference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkGetNewReference(string token, System.Guid deviceId, bool live, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkGetNewReference(token, deviceId, live, callback, asyncState);
        }

        /// <summary>
        /// Returns the BookmarkReference from the matching Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public BookmarkReference EndBookmarkGetNewReference(System.IAsyncResult result) {
            return base.Channel.EndBookmarkGetNewReference(result);
        }

        /// <summary>
        /// Slots are token, deviceId and live, in that order.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkGetNewReference(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid deviceId = ((System.Guid)(inValues[1]));
            // Slot 2 is the boxed live flag. Unboxing anything other than a bool there would throw
            // InvalidCastException.
            bool live = ((bool)(inValues[2]));
            return this.BeginBookmarkGetNewReference(token, deviceId, live, callback, asyncState);
        }

        /// <summary>
        /// The reference becomes element 0 of the results array for the completed event.
        /// </summary>
        private object[] OnEndBookmarkGetNewReference(System.IAsyncResult result) {
            BookmarkReference retVal = this.EndBookmarkGetNewReference(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises BookmarkGetNewReferenceCompleted with the reference, or the error, and the
        /// caller's user state.
        /// </summary>
        private void OnBookmarkGetNewReferenceCompleted(object state) {
            if ((this.BookmarkGetNewReferenceCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkGetNewReferenceCompleted(this, new BookmarkGetNewReferenceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards null as user state to the overload that takes userState.
        /// </summary>
        public void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live) {
            this.BookmarkGetNewReferenceAsync(token, deviceId, live, null);
        }
    }
}
