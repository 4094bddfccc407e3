/*
 * Exposes the restricted-media and marked-data-search operations of the server command service in
 * three call styles: blocking methods that forward straight to the WCF channel, Begin/End pairs
 * for the IAsyncResult pattern, and event-based XxxAsync methods. The event-based path runs from
 * an Async method, which packs its arguments into an object array for ClientBase.InvokeAsync, to
 * an OnBegin method that unpacks the array by index and calls Begin. From there an OnEnd method
 * calls End and wraps the result in a one-element array, and an OnCompleted method raises the
 * matching Completed event. Each operation keeps three delegate fields on the client instance,
 * built on first use and then reused. The order of values each Async method packs must match the
 * index casts in its OnBegin.
 */
using System;
using System.ServiceModel;

namespace VideoOS.Common.Proxy.Server.WCF
{
    public partial class ServerCommandServiceClient : ClientBase<IServerCommandService>, IServerCommandService
    {
        /// <summary>
        /// Adapts the packed argument array from InvokeAsync back into the typed Begin call. Each
        /// index must agree with the order MarkedDataSearch2Async used when it built the array. A
        /// wrong index between two different types fails with InvalidCastException. A wrong index
        /// between two values of the same type, such as the four search flags at 3 to 6, would
        /// silently send the wrong value.
        /// </summary>
        private IAsyncResult OnBeginMarkedDataSearch2(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Reference-type casts such as string, Guid[] and string[] pass a null element through
            // unchanged. The bool, DateTime and int casts unbox, and they cannot see null here,
            // because the values were boxed from non-nullable parameters.
            string token = (string)inValues[0];
            Guid[] deviceIds = (Guid[])inValues[1];
            string searchText = (string)inValues[2];
            bool searchHeader = (bool)inValues[3];
            bool searchDescription = (bool)inValues[4];
            bool searchReference = (bool)inValues[5];
            bool searchUser = (bool)inValues[6];
            // The two filter strings and the user list sit at positions 7, 8 and 9, after the four
            // flags and before the eight DateTime bounds.
            string headerFilter = ((string)(inValues[7]));
            string descriptionFilter = ((string)(inValues[8]));
            string[] users = ((string[])(inValues[9]));
            // The DateTime values come in from/to pairs at 10–11, 12–13, 14–15 and 16–17, and each
            // pair keeps the order its parameters have in the signature.
            DateTime createdFromTime = ((DateTime)(inValues[10]));
            DateTime createdToTime = ((DateTime)(inValues[11]));
            DateTime markedDataFromTime = ((DateTime)(inValues[12]));
            DateTime markedDataToTime = ((DateTime)(inValues[13]));
            DateTime tagTimeFromTime = ((DateTime)(inValues[14]));
            DateTime tagTimeToTime = ((DateTime)(inValues[15]));
            DateTime retentionExpireFrom = ((DateTime)(inValues[16]));
            DateTime retentionExpireTo = ((DateTime)(inValues[17]));
            // For example, a call with pageIndex 2 and pageSize 50 stores them boxed at positions
            // 18 and 19 and unboxes them here unchanged. No range check is made on the client, so
            // any value goes to the server as given.
            int pageIndex = ((int)(inValues[18]));
            int pageSize = ((int)(inValues[19]));
            // The enum is unboxed to its own type, so the array must hold a SortOrderOption at
            // position 20 and not a bare integer.
            SortOrderOption sortOrder = ((SortOrderOption)(inValues[20]));
            bool sortAscending = ((bool)(inValues[21]));
            // The callback and asyncState come from InvokeAsync, not from the caller of
            // MarkedDataSearch2Async. They are how the client base class finds the pending
            // operation again when the channel finishes.
            return this.BeginMarkedDataSearch2(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, callback, asyncState);
        }
        
