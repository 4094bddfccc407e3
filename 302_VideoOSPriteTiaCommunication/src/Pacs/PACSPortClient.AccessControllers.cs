/*
 * Exposes the PACS service operations on a WCF channel in three calling styles: synchronous,
 * Begin/End pairs, and event-based Async methods that raise a Completed event. Each public
 * convenience method builds a request message from loose arguments and passes it to an explicit
 * PACSPort member. That member forwards the message to base.Channel, and the convenience method
 * unwraps the response fields it returns. The event-based path goes through ClientBase.InvokeAsync
 * in three steps. An OnBegin helper unpacks arguments boxed in an object array, an OnEnd helper
 * boxes the results into a new array, and an On...Completed callback turns that array into event
 * arguments. The three delegates for each operation are created on the first Async call and cached
 * in instance fields for later calls.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using VideoOS.PriteTia.Communication.Pacs;

namespace VideoOS.PriteTia.Communication.Pacs
{
    public partial class PACSPortClient : System.ServiceModel.ClientBase<PACSPort>, PACSPort
    {
        /// <summary>
        /// Explicit interface member, so it can only be reached through a PACSPort reference; that
        /// is why the public overloads cast this to PACSPort. It hands the request message to the
        /// channel without looking at it, and the returned IAsyncResult belongs to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessControllerList(GetAccessControllerListRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAccessControllerList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds a GetAccessControllerListRequest from Limit and StartReference and starts the
        /// channel call without blocking. The IAsyncResult it returns must later be passed to
        /// EndGetAccessControllerList on this same client to collect the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessControllerList(int Limit, string StartReference, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListRequest();
            inValue.Limit = Limit;
            inValue.StartReference = StartReference;
            // The cast is required because the overload that takes a request message exists only
            // as an explicit interface member; without the cast this call would not resolve to it.
            return ((PACSPort)(this)).BeginGetAccessControllerList(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call begun by the explicit Begin member and returns the whole
        /// response message; a fault returned by the service is thrown from here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListResponse PACSPort.EndGetAccessControllerList(System.IAsyncResult result)
        {
            return base.Channel.EndGetAccessControllerList(result);
        }
        
        /// <summary>
        /// Splits one response into two outputs. The controller array goes out through the out
        /// parameter and NextStartReference becomes the return value, so one call delivers both.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetAccessControllerList(System.IAsyncResult result, out VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListResponse retVal = ((PACSPort)(this)).EndGetAccessControllerList(result);
            AccessController = retVal.AccessController;
            return retVal.NextStartReference;
        }
        
        /// <summary>
        /// Has the BeginOperationDelegate shape that InvokeAsync expects. It unboxes the array
        /// built in GetAccessControllerListAsync, with Limit at index 0 and StartReference at index
        /// 1. If only one side changes that order, the casts throw InvalidCastException; for
        /// example, the array {"abc", 10} fails when "abc" is unboxed to int.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessControllerList(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            int Limit = ((int)(inValues[0]));
            string StartReference = ((string)(inValues[1]));
            return this.BeginGetAccessControllerList(Limit, StartReference, callback, asyncState);
        }
        
        /// <summary>
        /// Has the EndOperationDelegate shape; InvokeAsync stores the returned array as the Results
        /// of the completion arguments. The controllers sit at index 0 and the next start reference
        /// at index 1. A response with two controllers and reference "r2" therefore becomes
        /// {AccessController[2], "r2"}.
        /// </summary>
        private object[] OnEndGetAccessControllerList(System.IAsyncResult result)
        {
            // GetDefaultValueForInitialization yields default(T), which is null for this array
            // type, and the out argument on the next line overwrites it before anything reads it.
            VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController = this.GetDefaultValueForInitialization<VideoOS.PriteTia.Communication.Pacs.AccessController[]>();
            string retVal = this.EndGetAccessControllerList(result, out AccessController);
            return new object[] {
                    AccessController,
                    retVal};
        }
        
        /// <summary>
        /// Called through the SendOrPostCallback that InvokeAsync posts when the operation
        /// finishes. The post goes through the async operation that ClientBase created when the
        /// call started, so handlers normally run on the synchronization context of the starting
        /// thread. When no handler is attached, the results and any error are simply discarded.
        /// </summary>
        private void OnGetAccessControllerListCompleted(object state)
        {
            if ((this.GetAccessControllerListCompleted != null))
            {
                // The state is the InvokeAsyncCompletedEventArgs that ClientBase built. Any other
                // object makes this cast throw, so this method only works as the callback passed
                // to InvokeAsync.
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the two-element array from OnEndGetAccessControllerList when the
                // call succeeds. When the End step threw, e.Error carries the exception instead.
                this.GetAccessControllerListCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState. Several concurrent calls of this operation then cannot be told
        /// apart by UserState in the Completed handler.
        /// </summary>
        public void GetAccessControllerListAsync(int Limit, string StartReference)
        {
            this.GetAccessControllerListAsync(Limit, StartReference, null);
        }
        
        /// <summary>
        /// Starts the event-based call and returns at once. The controllers and next reference
        /// arrive only through GetAccessControllerListCompleted, never as a return value.
        /// </summary>
        public void GetAccessControllerListAsync(int Limit, string StartReference, object userState)
        {
            // Each delegate is created on first use and kept in an instance field, so later calls
            // reuse it. If two threads race here each may assign one, which does no harm because
            // both bind the same method.
            if ((this.onBeginGetAccessControllerListDelegate == null))
            {
                this.onBeginGetAccessControllerListDelegate = new BeginOperationDelegate(this.OnBeginGetAccessControllerList);
            }
            if ((this.onEndGetAccessControllerListDelegate == null))
            {
                this.onEndGetAccessControllerListDelegate = new EndOperationDelegate(this.OnEndGetAccessControllerList);
            }
            if ((this.onGetAccessControllerListCompletedDelegate == null))
            {
                this.onGetAccessControllerListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessControllerListCompleted);
            }
            // Limit is boxed at index 0 and StartReference at index 1, the order that
            // OnBeginGetAccessControllerList unpacks.
            base.InvokeAsync(this.onBeginGetAccessControllerListDelegate, new object[] {
                        Limit,
                        StartReference}, this.onEndGetAccessControllerListDelegate, this.onGetAccessControllerListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level call that blocks the calling thread until the channel returns
        /// the response or throws.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerResponse PACSPort.GetAccessController(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest request)
        {
            return base.Channel.GetAccessController(request);
        }
        
        /// <summary>
        /// Sends all tokens in one request and returns the AccessController array of the response
        /// as it comes. Nothing here checks that its length or order matches the Token array.
        /// </summary>
        public VideoOS.PriteTia.Communication.Pacs.AccessController[] GetAccessController(string[] Token)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest();
            inValue.Token = Token;
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerResponse retVal = ((PACSPort)(this)).GetAccessController(inValue);
            return retVal.AccessController;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetAccessController(VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAccessController(request, callback, asyncState);
        }
        
        /// <summary>
        /// Async form of the lookup by token. It uses the same request shape as the synchronous
        /// GetAccessController, so both paths send an identical message for the same tokens.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessController(string[] Token, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginGetAccessController(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the full GetAccessControllerResponse. It is the only way to see response content
        /// other than the controller array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetAccessControllerResponse PACSPort.EndGetAccessController(System.IAsyncResult result)
        {
            return base.Channel.EndGetAccessController(result);
        }
        
        /// <summary>
        /// Unwraps only the AccessController array. The explicit PACSPort.EndGetAccessController
        /// member returns the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoOS.PriteTia.Communication.Pacs.AccessController[] EndGetAccessController(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.GetAccessControllerResponse retVal = ((PACSPort)(this)).EndGetAccessController(result);
            return retVal.AccessController;
        }
        
        /// <summary>
        /// Index 0 of inValues holds the token array that GetAccessControllerAsync wrapped there as
        /// a single element.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessController(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginGetAccessController(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the controllers in a one-element array, so Completed handlers find them at index 0
        /// of e.Results.
        /// </summary>
        private object[] OnEndGetAccessController(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.AccessController[] retVal = this.EndGetAccessController(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Follows the same completion pattern as the list operation, with
        /// GetAccessControllerCompletedEventArgs receiving the one-element result array. If no
        /// handler is subscribed, the outcome is dropped.
        /// </summary>
        private void OnGetAccessControllerCompleted(object state)
        {
            if ((this.GetAccessControllerCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAccessControllerCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetAccessControllerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAccessControllerAsync(string[] Token)
        {
            this.GetAccessControllerAsync(Token, null);
        }
        
        /// <summary>
        /// Starts the event-based lookup; the controllers are delivered through
        /// GetAccessControllerCompleted.
        /// </summary>
        public void GetAccessControllerAsync(string[] Token, object userState)
        {
            if ((this.onBeginGetAccessControllerDelegate == null))
            {
                this.onBeginGetAccessControllerDelegate = new BeginOperationDelegate(this.OnBeginGetAccessController);
            }
            if ((this.onEndGetAccessControllerDelegate == null))
            {
                this.onEndGetAccessControllerDelegate = new EndOperationDelegate(this.OnEndGetAccessController);
            }
            if ((this.onGetAccessControllerCompletedDelegate == null))
            {
                this.onGetAccessControllerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessControllerCompleted);
            }
            // Token is wrapped explicitly in new object[] {Token}. Because of array covariance, a
            // string[] could otherwise be passed directly as the object[] argument, spreading each
            // token over its own slot. OnBeginGetAccessController would then fail casting a single
            // string to string[].
            base.InvokeAsync(this.onBeginGetAccessControllerDelegate, new object[] {
                        Token}, this.onEndGetAccessControllerDelegate, this.onGetAccessControllerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level forward of the set operation to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.SetAccessControllerResponse PACSPort.SetAccessController(VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest request)
        {
            return base.Channel.SetAccessController(request);
        }
        
        /// <summary>
        /// Sends the whole controller array in one request and returns the Token array of the
        /// response. How those tokens line up with the input controllers is decided by the service,
        /// not by this method.
        /// </summary>
        public string[] SetAccessController(VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest inValue = new VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest();
            inValue.AccessController = AccessController;
            VideoOS.PriteTia.Communication.Pacs.SetAccessControllerResponse retVal = ((PACSPort)(this)).SetAccessController(inValue);
            return retVal.Token;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginSetAccessController(VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetAccessController(request, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the set operation without blocking. The resulting tokens are read back with
        /// EndSetAccessController using the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAccessController(VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest inValue = new VideoOS.PriteTia.Communication.Pacs.SetAccessControllerRequest();
            inValue.AccessController = AccessController;
            return ((PACSPort)(this)).BeginSetAccessController(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.SetAccessControllerResponse PACSPort.EndSetAccessController(System.IAsyncResult result)
        {
            return base.Channel.EndSetAccessController(result);
        }
        
        /// <summary>
        /// Unwraps the Token array from the set response; a fault returned by the service is thrown
        /// here rather than from the Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndSetAccessController(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.SetAccessControllerResponse retVal = ((PACSPort)(this)).EndSetAccessController(result);
            return retVal.Token;
        }
        
        /// <summary>
        /// Index 0 is the controller array, which SetAccessControllerAsync wrapped as one element
        /// for the same covariance reason as in the token lookup.
        /// </summary>
        private System.IAsyncResult OnBeginSetAccessController(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController = ((VideoOS.PriteTia.Communication.Pacs.AccessController[])(inValues[0]));
            return this.BeginSetAccessController(AccessController, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the returned tokens at index 0 of what becomes e.Results for
        /// SetAccessControllerCompleted.
        /// </summary>
        private object[] OnEndSetAccessController(System.IAsyncResult result)
        {
            string[] retVal = this.EndSetAccessController(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the ClientBase completion arguments into SetAccessControllerCompletedEventArgs,
        /// passing through the results, error, cancelled flag and user state unchanged.
        /// </summary>
        private void OnSetAccessControllerCompleted(object state)
        {
            if ((this.SetAccessControllerCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAccessControllerCompleted(this, new VideoOS.PriteTia.Communication.Pacs.SetAccessControllerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAccessControllerAsync(VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController)
        {
            this.SetAccessControllerAsync(AccessController, null);
        }
        
        /// <summary>
        /// Starts the event-based set call; the resulting tokens arrive through
        /// SetAccessControllerCompleted.
        /// </summary>
        public void SetAccessControllerAsync(VideoOS.PriteTia.Communication.Pacs.AccessController[] AccessController, object userState)
        {
            if ((this.onBeginSetAccessControllerDelegate == null))
            {
                this.onBeginSetAccessControllerDelegate = new BeginOperationDelegate(this.OnBeginSetAccessController);
            }
            if ((this.onEndSetAccessControllerDelegate == null))
            {
                this.onEndSetAccessControllerDelegate = new EndOperationDelegate(this.OnEndSetAccessController);
            }
            if ((this.onSetAccessControllerCompletedDelegate == null))
            {
                this.onSetAccessControllerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAccessControllerCompleted);
            }
            // The controller array is wrapped explicitly so covariance cannot spread its items
            // across separate inValues slots.
            base.InvokeAsync(this.onBeginSetAccessControllerDelegate, new object[] {
                        AccessController}, this.onEndSetAccessControllerDelegate, this.onSetAccessControllerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level forward of the remove operation; the response message is
        /// returned to the caller of this explicit member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerResponse PACSPort.RemoveAccessController(VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest request)
        {
            return base.Channel.RemoveAccessController(request);
        }
        
        /// <summary>
        /// Has no return value. The response is received and discarded, so success shows only as
        /// the absence of an exception.
        /// </summary>
        public void RemoveAccessController(string[] Token)
        {
            VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest();
            inValue.Token = Token;
            ((PACSPort)(this)).RemoveAccessController(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginRemoveAccessController(VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRemoveAccessController(request, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the remove call without blocking. EndRemoveAccessController must still be called
        /// with the IAsyncResult to finish the call and see any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveAccessController(string[] Token, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerRequest();
            inValue.Token = Token;
            return ((PACSPort)(this)).BeginRemoveAccessController(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RemoveAccessControllerResponse PACSPort.EndRemoveAccessController(System.IAsyncResult result)
        {
            return base.Channel.EndRemoveAccessController(result);
        }
        
        /// <summary>
        /// Calls End only to complete the operation and raise any fault; the response message is
        /// dropped.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndRemoveAccessController(System.IAsyncResult result)
        {
            ((PACSPort)(this)).EndRemoveAccessController(result);
        }
        
        /// <summary>
        /// Unpacks the token array from index 0, where RemoveAccessControllerAsync placed it as a
        /// single element.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveAccessController(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string[] Token = ((string[])(inValues[0]));
            return this.BeginRemoveAccessController(Token, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null rather than an empty array, so e.Results is null whether the call succeeded
        /// or failed. Completed handlers must rely on e.Error to tell the two apart.
        /// </summary>
        private object[] OnEndRemoveAccessController(System.IAsyncResult result)
        {
            this.EndRemoveAccessController(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs because this operation has no results to carry.
        /// Only the error, cancelled flag and user state reach the handler.
        /// </summary>
        private void OnRemoveAccessControllerCompleted(object state)
        {
            if ((this.RemoveAccessControllerCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveAccessControllerCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveAccessControllerAsync(string[] Token)
        {
            this.RemoveAccessControllerAsync(Token, null);
        }
        
        /// <summary>
        /// Starts the event-based remove. Its outcome is reported only through
        /// RemoveAccessControllerCompleted, and only if a handler is attached.
        /// </summary>
        public void RemoveAccessControllerAsync(string[] Token, object userState)
        {
            if ((this.onBeginRemoveAccessControllerDelegate == null))
            {
                this.onBeginRemoveAccessControllerDelegate = new BeginOperationDelegate(this.OnBeginRemoveAccessController);
            }
            if ((this.onEndRemoveAccessControllerDelegate == null))
            {
                this.onEndRemoveAccessControllerDelegate = new EndOperationDelegate(this.OnEndRemoveAccessController);
            }
            if ((this.onRemoveAccessControllerCompletedDelegate == null))
            {
                this.onRemoveAccessControllerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAccessControllerCompleted);
            }
            // The token array is wrapped as one element, matching the cast in
            // OnBeginRemoveAccessController.
            base.InvokeAsync(this.onBeginRemoveAccessControllerDelegate, new object[] {
                        Token}, this.onEndRemoveAccessControllerDelegate, this.onRemoveAccessControllerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level forward for the standard attribute list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListResponse PACSPort.GetStandardAttributeList(VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest request)
        {
            return base.Channel.GetStandardAttributeList(request);
        }
        
        /// <summary>
        /// The operation takes no arguments, so an empty request message is created and sent. The
        /// Attribute array of the response is returned.
        /// </summary>
        public VideoOS.PriteTia.Communication.Pacs.Attribute[] GetStandardAttributeList()
        {
            VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest();
            VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListResponse retVal = ((PACSPort)(this)).GetStandardAttributeList(inValue);
            return retVal.Attribute;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetStandardAttributeList(VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetStandardAttributeList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the standard attribute list call with a fresh empty request; only the callback
        /// and state come from the caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStandardAttributeList(System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListRequest();
            return ((PACSPort)(this)).BeginGetStandardAttributeList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListResponse PACSPort.EndGetStandardAttributeList(System.IAsyncResult result)
        {
            return base.Channel.EndGetStandardAttributeList(result);
        }
        
        /// <summary>
        /// Unwraps the Attribute array after the channel call completes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoOS.PriteTia.Communication.Pacs.Attribute[] EndGetStandardAttributeList(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListResponse retVal = ((PACSPort)(this)).EndGetStandardAttributeList(result);
            return retVal.Attribute;
        }
        
        /// <summary>
        /// inValues is ignored because GetStandardAttributeListAsync passes null for it. Indexing
        /// it here would throw NullReferenceException.
        /// </summary>
        private System.IAsyncResult OnBeginGetStandardAttributeList(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginGetStandardAttributeList(callback, asyncState);
        }
        
        /// <summary>
        /// The attribute array goes to index 0 of the results that
        /// GetStandardAttributeListCompleted receives.
        /// </summary>
        private object[] OnEndGetStandardAttributeList(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.Attribute[] retVal = this.EndGetStandardAttributeList(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the completion state into GetStandardAttributeListCompletedEventArgs; nothing
        /// happens if no handler is attached.
        /// </summary>
        private void OnGetStandardAttributeListCompleted(object state)
        {
            if ((this.GetStandardAttributeListCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStandardAttributeListCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetStandardAttributeListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStandardAttributeListAsync()
        {
            this.GetStandardAttributeListAsync(null);
        }
        
        /// <summary>
        /// Starts the event-based standard attribute list call; the attributes arrive through
        /// GetStandardAttributeListCompleted.
        /// </summary>
        public void GetStandardAttributeListAsync(object userState)
        {
            if ((this.onBeginGetStandardAttributeListDelegate == null))
            {
                this.onBeginGetStandardAttributeListDelegate = new BeginOperationDelegate(this.OnBeginGetStandardAttributeList);
            }
            if ((this.onEndGetStandardAttributeListDelegate == null))
            {
                this.onEndGetStandardAttributeListDelegate = new EndOperationDelegate(this.OnEndGetStandardAttributeList);
            }
            if ((this.onGetStandardAttributeListCompletedDelegate == null))
            {
                this.onGetStandardAttributeListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStandardAttributeListCompleted);
            }
            // Passes null as the argument array, which matches OnBeginGetStandardAttributeList
            // never reading it.
            base.InvokeAsync(this.onBeginGetStandardAttributeListDelegate, null, this.onEndGetStandardAttributeListDelegate, this.onGetStandardAttributeListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level forward for the vendor attribute list, which uses its own
        /// request and response types, separate from the standard list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListResponse PACSPort.GetVendorAttributeList(VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest request)
        {
            return base.Channel.GetVendorAttributeList(request);
        }
        
        /// <summary>
        /// Sends an empty vendor list request and returns the Attribute array of the response,
        /// following the same shape as GetStandardAttributeList.
        /// </summary>
        public VideoOS.PriteTia.Communication.Pacs.Attribute[] GetVendorAttributeList()
        {
            VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest();
            VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListResponse retVal = ((PACSPort)(this)).GetVendorAttributeList(inValue);
            return retVal.Attribute;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginGetVendorAttributeList(VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetVendorAttributeList(request, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the vendor attribute list call with a new empty request message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVendorAttributeList(System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest inValue = new VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListRequest();
            return ((PACSPort)(this)).BeginGetVendorAttributeList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListResponse PACSPort.EndGetVendorAttributeList(System.IAsyncResult result)
        {
            return base.Channel.EndGetVendorAttributeList(result);
        }
        
        /// <summary>
        /// Unwraps the vendor Attribute array once the channel call completes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public VideoOS.PriteTia.Communication.Pacs.Attribute[] EndGetVendorAttributeList(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListResponse retVal = ((PACSPort)(this)).EndGetVendorAttributeList(result);
            return retVal.Attribute;
        }
        
        /// <summary>
        /// Ignores inValues, since GetVendorAttributeListAsync supplies null for it.
        /// </summary>
        private System.IAsyncResult OnBeginGetVendorAttributeList(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginGetVendorAttributeList(callback, asyncState);
        }
        
        /// <summary>
        /// The attribute array becomes index 0 of the completion Results.
        /// </summary>
        private object[] OnEndGetVendorAttributeList(System.IAsyncResult result)
        {
            VideoOS.PriteTia.Communication.Pacs.Attribute[] retVal = this.EndGetVendorAttributeList(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the completion state into GetVendorAttributeListCompletedEventArgs for
        /// subscribed handlers.
        /// </summary>
        private void OnGetVendorAttributeListCompleted(object state)
        {
            if ((this.GetVendorAttributeListCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVendorAttributeListCompleted(this, new VideoOS.PriteTia.Communication.Pacs.GetVendorAttributeListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVendorAttributeListAsync()
        {
            this.GetVendorAttributeListAsync(null);
        }
        
        public void GetVendorAttributeListAsync(object userState)
        {
            if ((this.onBeginGetVendorAttributeListDelegate == null))
            {
                this.onBeginGetVendorAttributeListDelegate = new BeginOperationDelegate(this.OnBeginGetVendorAttributeList);
            }
            if ((this.onEndGetVendorAttributeListDelegate == null))
            {
                this.onEndGetVendorAttributeListDelegate = new EndOperationDelegate(this.OnEndGetVendorAttributeList);
            }
            if ((this.onGetVendorAttributeListCompletedDelegate == null))
            {
                this.onGetVendorAttributeListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVendorAttributeListCompleted);
            }
            // Passes null for the argument array because the vendor list takes no parameters.
            base.InvokeAsync(this.onBeginGetVendorAttributeListDelegate, null, this.onEndGetVendorAttributeListDelegate, this.onGetVendorAttributeListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level forward of the access check.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.VerifyRequestResponse PACSPort.VerifyRequest(VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest request)
        {
            return base.Channel.VerifyRequest(request);
        }
        
        /// <summary>
        /// Copies six arguments into one VerifyRequestRequest and returns AccessGranted, with the
        /// response's Reason in the out parameter. Nothing is checked on the client side, so null
        /// tokens or arrays are placed into the request as they are.
        /// </summary>
        public bool VerifyRequest(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment, out string Reason)
        {
            VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest inValue = new VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest();
            inValue.Token = Token;
            inValue.IdData = IdData;
            inValue.SourceToken = SourceToken;
            inValue.TargetToken = TargetToken;
            inValue.Action = Action;
            inValue.Environment = Environment;
            VideoOS.PriteTia.Communication.Pacs.VerifyRequestResponse retVal = ((PACSPort)(this)).VerifyRequest(inValue);
            Reason = retVal.Reason;
            return retVal.AccessGranted;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginVerifyRequest(VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginVerifyRequest(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds the same six-field request as the synchronous VerifyRequest and starts it.
        /// AccessGranted and Reason are read back with EndVerifyRequest.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginVerifyRequest(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest inValue = new VideoOS.PriteTia.Communication.Pacs.VerifyRequestRequest();
            inValue.Token = Token;
            inValue.IdData = IdData;
            inValue.SourceToken = SourceToken;
            inValue.TargetToken = TargetToken;
            inValue.Action = Action;
            inValue.Environment = Environment;
            return ((PACSPort)(this)).BeginVerifyRequest(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.VerifyRequestResponse PACSPort.EndVerifyRequest(System.IAsyncResult result)
        {
            return base.Channel.EndVerifyRequest(result);
        }
        
        /// <summary>
        /// Returns AccessGranted and sets Reason from the same response, mirroring the synchronous
        /// overload.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndVerifyRequest(System.IAsyncResult result, out string Reason)
        {
            VideoOS.PriteTia.Communication.Pacs.VerifyRequestResponse retVal = ((PACSPort)(this)).EndVerifyRequest(result);
            Reason = retVal.Reason;
            return retVal.AccessGranted;
        }
        
        /// <summary>
        /// Unpacks six arguments in the fixed order Token, IdData, SourceToken, TargetToken,
        /// Action, Environment, and VerifyRequestAsync must box them in the same order.
        /// SourceToken, TargetToken and Action are all strings, so swapping two of them would pass
        /// every cast and silently send wrong values.
        /// </summary>
        private System.IAsyncResult OnBeginVerifyRequest(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string Token = ((string)(inValues[0]));
            VideoOS.PriteTia.Communication.Pacs.IdData[] IdData = ((VideoOS.PriteTia.Communication.Pacs.IdData[])(inValues[1]));
            string SourceToken = ((string)(inValues[2]));
            string TargetToken = ((string)(inValues[3]));
            string Action = ((string)(inValues[4]));
            VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment = ((VideoOS.PriteTia.Communication.Pacs.NameValue[])(inValues[5]));
            return this.BeginVerifyRequest(Token, IdData, SourceToken, TargetToken, Action, Environment, callback, asyncState);
        }
        
        /// <summary>
        /// Results gets Reason at index 0 and the boxed AccessGranted bool at index 1. For example,
        /// a denial with reason "expired" yields {"expired", false}.
        /// </summary>
        private object[] OnEndVerifyRequest(System.IAsyncResult result)
        {
            string Reason = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndVerifyRequest(result, out Reason);
            return new object[] {
                    Reason,
                    retVal};
        }
        
        /// <summary>
        /// Converts the completion state into VerifyRequestCompletedEventArgs, which receives the
        /// two-element Reason and AccessGranted array as its results.
        /// </summary>
        private void OnVerifyRequestCompleted(object state)
        {
            if ((this.VerifyRequestCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.VerifyRequestCompleted(this, new VideoOS.PriteTia.Communication.Pacs.VerifyRequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void VerifyRequestAsync(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment)
        {
            this.VerifyRequestAsync(Token, IdData, SourceToken, TargetToken, Action, Environment, null);
        }
        
        /// <summary>
        /// Starts the event-based access check; AccessGranted and Reason arrive through
        /// VerifyRequestCompleted.
        /// </summary>
        public void VerifyRequestAsync(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment, object userState)
        {
            if ((this.onBeginVerifyRequestDelegate == null))
            {
                this.onBeginVerifyRequestDelegate = new BeginOperationDelegate(this.OnBeginVerifyRequest);
            }
            if ((this.onEndVerifyRequestDelegate == null))
            {
                this.onEndVerifyRequestDelegate = new EndOperationDelegate(this.OnEndVerifyRequest);
            }
            if ((this.onVerifyRequestCompletedDelegate == null))
            {
                this.onVerifyRequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnVerifyRequestCompleted);
            }
            // Boxing order here must match the indexes read in OnBeginVerifyRequest.
            base.InvokeAsync(this.onBeginVerifyRequestDelegate, new object[] {
                        Token,
                        IdData,
                        SourceToken,
                        TargetToken,
                        Action,
                        Environment}, this.onEndVerifyRequestDelegate, this.onVerifyRequestCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous message-level forward of the access request operation, sent as its own
        /// operation with its own message types.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RequestAccessResponse PACSPort.RequestAccess(VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest request)
        {
            return base.Channel.RequestAccess(request);
        }
        
        /// <summary>
        /// Has the same arguments and result shape as VerifyRequest but builds a
        /// RequestAccessRequest and calls a separate operation. The two paths share no code, so a
        /// change to one is not carried over to the other.
        /// </summary>
        public bool RequestAccess(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment, out string Reason)
        {
            VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest();
            inValue.Token = Token;
            inValue.IdData = IdData;
            inValue.SourceToken = SourceToken;
            inValue.TargetToken = TargetToken;
            inValue.Action = Action;
            inValue.Environment = Environment;
            VideoOS.PriteTia.Communication.Pacs.RequestAccessResponse retVal = ((PACSPort)(this)).RequestAccess(inValue);
            Reason = retVal.Reason;
            return retVal.AccessGranted;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult PACSPort.BeginRequestAccess(VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRequestAccess(request, callback, asyncState);
        }
        
        /// <summary>
        /// Starts the access request with the same six request fields as the synchronous
        /// RequestAccess.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRequestAccess(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment, System.AsyncCallback callback, object asyncState)
        {
            VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest inValue = new VideoOS.PriteTia.Communication.Pacs.RequestAccessRequest();
            inValue.Token = Token;
            inValue.IdData = IdData;
            inValue.SourceToken = SourceToken;
            inValue.TargetToken = TargetToken;
            inValue.Action = Action;
            inValue.Environment = Environment;
            return ((PACSPort)(this)).BeginRequestAccess(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.RequestAccessResponse PACSPort.EndRequestAccess(System.IAsyncResult result)
        {
            return base.Channel.EndRequestAccess(result);
        }
        
        /// <summary>
        /// Returns AccessGranted and sets Reason from the completed access request response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndRequestAccess(System.IAsyncResult result, out string Reason)
        {
            VideoOS.PriteTia.Communication.Pacs.RequestAccessResponse retVal = ((PACSPort)(this)).EndRequestAccess(result);
            Reason = retVal.Reason;
            return retVal.AccessGranted;
        }
        
        /// <summary>
        /// Unpacks the six arguments in the same order RequestAccessAsync boxes them. The three
        /// adjacent string arguments would not fail a cast if swapped.
        /// </summary>
        private System.IAsyncResult OnBeginRequestAccess(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string Token = ((string)(inValues[0]));
            VideoOS.PriteTia.Communication.Pacs.IdData[] IdData = ((VideoOS.PriteTia.Communication.Pacs.IdData[])(inValues[1]));
            string SourceToken = ((string)(inValues[2]));
            string TargetToken = ((string)(inValues[3]));
            string Action = ((string)(inValues[4]));
            VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment = ((VideoOS.PriteTia.Communication.Pacs.NameValue[])(inValues[5]));
            return this.BeginRequestAccess(Token, IdData, SourceToken, TargetToken, Action, Environment, callback, asyncState);
        }
        
        /// <summary>
        /// Results holds Reason at index 0 and the boxed AccessGranted at index 1, the same layout
        /// as the VerifyRequest path.
        /// </summary>
        private object[] OnEndRequestAccess(System.IAsyncResult result)
        {
            string Reason = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndRequestAccess(result, out Reason);
            return new object[] {
                    Reason,
                    retVal};
        }
        
        /// <summary>
        /// Converts the completion state into RequestAccessCompletedEventArgs for subscribed
        /// handlers; without a handler the outcome and any error are dropped.
        /// </summary>
        private void OnRequestAccessCompleted(object state)
        {
            if ((this.RequestAccessCompleted != null))
            {
                System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PACSPort>.InvokeAsyncCompletedEventArgs)(state));
                this.RequestAccessCompleted(this, new VideoOS.PriteTia.Communication.Pacs.RequestAccessCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RequestAccessAsync(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment)
        {
            this.RequestAccessAsync(Token, IdData, SourceToken, TargetToken, Action, Environment, null);
        }
        
        /// <summary>
        /// Starts the event-based access request; the result arrives through
        /// RequestAccessCompleted.
        /// </summary>
        public void RequestAccessAsync(string Token, VideoOS.PriteTia.Communication.Pacs.IdData[] IdData, string SourceToken, string TargetToken, string Action, VideoOS.PriteTia.Communication.Pacs.NameValue[] Environment, object userState)
        {
            if ((this.onBeginRequestAccessDelegate == null))
            {
                this.onBeginRequestAccessDelegate = new BeginOperationDelegate(this.OnBeginRequestAccess);
            }
            if ((this.onEndRequestAccessDelegate == null))
            {
                this.onEndRequestAccessDelegate = new EndOperationDelegate(this.OnEndRequestAccess);
            }
            if ((this.onRequestAccessCompletedDelegate == null))
            {
                this.onRequestAccessCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRequestAccessCompleted);
            }
            // Argument order here must match OnBeginRequestAccess index for index.
            base.InvokeAsync(this.onBeginRequestAccessDelegate, new object[] {
                        Token,
                        IdData,
                        SourceToken,
                        TargetToken,
                        Action,
                        Environment}, this.onEndRequestAccessDelegate, this.onRequestAccessCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Message-level call for the credential info list. Like the other explicit members, it
        /// passes the request to base.Channel and returns the response unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoListResponse PACSPort.GetCredentialInfoList(VideoOS.PriteTia.Communication.Pacs.GetCredentialInfoListRequest request)
        {
            return base.Channel.GetCredentialInfoList(request);
        }
    }
}
