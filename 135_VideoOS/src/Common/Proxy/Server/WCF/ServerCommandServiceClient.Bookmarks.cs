/*
 * Forwards bookmark calls from the client to the service channel: creating, updating, deleting,
 * fetching, searching by time and searching from a given bookmark. Most operations come in three
 * styles: a blocking call, a Begin/End pair on the IAsyncResult pattern, and an event-based Async
 * method. The event-based path runs through ClientBase.InvokeAsync. The Async method packs its
 * arguments into an object array, and OnBegin unpacks them by index and calls Begin. When the call
 * finishes, OnEnd calls End and wraps any result in an array. The matching OnCompleted method then
 * raises the public Completed event. The three delegates for each operation are created on first
 * use and kept in fields.
 */
namespace VideoOS.Common.Proxy.Server.WCF {
    
    
    public partial class ServerCommandServiceClient : System.ServiceModel.ClientBase<IServerCommandService>, IServerCommandService {
        /// <summary>
        /// Starts a new-reference request for a device without blocking and reports through the
        /// completion callback. token sits at index 0, deviceId at 1 and live at 2, and
        /// OnBeginBookmarkGetNewReference reads the array back in that order.
        /// </summary>
        public void BookmarkGetNewReferenceAsync(string token, System.Guid deviceId, bool live, object userState) {
            // Each delegate is built only while its field is still null, so repeated Async calls
            // reuse the same three instances instead of allocating new ones per call.
            if ((this.onBeginBookmarkGetNewReferenceDelegate == null)) {
                this.onBeginBookmarkGetNewReferenceDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkGetNewReference);
            }
            if ((this.onEndBookmarkGetNewReferenceDelegate == null)) {
                this.onEndBookmarkGetNewReferenceDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkGetNewReference);
            }
            // A SendOrPostCallback is the shape InvokeAsync needs for the completion step, which
            // it posts through the AsyncOperation it creates for this call's userState.
            if ((this.onBookmarkGetNewReferenceCompletedDelegate == null)) {
                this.onBookmarkGetNewReferenceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkGetNewReferenceCompleted);
            }
            // InvokeAsync runs the begin delegate with this array, runs the end delegate when the
            // reply arrives and passes the outcome to the completion delegate. userState travels
            // alongside so callers can tell overlapping calls apart.
            this.InvokeAsync(this.onBeginBookmarkGetNewReferenceDelegate, new object[] {
                        token,
                        deviceId,
                        live}, this.onEndBookmarkGetNewReferenceDelegate, this.onBookmarkGetNewReferenceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks the calling thread until the service replies and returns the Bookmark it sends
        /// back. Any communication or service error is thrown straight to the caller. No argument
        /// is checked here; the eight values go to the channel unchanged.
        /// </summary>
        public Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this member from default IntelliSense lists but leaves it
        /// callable. The returned IAsyncResult must later be handed to EndBookmarkCreate to collect
        /// the Bookmark or the error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult produced by BeginBookmarkCreate. The call waits if the
        /// operation has not finished, and it rethrows any error the operation hit.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark EndBookmarkCreate(System.IAsyncResult result) {
            return base.Channel.EndBookmarkCreate(result);
        }
        
        /// <summary>
        /// Adapts the begin delegate's untyped signature to the typed Begin method. Each cast must
        /// match the position BookmarkCreateAsync used: index 0 is token, 1 is deviceId, 2 to 4 are
        /// the three times and 5 to 7 the three strings. Swapping deviceId and timeBegin would
        /// throw InvalidCastException. Swapping two strings would go through silently with the
        /// wrong values.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkCreate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid deviceId = ((System.Guid)(inValues[1]));
            System.DateTime timeBegin = ((System.DateTime)(inValues[2]));
            System.DateTime timeTrigged = ((System.DateTime)(inValues[3]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[4]));
            string reference = ((string)(inValues[5]));
            string header = ((string)(inValues[6]));
            string description = ((string)(inValues[7]));
            // callback and asyncState come from InvokeAsync, not from the user, so completion is
            // routed back through ClientBase's own machinery.
            return this.BeginBookmarkCreate(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single Bookmark in a one-element array because the end delegate must return
        /// object[]. That array becomes e.Results in the completion step. If EndBookmarkCreate
        /// throws, no array is returned and InvokeAsync reports the exception as e.Error instead.
        /// </summary>
        private object[] OnEndBookmarkCreate(System.IAsyncResult result) {
            Bookmark retVal = this.EndBookmarkCreate(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs on the context InvokeAsync posts to. With no subscriber to BookmarkCreateCompleted
        /// the result and any error are dropped without a trace.
        /// </summary>
        private void OnBookmarkCreateCompleted(object state) {
            if ((this.BookmarkCreateCompleted != null)) {
                // The state argument is always the InvokeAsyncCompletedEventArgs that InvokeAsync
                // builds, so this cast holds on this path. Its Results, Error, Cancelled and
                // UserState are copied field for field into the typed event args.
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkCreateCompleted(this, new BookmarkCreateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState. Completed handlers then see UserState
        /// as null and cannot tell concurrent creates apart.
        /// </summary>
        public void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            this.BookmarkCreateAsync(token, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, null);
        }
        
        /// <summary>
        /// Fires the create without blocking; the outcome arrives only through
        /// BookmarkCreateCompleted. Exceptions from the service call surface as the event's Error,
        /// not as a throw from this method.
        /// </summary>
        public void BookmarkCreateAsync(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState) {
            if ((this.onBeginBookmarkCreateDelegate == null)) {
                this.onBeginBookmarkCreateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkCreate);
            }
            if ((this.onEndBookmarkCreateDelegate == null)) {
                this.onEndBookmarkCreateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkCreate);
            }
            if ((this.onBookmarkCreateCompletedDelegate == null)) {
                this.onBookmarkCreateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkCreateCompleted);
            }
            // Eight values in this exact order; OnBeginBookmarkCreate unpacks by index, so adding
            // or moving a parameter means changing both places together.
            this.InvokeAsync(this.onBeginBookmarkCreateDelegate, new object[] {
                        token,
                        deviceId,
                        timeBegin,
                        timeTrigged,
                        timeEnd,
                        reference,
                        header,
                        description}, this.onEndBookmarkCreateDelegate, this.onBookmarkCreateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same as BookmarkCreate but takes a bookmarkId ahead of deviceId, and returns the
        /// Bookmark the service sends back. Blocks until the reply or an error arrives.
        /// </summary>
        public Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            return base.Channel.BookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
        }
        
        /// <summary>
        /// IAsyncResult-style start of the update, hidden from default IntelliSense. Pair every
        /// call with EndBookmarkUpdate.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the updated Bookmark, or rethrows the failure, for an IAsyncResult from
        /// BeginBookmarkUpdate.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark EndBookmarkUpdate(System.IAsyncResult result) {
            return base.Channel.EndBookmarkUpdate(result);
        }

        /// <summary>
        /// bookmarkId at index 1 pushes every later value one slot right compared with create.
        /// deviceId is at 2, the times at 3 to 5 and the strings at 6 to 8, nine values in all,
        /// matching BookmarkUpdateAsync's array.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid bookmarkId = ((System.Guid)(inValues[1]));
            System.Guid deviceId = ((System.Guid)(inValues[2]));
            System.DateTime timeBegin = ((System.DateTime)(inValues[3]));
            System.DateTime timeTrigged = ((System.DateTime)(inValues[4]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[5]));
            string reference = ((string)(inValues[6]));
            string header = ((string)(inValues[7]));
            string description = ((string)(inValues[8]));
            return this.BeginBookmarkUpdate(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, callback, asyncState);
        }
        
        /// <summary>
        /// Boxes the returned Bookmark into a one-element array for e.Results. An exception from
        /// EndBookmarkUpdate skips this and becomes e.Error.
        /// </summary>
        private object[] OnEndBookmarkUpdate(System.IAsyncResult result) {
            Bookmark retVal = this.EndBookmarkUpdate(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises BookmarkUpdateCompleted only when a handler is attached; otherwise the outcome,
        /// including any error, is discarded.
        /// </summary>
        private void OnBookmarkUpdateCompleted(object state) {
            if ((this.BookmarkUpdateCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkUpdateCompleted(this, new BookmarkUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description) {
            this.BookmarkUpdateAsync(token, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, null);
        }
        
        /// <summary>
        /// Non-blocking update; results and errors are delivered only through
        /// BookmarkUpdateCompleted.
        /// </summary>
        public void BookmarkUpdateAsync(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description, object userState) {
            if ((this.onBeginBookmarkUpdateDelegate == null)) {
                this.onBeginBookmarkUpdateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkUpdate);
            }
            if ((this.onEndBookmarkUpdateDelegate == null)) {
                this.onEndBookmarkUpdateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkUpdate);
            }
            if ((this.onBookmarkUpdateCompletedDelegate == null)) {
                this.onBookmarkUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkUpdateCompleted);
            }
            // Nine-element array whose order must stay identical to the reads in
            // OnBeginBookmarkUpdate.
            this.InvokeAsync(this.onBeginBookmarkUpdateDelegate, new object[] {
                        token,
                        bookmarkId,
                        deviceId,
                        timeBegin,
                        timeTrigged,
                        timeEnd,
                        reference,
                        header,
                        description}, this.onEndBookmarkUpdateDelegate, this.onBookmarkUpdateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking delete with no return value. Failure shows up only as an exception from the
        /// channel.
        /// </summary>
        public void BookmarkDelete(string token, System.Guid bookmarkId) {
            base.Channel.BookmarkDelete(token, bookmarkId);
        }
        
        /// <summary>
        /// Starts the delete on the IAsyncResult pattern. EndBookmarkDelete must still be called to
        /// observe any error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkDelete(string token, System.Guid bookmarkId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkDelete(token, bookmarkId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing; its only job is to complete the operation and rethrow a failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndBookmarkDelete(System.IAsyncResult result) {
            base.Channel.EndBookmarkDelete(result);
        }

        /// <summary>
        /// Two values: token at index 0 and bookmarkId at 1.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkDelete(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid bookmarkId = ((System.Guid)(inValues[1]));
            return this.BeginBookmarkDelete(token, bookmarkId, callback, asyncState);
        }
        
        /// <summary>
        /// Delete produces no result, so null is returned as the result array. The completion step
        /// does not read e.Results for this operation.
        /// </summary>
        private object[] OnEndBookmarkDelete(System.IAsyncResult result) {
            this.EndBookmarkDelete(result);
            return null;
        }

        /// <summary>
        /// Fires BookmarkDeleteCompleted if a handler is attached; otherwise success and failure
        /// alike go unreported.
        /// </summary>
        private void OnBookmarkDeleteCompleted(object state) {
            if ((this.BookmarkDeleteCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs is enough here because there is no result to
                // carry. Handlers learn only Error, Cancelled and UserState.
                this.BookmarkDeleteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void BookmarkDeleteAsync(string token, System.Guid bookmarkId) {
            this.BookmarkDeleteAsync(token, bookmarkId, null);
        }
        
        /// <summary>
        /// Non-blocking delete; check Error in BookmarkDeleteCompleted to learn whether it
        /// succeeded.
        /// </summary>
        public void BookmarkDeleteAsync(string token, System.Guid bookmarkId, object userState) {
            if ((this.onBeginBookmarkDeleteDelegate == null)) {
                this.onBeginBookmarkDeleteDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkDelete);
            }
            if ((this.onEndBookmarkDeleteDelegate == null)) {
                this.onEndBookmarkDeleteDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkDelete);
            }
            if ((this.onBookmarkDeleteCompletedDelegate == null)) {
                this.onBookmarkDeleteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkDeleteCompleted);
            }
            // Two-element array read back by index in OnBeginBookmarkDelete.
            this.InvokeAsync(this.onBeginBookmarkDeleteDelegate, new object[] {
                        token,
                        bookmarkId}, this.onEndBookmarkDeleteDelegate, this.onBookmarkDeleteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of one Bookmark by id. Whatever the service returns is passed through;
        /// nothing here checks it.
        /// </summary>
        public Bookmark BookmarkGet(string token, System.Guid bookmarkId) {
            return base.Channel.BookmarkGet(token, bookmarkId);
        }
        
        /// <summary>
        /// Starts the fetch on the IAsyncResult pattern; finish with EndBookmarkGet.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkGet(string token, System.Guid bookmarkId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkGet(token, bookmarkId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the fetched Bookmark or rethrows the operation's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark EndBookmarkGet(System.IAsyncResult result) {
            return base.Channel.EndBookmarkGet(result);
        }

        /// <summary>
        /// Unpacks token at 0 and bookmarkId at 1, mirroring BookmarkGetAsync.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkGet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid bookmarkId = ((System.Guid)(inValues[1]));
            return this.BeginBookmarkGet(token, bookmarkId, callback, asyncState);
        }
        
        /// <summary>
        /// The Bookmark becomes Results[0] for BookmarkGetCompletedEventArgs; an exception here is
        /// reported as e.Error instead.
        /// </summary>
        private object[] OnEndBookmarkGet(System.IAsyncResult result) {
            Bookmark retVal = this.EndBookmarkGet(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises BookmarkGetCompleted only when subscribed; otherwise the fetched bookmark is
        /// dropped.
        /// </summary>
        private void OnBookmarkGetCompleted(object state) {
            if ((this.BookmarkGetCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkGetCompleted(this, new BookmarkGetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void BookmarkGetAsync(string token, System.Guid bookmarkId) {
            this.BookmarkGetAsync(token, bookmarkId, null);
        }
        
        /// <summary>
        /// Non-blocking fetch whose outcome arrives through BookmarkGetCompleted.
        /// </summary>
        public void BookmarkGetAsync(string token, System.Guid bookmarkId, object userState) {
            if ((this.onBeginBookmarkGetDelegate == null)) {
                this.onBeginBookmarkGetDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkGet);
            }
            if ((this.onEndBookmarkGetDelegate == null)) {
                this.onEndBookmarkGetDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkGet);
            }
            if ((this.onBookmarkGetCompletedDelegate == null)) {
                this.onBookmarkGetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkGetCompleted);
            }
            // The array order must match OnBeginBookmarkGet.
            this.InvokeAsync(this.onBeginBookmarkGetDelegate, new object[] {
                        token,
                        bookmarkId}, this.onEndBookmarkGetDelegate, this.onBookmarkGetCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking search anchored at a point in time, returning an array of bookmarks. timeLimit,
        /// countLimit, deviceTypes and the opt filters are passed through unchecked. A negative
        /// countLimit or null arrays reach the service as given, and their meaning is decided
        /// there.
        /// </summary>
        public Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchTime(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        /// <summary>
        /// IAsyncResult-style start of the time search; finish with EndBookmarkSearchTime.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkSearchTime(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Bookmark array from the search, or rethrows the failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark[] EndBookmarkSearchTime(System.IAsyncResult result) {
            return base.Channel.EndBookmarkSearchTime(result);
        }

        /// <summary>
        /// Eight values read back in BookmarkSearchTimeAsync's order: token, time, timeLimit,
        /// countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkSearchTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.DateTime time = ((System.DateTime)(inValues[1]));
            VideoOS.Common.Proxy.Server.WCF.TimeDuration timeLimit = ((VideoOS.Common.Proxy.Server.WCF.TimeDuration)(inValues[2]));
            // countLimit was boxed as an int when the array was built, so it unboxes only as int.
            // Widening the parameter to long without changing this cast would throw
            // InvalidCastException.
            int countLimit = ((int)(inValues[3]));
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] deviceTypes = ((VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[])(inValues[4]));
            System.Guid[] optDeviceIds = ((System.Guid[])(inValues[5]));
            string[] optUsers = ((string[])(inValues[6]));
            string optSearchStr = ((string)(inValues[7]));
            return this.BeginBookmarkSearchTime(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState);
        }
        
        /// <summary>
        /// The whole Bookmark array is the single element of the result array, not spread across
        /// it, so Results has length one however many bookmarks were found.
        /// </summary>
        private object[] OnEndBookmarkSearchTime(System.IAsyncResult result) {
            Bookmark[] retVal = this.EndBookmarkSearchTime(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises BookmarkSearchTimeCompleted when subscribed; otherwise the search results are
        /// discarded.
        /// </summary>
        private void OnBookmarkSearchTimeCompleted(object state) {
            if ((this.BookmarkSearchTimeCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkSearchTimeCompleted(this, new BookmarkSearchTimeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void BookmarkSearchTimeAsync(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            this.BookmarkSearchTimeAsync(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, null);
        }
        
        /// <summary>
        /// Non-blocking time search; results and errors come only through
        /// BookmarkSearchTimeCompleted.
        /// </summary>
        public void BookmarkSearchTimeAsync(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState) {
            if ((this.onBeginBookmarkSearchTimeDelegate == null)) {
                this.onBeginBookmarkSearchTimeDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkSearchTime);
            }
            if ((this.onEndBookmarkSearchTimeDelegate == null)) {
                this.onEndBookmarkSearchTimeDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkSearchTime);
            }
            if ((this.onBookmarkSearchTimeCompletedDelegate == null)) {
                this.onBookmarkSearchTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkSearchTimeCompleted);
            }
            // Eight-element array; keep in step with OnBeginBookmarkSearchTime.
            this.InvokeAsync(this.onBeginBookmarkSearchTimeDelegate, new object[] {
                        token,
                        time,
                        timeLimit,
                        countLimit,
                        deviceTypes,
                        optDeviceIds,
                        optUsers,
                        optSearchStr}, this.onEndBookmarkSearchTimeDelegate, this.onBookmarkSearchTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Extends BookmarkSearchTime with four flags and two filter strings, all passed through
        /// unchanged. The first eight parameters mean the same as in BookmarkSearchTime.
        /// </summary>
        public Bookmark[] BookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchTime2(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        /// <summary>
        /// IAsyncResult-style start of the extended time search, with sixteen parameters including
        /// callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkSearchTime2(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkSearchTime2(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Bookmark array from the extended search, or rethrows.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark[] EndBookmarkSearchTime2(System.IAsyncResult result) {
            return base.Channel.EndBookmarkSearchTime2(result);
        }

        /// <summary>
        /// Fourteen values in all. Indices 0 to 7 repeat BookmarkSearchTime's layout, so the extra
        /// fields start at 8.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkSearchTime2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.DateTime time = ((System.DateTime)(inValues[1]));
            VideoOS.Common.Proxy.Server.WCF.TimeDuration timeLimit = ((VideoOS.Common.Proxy.Server.WCF.TimeDuration)(inValues[2]));
            int countLimit = ((int)(inValues[3]));
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] deviceTypes = ((VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[])(inValues[4]));
            System.Guid[] optDeviceIds = ((System.Guid[])(inValues[5]));
            string[] optUsers = ((string[])(inValues[6]));
            string optSearchStr = ((string)(inValues[7]));
            // The four flags occupy indices 8 to 11 in the order header, description, reference,
            // user. Each was boxed as a bool and must be unboxed as one.
            bool searchHeader = ((bool)(inValues[8]));
            bool searchDescription = ((bool)(inValues[9]));
            bool searchReference = ((bool)(inValues[10]));
            bool searchUser = ((bool)(inValues[11]));
            // headerFilter at 12 and descriptionFilter at 13 close the array. A null string passes
            // through the cast as null.
            string headerFilter = ((string)(inValues[12]));
            string descriptionFilter = ((string)(inValues[13]));
            return this.BeginBookmarkSearchTime2(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the search result as the single element of e.Results.
        /// </summary>
        private object[] OnEndBookmarkSearchTime2(System.IAsyncResult result) {
            Bookmark[] retVal = this.EndBookmarkSearchTime2(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises BookmarkSearchTime2Completed only with a subscriber present.
        /// </summary>
        private void OnBookmarkSearchTime2Completed(object state) {
            if ((this.BookmarkSearchTime2Completed != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkSearchTime2Completed(this, new BookmarkSearchTime2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void BookmarkSearchTime2Async(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            this.BookmarkSearchTime2Async(token, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, null);
        }
        
        /// <summary>
        /// Non-blocking extended time search; the outcome arrives only via
        /// BookmarkSearchTime2Completed.
        /// </summary>
        public void BookmarkSearchTime2Async(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState) {
            if ((this.onBeginBookmarkSearchTime2Delegate == null)) {
                this.onBeginBookmarkSearchTime2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkSearchTime2);
            }
            if ((this.onEndBookmarkSearchTime2Delegate == null)) {
                this.onEndBookmarkSearchTime2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkSearchTime2);
            }
            if ((this.onBookmarkSearchTime2CompletedDelegate == null)) {
                this.onBookmarkSearchTime2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkSearchTime2Completed);
            }
            // Fourteen-element array; its order must match index for index the casts in
            // OnBeginBookmarkSearchTime2.
            this.InvokeAsync(this.onBeginBookmarkSearchTime2Delegate, new object[] {
                        token,
                        time,
                        timeLimit,
                        countLimit,
                        deviceTypes,
                        optDeviceIds,
                        optUsers,
                        optSearchStr,
                        searchHeader,
                        searchDescription,
                        searchReference,
                        searchUser,
                        headerFilter,
                        descriptionFilter}, this.onEndBookmarkSearchTime2Delegate, this.onBookmarkSearchTime2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking search anchored at an existing bookmark given by fromBookmarkId instead of a
        /// time. The remaining parameters match BookmarkSearchTime and are passed through
        /// unchecked.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            return base.Channel.BookmarkSearchFromBookmark(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr);
        }
        
        /// <summary>
        /// IAsyncResult-style start of the bookmark-anchored search.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkSearchFromBookmark(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Bookmark array or rethrows the operation's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark[] EndBookmarkSearchFromBookmark(System.IAsyncResult result) {
            return base.Channel.EndBookmarkSearchFromBookmark(result);
        }

        /// <summary>
        /// Same eight-slot layout as the time search, but index 1 now holds a Guid. Copying
        /// OnBeginBookmarkSearchTime's DateTime cast here would fail at run time.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkSearchFromBookmark(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid fromBookmarkId = ((System.Guid)(inValues[1]));
            VideoOS.Common.Proxy.Server.WCF.TimeDuration timeLimit = ((VideoOS.Common.Proxy.Server.WCF.TimeDuration)(inValues[2]));
            int countLimit = ((int)(inValues[3]));
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] deviceTypes = ((VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[])(inValues[4]));
            System.Guid[] optDeviceIds = ((System.Guid[])(inValues[5]));
            string[] optUsers = ((string[])(inValues[6]));
            string optSearchStr = ((string)(inValues[7]));
            return this.BeginBookmarkSearchFromBookmark(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, callback, asyncState);
        }
        
        /// <summary>
        /// Places the Bookmark array in the one-element result array.
        /// </summary>
        private object[] OnEndBookmarkSearchFromBookmark(System.IAsyncResult result) {
            Bookmark[] retVal = this.EndBookmarkSearchFromBookmark(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises BookmarkSearchFromBookmarkCompleted when subscribed; otherwise results are
        /// dropped.
        /// </summary>
        private void OnBookmarkSearchFromBookmarkCompleted(object state) {
            if ((this.BookmarkSearchFromBookmarkCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.BookmarkSearchFromBookmarkCompleted(this, new BookmarkSearchFromBookmarkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr) {
            this.BookmarkSearchFromBookmarkAsync(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, null);
        }
        
        /// <summary>
        /// Non-blocking bookmark-anchored search reporting through
        /// BookmarkSearchFromBookmarkCompleted.
        /// </summary>
        public void BookmarkSearchFromBookmarkAsync(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object userState) {
            if ((this.onBeginBookmarkSearchFromBookmarkDelegate == null)) {
                this.onBeginBookmarkSearchFromBookmarkDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkSearchFromBookmark);
            }
            if ((this.onEndBookmarkSearchFromBookmarkDelegate == null)) {
                this.onEndBookmarkSearchFromBookmarkDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkSearchFromBookmark);
            }
            if ((this.onBookmarkSearchFromBookmarkCompletedDelegate == null)) {
                this.onBookmarkSearchFromBookmarkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkSearchFromBookmarkCompleted);
            }
            // Eight-element array in the order OnBeginBookmarkSearchFromBookmark reads.
            this.InvokeAsync(this.onBeginBookmarkSearchFromBookmarkDelegate, new object[] {
                        token,
                        fromBookmarkId,
                        timeLimit,
                        countLimit,
                        deviceTypes,
                        optDeviceIds,
                        optUsers,
                        optSearchStr}, this.onEndBookmarkSearchFromBookmarkDelegate, this.onBookmarkSearchFromBookmarkCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Bookmark-anchored search with the same four flags and two filters as
        /// BookmarkSearchTime2, blocking until the Bookmark array or an error returns.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            return base.Channel.BookmarkSearchFromBookmark2(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }
        
        /// <summary>
        /// IAsyncResult-style start of the extended bookmark-anchored search; pair with
        /// EndBookmarkSearchFromBookmark2.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginBookmarkSearchFromBookmark2(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBookmarkSearchFromBookmark2(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Bookmark array for an IAsyncResult from BeginBookmarkSearchFromBookmark2, or
        /// rethrows.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Bookmark[] EndBookmarkSearchFromBookmark2(System.IAsyncResult result) {
            return base.Channel.EndBookmarkSearchFromBookmark2(result);
        }

        /// <summary>
        /// Fourteen values: fromBookmarkId as a Guid at index 1, the flags at 8 to 11 and the two
        /// filter strings at 12 and 13, as in the time-based version.
        /// </summary>
        private System.IAsyncResult OnBeginBookmarkSearchFromBookmark2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid fromBookmarkId = ((System.Guid)(inValues[1]));
            VideoOS.Common.Proxy.Server.WCF.TimeDuration timeLimit = ((VideoOS.Common.Proxy.Server.WCF.TimeDuration)(inValues[2]));
            int countLimit = ((int)(inValues[3]));
            VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[] deviceTypes = ((VideoOS.Common.Proxy.Server.WCF.MediaDeviceType[])(inValues[4]));
            System.Guid[] optDeviceIds = ((System.Guid[])(inValues[5]));
            string[] optUsers = ((string[])(inValues[6]));
            string optSearchStr = ((string)(inValues[7]));
            bool searchHeader = ((bool)(inValues[8]));
            bool searchDescription = ((bool)(inValues[9]));
            bool searchReference = ((bool)(inValues[10]));
            bool searchUser = ((bool)(inValues[11]));
            string headerFilter = ((string)(inValues[12]));
            string descriptionFilter = ((string)(inValues[13]));
            return this.BeginBookmarkSearchFromBookmark2(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned Bookmark array as the sole element of the result array. An exception
        /// from EndBookmarkSearchFromBookmark2 propagates to InvokeAsync, which reports it as the
        /// error.
        /// </summary>
        private object[] OnEndBookmarkSearchFromBookmark2(System.IAsyncResult result) {
            Bookmark[] retVal = this.EndBookmarkSearchFromBookmark2(result);
            return new object[] {
                    retVal};
        }
    }
}