        /// <summary>
        /// Runs when the channel signals completion and turns the typed MarkedData array into the
        /// object array shape that InvokeAsync expects from an end delegate.
        /// </summary>
        private object[] OnEndMarkedDataSearch2(IAsyncResult result)
        {
            // Any fault or communication exception thrown by End escapes this method. InvokeAsync
            // captures it and reports it as the Error of the completion arguments, not as a thrown
            // exception.
            MarkedData[] retVal = this.EndMarkedDataSearch2(result);
            // The single result sits at index 0. That one-element array becomes the Results passed
            // on to the completion event arguments.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync posts this through the AsyncOperation it created, so it runs on the
        /// SynchronizationContext that was current when MarkedDataSearch2Async was called, for
        /// example the UI thread.
        /// </summary>
        private void OnMarkedDataSearch2Completed(object state)
        {
            // With no subscriber the completion is dropped, and any Error it carries is dropped
            // with it. Callers of the Async methods must attach a handler before the call if they
            // need the result or the failure.
            if ((this.MarkedDataSearch2Completed != null))
            {
                // The state argument is always the InvokeAsyncCompletedEventArgs built by the
                // client base class, so this cast matches what InvokeAsync posts.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Repackages the generic completion data into the operation-specific argument
                // type. The results array, error, cancellation flag and caller's userState are
                // copied across unchanged.
                this.MarkedDataSearch2Completed(this, new MarkedDataSearch2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that supplies null as userState. Handlers then cannot tell
        /// concurrent searches apart through e.UserState.
        /// </summary>
        public void MarkedDataSearch2Async(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            this.MarkedDataSearch2Async(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, null);
        }
        
        /// <summary>
        /// Starts the search without blocking and returns at once. The result arrives only through
        /// the MarkedDataSearch2Completed event. The userState given here comes back unchanged as
        /// UserState on that event, so callers can match responses to requests.
        /// </summary>
        public void MarkedDataSearch2Async(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object userState)
        {
            // The three delegates are created once per client instance and reused by every later
            // call. They bind to instance methods of this client, so they must not be shared
            // across clients.
            if ((this.onBeginMarkedDataSearch2Delegate == null))
            {
                this.onBeginMarkedDataSearch2Delegate = new BeginOperationDelegate(this.OnBeginMarkedDataSearch2);
            }
            if ((this.onEndMarkedDataSearch2Delegate == null))
            {
                this.onEndMarkedDataSearch2Delegate = new EndOperationDelegate(this.OnEndMarkedDataSearch2);
            }
            if ((this.onMarkedDataSearch2CompletedDelegate == null))
            {
                this.onMarkedDataSearch2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataSearch2Completed);
            }
            // The array order here defines the index contract read back by
            // OnBeginMarkedDataSearch2. For example, searchText is element 2 and sortAscending is
            // element 21, so both places must change together when a parameter is added or moved.
            this.InvokeAsync(this.onBeginMarkedDataSearch2Delegate, new object[] {
                        token,
                        deviceIds,
                        searchText,
                        searchHeader,
                        searchDescription,
                        searchReference,
                        searchUser,
                        headerFilter,
                        descriptionFilter,
                        users,
                        createdFromTime,
                        createdToTime,
                        markedDataFromTime,
                        markedDataToTime,
                        tagTimeFromTime,
                        tagTimeToTime,
                        retentionExpireFrom,
                        retentionExpireTo,
                        pageIndex,
                        pageSize,
                        sortOrder,
                        sortAscending}, this.onEndMarkedDataSearch2Delegate, this.onMarkedDataSearch2CompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call. The calling thread waits for the server reply, and service faults or
        /// communication failures surface as exceptions thrown from the channel.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            return base.Channel.RestrictedMediaCreate(id, deviceIds, header, description, timeStart, timeEnd);
        }

        /// <summary>
        /// EditorBrowsableState.Advanced hides the Begin/End pair from IntelliSense under default
        /// editor settings. The methods stay public and callable.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaCreate(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.AsyncCallback callback, object asyncState)
        {
            // Starts the call on the channel and returns the IAsyncResult at once. The callback
            // fires when the reply or a failure arrives.
            return base.Channel.BeginRestrictedMediaCreate(id, deviceIds, header, description, timeStart, timeEnd, callback, asyncState);
        }

        /// <summary>
        /// Must be given the IAsyncResult returned by the matching BeginRestrictedMediaCreate. It
        /// blocks until that call finishes and rethrows any failure from it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaResult EndRestrictedMediaCreate(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaCreate(result);
        }
        /// <summary>
        /// Unpacks the six values in the order RestrictedMediaCreateAsync packed them: id,
        /// deviceIds, header, description, timeStart, timeEnd.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaCreate(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid id = ((System.Guid)(inValues[0]));
            System.Guid[] deviceIds = ((System.Guid[])(inValues[1]));
            string header = ((string)(inValues[2]));
            string description = ((string)(inValues[3]));
            // timeStart and timeEnd are both DateTime at positions 4 and 5. If they were swapped
            // in one place only, nothing would throw and the range would reach the server
            // reversed.
            System.DateTime timeStart = ((System.DateTime)(inValues[4]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[5]));
            return this.BeginRestrictedMediaCreate(id, deviceIds, header, description, timeStart, timeEnd, callback, asyncState);
        }

        /// <summary>
        /// Wraps the single RestrictedMediaResult at index 0 for InvokeAsync. An exception from End
        /// is captured by InvokeAsync, not thrown to the Async caller.
        /// </summary>
        private object[] OnEndRestrictedMediaCreate(System.IAsyncResult result)
        {
            RestrictedMediaResult retVal = this.EndRestrictedMediaCreate(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Posted to the captured synchronization context once the create call finishes. It raises
        /// RestrictedMediaCreateCompleted only when a handler is attached.
        /// </summary>
        private void OnRestrictedMediaCreateCompleted(object state)
        {
            if ((this.RestrictedMediaCreateCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaCreateCompleted(this, new RestrictedMediaCreateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Supplies null as userState, so handlers see a null UserState for calls started through
        /// this overload.
        /// </summary>
        public void RestrictedMediaCreateAsync(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            this.RestrictedMediaCreateAsync(id, deviceIds, header, description, timeStart, timeEnd, null);
        }

        /// <summary>
        /// Same flow as the marked-data search: the three delegates are built on first use, then
        /// InvokeAsync drives Begin and End off the calling thread and posts the completion back.
        /// </summary>
        public void RestrictedMediaCreateAsync(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object userState)
        {
            if ((this.onBeginRestrictedMediaCreateDelegate == null))
            {
                this.onBeginRestrictedMediaCreateDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaCreate);
            }
            if ((this.onEndRestrictedMediaCreateDelegate == null))
            {
                this.onEndRestrictedMediaCreateDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaCreate);
            }
            if ((this.onRestrictedMediaCreateCompletedDelegate == null))
            {
                this.onRestrictedMediaCreateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaCreateCompleted);
            }
            // Element order must match OnBeginRestrictedMediaCreate exactly, because the two sides
            // share only index positions and no names.
            base.InvokeAsync(this.onBeginRestrictedMediaCreateDelegate, new object[] {
                        id,
                        deviceIds,
                        header,
                        description,
                        timeStart,
                        timeEnd}, this.onEndRestrictedMediaCreateDelegate, this.onRestrictedMediaCreateCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes separate lists of devices to add and to remove for the item identified by id. Both
        /// go to the server as given, with no client-side check for overlap or null.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            return base.Channel.RestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd);
        }

        /// <summary>
        /// Hidden from IntelliSense by default, like the other Begin/End members. Callers that use
        /// it must pair it with EndRestrictedMediaUpdate.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaUpdate(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaResult EndRestrictedMediaUpdate(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaUpdate(result);
        }
        /// <summary>
        /// Seven values are expected, with the two Guid arrays at positions 1 and 2.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaUpdate(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid id = ((System.Guid)(inValues[0]));
            // deviceIdsToAdd and deviceIdsToRemove have the same type, so a swapped index would
            // compile and run, and would add the devices meant for removal.
            System.Guid[] deviceIdsToAdd = ((System.Guid[])(inValues[1]));
            System.Guid[] deviceIdsToRemove = ((System.Guid[])(inValues[2]));
            string header = ((string)(inValues[3]));
            string description = ((string)(inValues[4]));
            System.DateTime timeStart = ((System.DateTime)(inValues[5]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[6]));
            return this.BeginRestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd, callback, asyncState);
        }

        /// <summary>
        /// The update result is boxed into a one-element array and read from index 0 by the
        /// completion arguments.
        /// </summary>
        private object[] OnEndRestrictedMediaUpdate(System.IAsyncResult result)
        {
            RestrictedMediaResult retVal = this.EndRestrictedMediaUpdate(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Runs on the context captured by RestrictedMediaUpdateAsync. Without a subscriber, the
        /// result or error of the update is discarded.
        /// </summary>
        private void OnRestrictedMediaUpdateCompleted(object state)
        {
            if ((this.RestrictedMediaUpdateCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaUpdateCompleted(this, new RestrictedMediaUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes null as userState to the full overload.
        /// </summary>
        public void RestrictedMediaUpdateAsync(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            this.RestrictedMediaUpdateAsync(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd, null);
        }

        /// <summary>
        /// Builds the update delegates once per client and reuses them. Each call still gets its
        /// own argument array and its own userState.
        /// </summary>
        public void RestrictedMediaUpdateAsync(System.Guid id, System.Guid[] deviceIdsToAdd, System.Guid[] deviceIdsToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object userState)
        {
            if ((this.onBeginRestrictedMediaUpdateDelegate == null))
            {
                this.onBeginRestrictedMediaUpdateDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaUpdate);
            }
            if ((this.onEndRestrictedMediaUpdateDelegate == null))
            {
                this.onEndRestrictedMediaUpdateDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaUpdate);
            }
            if ((this.onRestrictedMediaUpdateCompletedDelegate == null))
            {
                this.onRestrictedMediaUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaUpdateCompleted);
            }
            // Packs id, then add list, then remove list, then header, description, timeStart and
            // timeEnd. OnBeginRestrictedMediaUpdate reads these positions back.
            base.InvokeAsync(this.onBeginRestrictedMediaUpdateDelegate, new object[] {
                        id,
                        deviceIdsToAdd,
                        deviceIdsToRemove,
                        header,
                        description,
                        timeStart,
                        timeEnd}, this.onEndRestrictedMediaUpdateDelegate, this.onRestrictedMediaUpdateCompletedDelegate, userState);
        }

        /// <summary>
        /// Deletes by a single id and returns the server's RestrictedMediaResult. Blocks the
        /// calling thread until the reply arrives.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId)
        {
            return base.Channel.RestrictedMediaDelete(restrictedMediaId);
        }

        /// <summary>
        /// The asynchronous form of the delete takes only the id plus the callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaDelete(System.Guid restrictedMediaId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaDelete(restrictedMediaId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaResult EndRestrictedMediaDelete(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaDelete(result);
        }
        /// <summary>
        /// Reads the one id from index 0. A boxed Guid is never null here, because the array is
        /// built from a non-nullable parameter.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaDelete(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid restrictedMediaId = ((System.Guid)(inValues[0]));
            return this.BeginRestrictedMediaDelete(restrictedMediaId, callback, asyncState);
        }

        /// <summary>
        /// Converts the End result into the one-element array shape that InvokeAsync requires from
        /// every end delegate.
        /// </summary>
        private object[] OnEndRestrictedMediaDelete(System.IAsyncResult result)
        {
            RestrictedMediaResult retVal = this.EndRestrictedMediaDelete(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Delivers the delete outcome through RestrictedMediaDeleteCompleted on the context
        /// captured when the delete started.
        /// </summary>
        private void OnRestrictedMediaDeleteCompleted(object state)
        {
            if ((this.RestrictedMediaDeleteCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaDeleteCompleted(this, new RestrictedMediaDeleteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that sends null as userState.
        /// </summary>
        public void RestrictedMediaDeleteAsync(System.Guid restrictedMediaId)
        {
            this.RestrictedMediaDeleteAsync(restrictedMediaId, null);
        }

        /// <summary>
        /// The delegate fields are checked separately, so each one is created on the first delete
        /// call that finds it null and kept afterwards.
        /// </summary>
        public void RestrictedMediaDeleteAsync(System.Guid restrictedMediaId, object userState)
        {
            if ((this.onBeginRestrictedMediaDeleteDelegate == null))
            {
                this.onBeginRestrictedMediaDeleteDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaDelete);
            }
            if ((this.onEndRestrictedMediaDeleteDelegate == null))
            {
                this.onEndRestrictedMediaDeleteDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaDelete);
            }
            if ((this.onRestrictedMediaDeleteCompletedDelegate == null))
            {
                this.onRestrictedMediaDeleteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaDeleteCompleted);
            }
            // Even a single argument travels in an object array, which keeps the same unpacking
            // contract as the other operations.
            base.InvokeAsync(this.onBeginRestrictedMediaDeleteDelegate, new object[] {
                        restrictedMediaId}, this.onEndRestrictedMediaDeleteDelegate, this.onRestrictedMediaDeleteCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes no arguments and returns the server's full RestrictedMedia array in one blocking
        /// call.
        /// </summary>
        public RestrictedMedia[] RestrictedMediaQueryAll()
        {
            return base.Channel.RestrictedMediaQueryAll();
        }

        /// <summary>
        /// Begin form with no operation arguments; only the callback and state are forwarded to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaQueryAll(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaQueryAll(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMedia[] EndRestrictedMediaQueryAll(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaQueryAll(result);
        }
        /// <summary>
        /// inValues is ignored here, which is why RestrictedMediaQueryAllAsync can pass null
        /// instead of an array.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaQueryAll(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginRestrictedMediaQueryAll(callback, asyncState);
        }

        /// <summary>
        /// Wraps the returned RestrictedMedia array, which may itself be null or empty as sent by
        /// the server, as element 0 of the result array.
        /// </summary>
        private object[] OnEndRestrictedMediaQueryAll(System.IAsyncResult result)
        {
            RestrictedMedia[] retVal = this.EndRestrictedMediaQueryAll(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Raises RestrictedMediaQueryAllCompleted with the wrapped array as Results, on the
        /// context captured at call time.
        /// </summary>
        private void OnRestrictedMediaQueryAllCompleted(object state)
        {
            if ((this.RestrictedMediaQueryAllCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaQueryAllCompleted(this, new RestrictedMediaQueryAllCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void RestrictedMediaQueryAllAsync()
        {
            this.RestrictedMediaQueryAllAsync(null);
        }

        /// <summary>
        /// Follows the same lazy delegate setup as the other operations before handing off to
        /// InvokeAsync.
        /// </summary>
        public void RestrictedMediaQueryAllAsync(object userState)
        {
            if ((this.onBeginRestrictedMediaQueryAllDelegate == null))
            {
                this.onBeginRestrictedMediaQueryAllDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaQueryAll);
            }
            if ((this.onEndRestrictedMediaQueryAllDelegate == null))
            {
                this.onEndRestrictedMediaQueryAllDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaQueryAll);
            }
            if ((this.onRestrictedMediaQueryAllCompletedDelegate == null))
            {
                this.onRestrictedMediaQueryAllCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaQueryAllCompleted);
            }
            // null is passed for inValues because OnBeginRestrictedMediaQueryAll reads nothing
            // from it. If the operation ever gains parameters, a real array must be built here and
            // unpacked there.
            base.InvokeAsync(this.onBeginRestrictedMediaQueryAllDelegate, null, this.onEndRestrictedMediaQueryAllDelegate, this.onRestrictedMediaQueryAllCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes only devices and a start time and returns RestrictedMediaLiveResult, a different
        /// result type from the create, update and delete calls.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart)
        {
            return base.Channel.RestrictedMediaLiveModeEnter(deviceIds, timeStart);
        }

        /// <summary>
        /// Begin/End form of live-mode entry. The two parts must be paired on the same
        /// IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaLiveModeEnter(System.Guid[] deviceIds, System.DateTime timeStart, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaLiveModeEnter(deviceIds, timeStart, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaLiveResult EndRestrictedMediaLiveModeEnter(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaLiveModeEnter(result);
        }
        /// <summary>
        /// deviceIds at index 0 and timeStart at index 1, matching
        /// RestrictedMediaLiveModeEnterAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaLiveModeEnter(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid[] deviceIds = ((System.Guid[])(inValues[0]));
            System.DateTime timeStart = ((System.DateTime)(inValues[1]));
            return this.BeginRestrictedMediaLiveModeEnter(deviceIds, timeStart, callback, asyncState);
        }

        /// <summary>
        /// The RestrictedMediaLiveResult is carried at index 0 of the array returned to
        /// InvokeAsync.
        /// </summary>
        private object[] OnEndRestrictedMediaLiveModeEnter(System.IAsyncResult result)
        {
            RestrictedMediaLiveResult retVal = this.EndRestrictedMediaLiveModeEnter(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Builds RestrictedMediaLiveModeEnterCompletedEventArgs from the posted state and raises
        /// the event if anyone subscribed.
        /// </summary>
        private void OnRestrictedMediaLiveModeEnterCompleted(object state)
        {
            if ((this.RestrictedMediaLiveModeEnterCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaLiveModeEnterCompleted(this, new RestrictedMediaLiveModeEnterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void RestrictedMediaLiveModeEnterAsync(System.Guid[] deviceIds, System.DateTime timeStart)
        {
            this.RestrictedMediaLiveModeEnterAsync(deviceIds, timeStart, null);
        }

        /// <summary>
        /// Creates the three live-mode-enter delegates on first use and starts the call without
        /// blocking.
        /// </summary>
        public void RestrictedMediaLiveModeEnterAsync(System.Guid[] deviceIds, System.DateTime timeStart, object userState)
        {
            if ((this.onBeginRestrictedMediaLiveModeEnterDelegate == null))
            {
                this.onBeginRestrictedMediaLiveModeEnterDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaLiveModeEnter);
            }
            if ((this.onEndRestrictedMediaLiveModeEnterDelegate == null))
            {
                this.onEndRestrictedMediaLiveModeEnterDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaLiveModeEnter);
            }
            if ((this.onRestrictedMediaLiveModeEnterCompletedDelegate == null))
            {
                this.onRestrictedMediaLiveModeEnterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaLiveModeEnterCompleted);
            }
            // Two-element array in the order deviceIds, timeStart, read back by index in
            // OnBeginRestrictedMediaLiveModeEnter.
            base.InvokeAsync(this.onBeginRestrictedMediaLiveModeEnterDelegate, new object[] {
                        deviceIds,
                        timeStart}, this.onEndRestrictedMediaLiveModeEnterDelegate, this.onRestrictedMediaLiveModeEnterCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes the same six arguments in the same order as RestrictedMediaCreate and returns a
        /// RestrictedMediaResult, not the live result type.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            return base.Channel.RestrictedMediaLiveModeExit(id, deviceIds, header, description, timeStart, timeEnd);
        }

        /// <summary>
        /// Begin form of live-mode exit. EndRestrictedMediaLiveModeExit must be given the
        /// IAsyncResult it returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaLiveModeExit(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaLiveModeExit(id, deviceIds, header, description, timeStart, timeEnd, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaResult EndRestrictedMediaLiveModeExit(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaLiveModeExit(result);
        }
        /// <summary>
        /// Unpacks six values at the same positions as the create operation: id, deviceIds, header,
        /// description, timeStart, timeEnd.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaLiveModeExit(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid id = ((System.Guid)(inValues[0]));
            System.Guid[] deviceIds = ((System.Guid[])(inValues[1]));
            string header = ((string)(inValues[2]));
            string description = ((string)(inValues[3]));
            System.DateTime timeStart = ((System.DateTime)(inValues[4]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[5]));
            return this.BeginRestrictedMediaLiveModeExit(id, deviceIds, header, description, timeStart, timeEnd, callback, asyncState);
        }

        /// <summary>
        /// Wraps the exit result at index 0 for the completion arguments.
        /// </summary>
        private object[] OnEndRestrictedMediaLiveModeExit(System.IAsyncResult result)
        {
            RestrictedMediaResult retVal = this.EndRestrictedMediaLiveModeExit(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Raises RestrictedMediaLiveModeExitCompleted on the captured context. The result is
        /// dropped if no handler is attached.
        /// </summary>
        private void OnRestrictedMediaLiveModeExitCompleted(object state)
        {
            if ((this.RestrictedMediaLiveModeExitCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaLiveModeExitCompleted(this, new RestrictedMediaLiveModeExitCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void RestrictedMediaLiveModeExitAsync(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            this.RestrictedMediaLiveModeExitAsync(id, deviceIds, header, description, timeStart, timeEnd, null);
        }

        /// <summary>
        /// Same lazy delegate caching and InvokeAsync hand-off as the other operations, with
        /// live-mode-exit-specific fields.
        /// </summary>
        public void RestrictedMediaLiveModeExitAsync(System.Guid id, System.Guid[] deviceIds, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, object userState)
        {
            if ((this.onBeginRestrictedMediaLiveModeExitDelegate == null))
            {
                this.onBeginRestrictedMediaLiveModeExitDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaLiveModeExit);
            }
            if ((this.onEndRestrictedMediaLiveModeExitDelegate == null))
            {
                this.onEndRestrictedMediaLiveModeExitDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaLiveModeExit);
            }
            if ((this.onRestrictedMediaLiveModeExitCompletedDelegate == null))
            {
                this.onRestrictedMediaLiveModeExitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaLiveModeExitCompleted);
            }
            // Order must match OnBeginRestrictedMediaLiveModeExit. The header and description
            // strings at 2 and 3 would swap silently if misordered.
            base.InvokeAsync(this.onBeginRestrictedMediaLiveModeExitDelegate, new object[] {
                        id,
                        deviceIds,
                        header,
                        description,
                        timeStart,
                        timeEnd}, this.onEndRestrictedMediaLiveModeExitDelegate, this.onRestrictedMediaLiveModeExitCompletedDelegate, userState);
        }

        /// <summary>
        /// Same arguments and result type as RestrictedMediaLiveModeEnter, sent as a separate
        /// service operation.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart)
        {
            return base.Channel.RestrictedMediaLiveUpdate(deviceIds, timeStart);
        }

        /// <summary>
        /// Begin form of the live update, returning the channel's IAsyncResult at once.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaLiveUpdate(System.Guid[] deviceIds, System.DateTime timeStart, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaLiveUpdate(deviceIds, timeStart, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaLiveResult EndRestrictedMediaLiveUpdate(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaLiveUpdate(result);
        }
        /// <summary>
        /// Reads deviceIds from index 0 and timeStart from index 1.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaLiveUpdate(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid[] deviceIds = ((System.Guid[])(inValues[0]));
            System.DateTime timeStart = ((System.DateTime)(inValues[1]));
            return this.BeginRestrictedMediaLiveUpdate(deviceIds, timeStart, callback, asyncState);
        }

        /// <summary>
        /// Returns the live result as the only element of the results array.
        /// </summary>
        private object[] OnEndRestrictedMediaLiveUpdate(System.IAsyncResult result)
        {
            RestrictedMediaLiveResult retVal = this.EndRestrictedMediaLiveUpdate(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Raises RestrictedMediaLiveUpdateCompleted with the results, error and userState captured
        /// by InvokeAsync.
        /// </summary>
        private void OnRestrictedMediaLiveUpdateCompleted(object state)
        {
            if ((this.RestrictedMediaLiveUpdateCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaLiveUpdateCompleted(this, new RestrictedMediaLiveUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void RestrictedMediaLiveUpdateAsync(System.Guid[] deviceIds, System.DateTime timeStart)
        {
            this.RestrictedMediaLiveUpdateAsync(deviceIds, timeStart, null);
        }

        /// <summary>
        /// Builds the live-update delegates once per client and reuses them on later calls.
        /// </summary>
        public void RestrictedMediaLiveUpdateAsync(System.Guid[] deviceIds, System.DateTime timeStart, object userState)
        {
            if ((this.onBeginRestrictedMediaLiveUpdateDelegate == null))
            {
                this.onBeginRestrictedMediaLiveUpdateDelegate = new BeginOperationDelegate(this.OnBeginRestrictedMediaLiveUpdate);
            }
            if ((this.onEndRestrictedMediaLiveUpdateDelegate == null))
            {
                this.onEndRestrictedMediaLiveUpdateDelegate = new EndOperationDelegate(this.OnEndRestrictedMediaLiveUpdate);
            }
            if ((this.onRestrictedMediaLiveUpdateCompletedDelegate == null))
            {
                this.onRestrictedMediaLiveUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestrictedMediaLiveUpdateCompleted);
            }
            // Packs deviceIds then timeStart, the positions OnBeginRestrictedMediaLiveUpdate
            // unpacks.
            base.InvokeAsync(this.onBeginRestrictedMediaLiveUpdateDelegate, new object[] {
                        deviceIds,
                        timeStart}, this.onEndRestrictedMediaLiveUpdateDelegate, this.onRestrictedMediaLiveUpdateCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes only the device list and returns RestrictedMediaLiveResult from a blocking channel
        /// call.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] deviceIds)
        {
            return base.Channel.RestrictedMediaLiveDelete(deviceIds);
        }

        /// <summary>
        /// Begin form of the live delete; only the device list, callback and state are forwarded.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestrictedMediaLiveDelete(System.Guid[] deviceIds, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRestrictedMediaLiveDelete(deviceIds, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestrictedMediaLiveResult EndRestrictedMediaLiveDelete(System.IAsyncResult result)
        {
            return base.Channel.EndRestrictedMediaLiveDelete(result);
        }
        /// <summary>
        /// The single Guid array is read from index 0. A null array passes through the cast
        /// unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginRestrictedMediaLiveDelete(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Guid[] deviceIds = ((System.Guid[])(inValues[0]));
            return this.BeginRestrictedMediaLiveDelete(deviceIds, callback, asyncState);
        }

        /// <summary>
        /// The live delete result is carried at index 0.
        /// </summary>
        private object[] OnEndRestrictedMediaLiveDelete(System.IAsyncResult result)
        {
            RestrictedMediaLiveResult retVal = this.EndRestrictedMediaLiveDelete(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// Raises RestrictedMediaLiveDeleteCompleted on the captured context when a handler is
        /// attached.
        /// </summary>
        private void OnRestrictedMediaLiveDeleteCompleted(object state)
        {
            if ((this.RestrictedMediaLiveDeleteCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RestrictedMediaLiveDeleteCompleted(this, new RestrictedMediaLiveDeleteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards to the userState overload with null, so the completion event reports a null
        /// UserState.
        /// </summary>
        public void RestrictedMediaLiveDeleteAsync(System.Guid[] deviceIds)
        {
            this.RestrictedMediaLiveDeleteAsync(deviceIds, null);
        }
    }
}
