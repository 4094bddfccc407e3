#pragma warning disable 1591

namespace VideoOS.Common.Proxy.Server.WCF
{
    public partial class ServerCommandServiceClient : System.ServiceModel.ClientBase<IServerCommandService>, IServerCommandService {

        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync is given for the bookmark search. Its
        /// state is the completed-args object InvokeAsync built, which carries the results array,
        /// any captured error, the cancelled flag and the caller's userState.
        /// </summary>
        private void OnBookmarkSearchFromBookmark2Completed(object state) {
            // With no subscriber the outcome is dropped here, so an error raised while ending the
            // call is not reported anywhere from this method.
            if ((this.BookmarkSearchFromBookmark2Completed != null)) {
                // The cast relies on InvokeAsync passing its own completed-args object as the
                // state.
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                // The typed args take the raw results array unchanged, so the element layout they
                // see is the one set by the end adapter passed to InvokeAsync.
                this.BookmarkSearchFromBookmark2Completed(this, new BookmarkSearchFromBookmark2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null userState, so handlers of
        /// BookmarkSearchFromBookmark2Completed see null in UserState and cannot use it to tell
        /// overlapping calls apart.
        /// </summary>
        public void BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter) {
            this.BookmarkSearchFromBookmark2Async(token, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, null);
        }

        /// <summary>
        /// Starts the bookmark search without blocking and returns at once. The result arrives only
        /// through the BookmarkSearchFromBookmark2Completed event, raised through the cached
        /// completed delegate.
        /// </summary>
        public void BookmarkSearchFromBookmark2Async(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object userState) {
            // The three delegate fields are built on the first call and kept on the instance, so
            // later calls reuse the same delegate objects.
            if ((this.onBeginBookmarkSearchFromBookmark2Delegate == null)) {
                this.onBeginBookmarkSearchFromBookmark2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginBookmarkSearchFromBookmark2);
            }
            if ((this.onEndBookmarkSearchFromBookmark2Delegate == null)) {
                this.onEndBookmarkSearchFromBookmark2Delegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndBookmarkSearchFromBookmark2);
            }
            if ((this.onBookmarkSearchFromBookmark2CompletedDelegate == null)) {
                this.onBookmarkSearchFromBookmark2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnBookmarkSearchFromBookmark2Completed);
            }
            // The 14 arguments go in a fixed order, from token at index 0 to descriptionFilter at
            // index 13. The begin adapter reads them back by those positions, so inserting or
            // reordering an entry here needs the same change there.
            this.InvokeAsync(this.onBeginBookmarkSearchFromBookmark2Delegate, new object[] {
                        token,
                        fromBookmarkId,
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
                        descriptionFilter}, this.onEndBookmarkSearchFromBookmark2Delegate, this.onBookmarkSearchFromBookmark2CompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call passed straight through the channel with no return value. A fault from the
        /// service surfaces as an exception from this call.
        /// </summary>
        public void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName) {
            base.Channel.RegisterIntegration(token, instanceId, integrationId, integrationVersion, integrationName, manufacturerName);
        }

        /// <summary>
        /// Task-based form that returns the channel's Task directly. Unlike the event-based
        /// operations in this class, it needs no cached delegates and reports failure through the
        /// Task itself.
        /// </summary>
        public System.Threading.Tasks.Task RegisterIntegrationAsync(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName) {
            return base.Channel.RegisterIntegrationAsync(token, instanceId, integrationId, integrationVersion, integrationName, manufacturerName);
        }

        /// <summary>
        /// Sends the whole pluginIntegrations array, with a single integrationType, in one channel
        /// call.
        /// </summary>
        public void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations) {
            base.Channel.RegisterPluginIntegrations(token, instanceId, integrationType, pluginIntegrations);
        }

        /// <summary>
        /// Returns the channel's Task unchanged, so awaiting it is the only way to observe
        /// completion or failure.
        /// </summary>
        public System.Threading.Tasks.Task RegisterPluginIntegrationsAsync(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations) {
            return base.Channel.RegisterPluginIntegrationsAsync(token, instanceId, integrationType, pluginIntegrations);
        }

        /// <summary>
        /// Synchronous request for a MarkedDataReference. deviceId is an array and is passed on as
        /// given, as is the live flag.
        /// </summary>
        public MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live) {
            return base.Channel.MarkedDataGetNewReference(token, deviceId, live);
        }

        /// <summary>
        /// Begin half of the asynchronous-pattern pair; the Advanced state keeps it out of ordinary
        /// IntelliSense listings. The IAsyncResult it returns must be handed to
        /// EndMarkedDataGetNewReference to obtain the reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataGetNewReference(string token, System.Guid[] deviceId, bool live, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataGetNewReference(token, deviceId, live, callback, asyncState);
        }

        /// <summary>
        /// Blocks until the operation started by BeginMarkedDataGetNewReference finishes, then
        /// returns its reference or rethrows the failure raised by the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedDataReference EndMarkedDataGetNewReference(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataGetNewReference(result);
        }

        /// <summary>
        /// BeginOperationDelegate target used by InvokeAsync. It rebuilds typed arguments from the
        /// array packed in MarkedDataGetNewReferenceAsync, then starts the Begin call with the
        /// callback and state that InvokeAsync supplies.
        /// </summary>
        private System.IAsyncResult OnBeginMarkedDataGetNewReference(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Positions 0, 1 and 2 follow the packing order token, deviceId, live.
            string token = ((string)(inValues[0]));
            System.Guid[] deviceId = ((System.Guid[])(inValues[1]));
            // Unboxing to bool needs a boxed bool at index 2; any other boxed type in that slot
            // throws InvalidCastException.
            bool live = ((bool)(inValues[2]));
            return this.BeginMarkedDataGetNewReference(token, deviceId, live, callback, asyncState);
        }

        /// <summary>
        /// EndOperationDelegate target that finishes the call and returns its result as a
        /// one-element array, which InvokeAsync passes on as the results of the completed event.
        /// </summary>
        private object[] OnEndMarkedDataGetNewReference(System.IAsyncResult result) {
            MarkedDataReference retVal = this.EndMarkedDataGetNewReference(result);
            // The reference is placed at index 0 of the array that becomes e.Results in
            // OnMarkedDataGetNewReferenceCompleted.
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Completion callback for MarkedDataGetNewReferenceAsync; it converts the generic
        /// completed args into MarkedDataGetNewReferenceCompletedEventArgs and raises the event.
        /// </summary>
        private void OnMarkedDataGetNewReferenceCompleted(object state) {
            // When no handler is attached, the reference and any error from ending the call are
            // discarded.
            if ((this.MarkedDataGetNewReferenceCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkedDataGetNewReferenceCompleted(this, new MarkedDataGetNewReferenceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards to the full overload with a null userState.
        /// </summary>
        public void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live) {
            this.MarkedDataGetNewReferenceAsync(token, deviceId, live, null);
        }

        /// <summary>
        /// Event-based start of the reference request; it returns immediately and reports through
        /// MarkedDataGetNewReferenceCompleted.
        /// </summary>
        public void MarkedDataGetNewReferenceAsync(string token, System.Guid[] deviceId, bool live, object userState) {
            if ((this.onBeginMarkedDataGetNewReferenceDelegate == null)) {
                this.onBeginMarkedDataGetNewReferenceDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMarkedDataGetNewReference);
            }
            if ((this.onEndMarkedDataGetNewReferenceDelegate == null)) {
                this.onEndMarkedDataGetNewReferenceDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMarkedDataGetNewReference);
            }
            if ((this.onMarkedDataGetNewReferenceCompletedDelegate == null)) {
                this.onMarkedDataGetNewReferenceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataGetNewReferenceCompleted);
            }
            // Three entries are packed as token, deviceId, live at indexes 0 to 2, matching the
            // read order in OnBeginMarkedDataGetNewReference.
            this.InvokeAsync(this.onBeginMarkedDataGetNewReferenceDelegate, new object[] {
                        token,
                        deviceId,
                        live}, this.onEndMarkedDataGetNewReferenceDelegate, this.onMarkedDataGetNewReferenceCompletedDelegate, userState);
        }

        /// <summary>
        /// Creates a marked-data record in one blocking call. All thirteen values, including the
        /// three times and the retention settings, go to the channel unchanged, with no check here
        /// on their order or values.
        /// </summary>
        public MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption) {
            return base.Channel.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }

        /// <summary>
        /// Begin half for creation; it takes the same thirteen values plus a callback and state,
        /// and its IAsyncResult must be passed to EndMarkedDataCreate.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, callback, asyncState);
        }

        /// <summary>
        /// Waits for the creation started by BeginMarkedDataCreate to finish and returns the
        /// service's MarkedDataResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedDataResult EndMarkedDataCreate(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataCreate(result);
        }

        /// <summary>
        /// Unpacks the thirteen-element array from MarkedDataCreateAsync by position before
        /// starting the Begin call.
        /// </summary>
        private System.IAsyncResult OnBeginMarkedDataCreate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid markedDataId = ((System.Guid)(inValues[1]));
            System.Guid[] deviceIds = ((System.Guid[])(inValues[2]));
            // Indexes 3, 4 and 5 all hold DateTime values. If timeStart, timeTag or timeEnd were
            // swapped in the packing order, nothing would throw here, but the service would
            // receive the times in the wrong roles.
            System.DateTime timeStart = ((System.DateTime)(inValues[3]));
            System.DateTime timeTag = ((System.DateTime)(inValues[4]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[5]));
            string reference = ((string)(inValues[6]));
            string header = ((string)(inValues[7]));
            string description = ((string)(inValues[8]));
            // markedDataType must be a boxed int; a boxed value of any other integral type at
            // index 9 would fail to unbox.
            int markedDataType = ((int)(inValues[9]));
            bool useRetention = ((bool)(inValues[10]));
            System.DateTime retentionExpire = ((System.DateTime)(inValues[11]));
            // Index 12 is the last slot read, so the packed array needs at least 13 entries for
            // this read to succeed.
            RetentionOption retentionOption = ((RetentionOption)(inValues[12]));
            return this.BeginMarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, callback, asyncState);
        }

        /// <summary>
        /// Ends the create call and returns its MarkedDataResult in a one-element array for
        /// InvokeAsync.
        /// </summary>
        private object[] OnEndMarkedDataCreate(System.IAsyncResult result) {
            MarkedDataResult retVal = this.EndMarkedDataCreate(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises MarkedDataCreateCompleted with the results array, error, cancelled flag and user
        /// state gathered by InvokeAsync.
        /// </summary>
        private void OnMarkedDataCreateCompleted(object state) {
            // With no subscriber, the result and any error from the create are not delivered
            // anywhere.
            if ((this.MarkedDataCreateCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkedDataCreateCompleted(this, new MarkedDataCreateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards to the full overload with a null userState, so completion handlers cannot match
        /// this call by state.
        /// </summary>
        public void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption) {
            this.MarkedDataCreateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, null);
        }

        /// <summary>
        /// Event-based creation that caches its three delegates on first use, hands the packed
        /// arguments to InvokeAsync, and returns before the service answers.
        /// </summary>
        public void MarkedDataCreateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, object userState) {
            if ((this.onBeginMarkedDataCreateDelegate == null)) {
                this.onBeginMarkedDataCreateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMarkedDataCreate);
            }
            if ((this.onEndMarkedDataCreateDelegate == null)) {
                this.onEndMarkedDataCreateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMarkedDataCreate);
            }
            if ((this.onMarkedDataCreateCompletedDelegate == null)) {
                this.onMarkedDataCreateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataCreateCompleted);
            }
            // The packing order must match OnBeginMarkedDataCreate exactly: token at 0,
            // markedDataId at 1, deviceIds at 2, the three times at 3 to 5, and reference, header
            // and description at 6 to 8. The type, retention flag, expiry and option follow at 9
            // to 12.
            this.InvokeAsync(this.onBeginMarkedDataCreateDelegate, new object[] {
                        token,
                        markedDataId,
                        deviceIds,
                        timeStart,
                        timeTag,
                        timeEnd,
                        reference,
                        header,
                        description,
                        markedDataType,
                        useRetention,
                        retentionExpire,
                        retentionOption}, this.onEndMarkedDataCreateDelegate, this.onMarkedDataCreateCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking update that takes the same thirteen values as MarkedDataCreate, in the same
        /// order, and forwards them to the channel.
        /// </summary>
        public MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption) {
            return base.Channel.MarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
        }

        /// <summary>
        /// Begin half of the update; each call must be paired with EndMarkedDataUpdate on the
        /// returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, callback, asyncState);
        }

        /// <summary>
        /// Blocks until the update has completed, then returns its MarkedDataResult or rethrows the
        /// channel's failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedDataResult EndMarkedDataUpdate(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataUpdate(result);
        }

        /// <summary>
        /// Rebuilds the update arguments from the array packed by MarkedDataUpdateAsync, using the
        /// same index layout, 0 to 12, as the create adapter.
        /// </summary>
        private System.IAsyncResult OnBeginMarkedDataUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid markedDataId = ((System.Guid)(inValues[1]));
            System.Guid[] deviceIds = ((System.Guid[])(inValues[2]));
            System.DateTime timeStart = ((System.DateTime)(inValues[3]));
            System.DateTime timeTag = ((System.DateTime)(inValues[4]));
            System.DateTime timeEnd = ((System.DateTime)(inValues[5]));
            string reference = ((string)(inValues[6]));
            string header = ((string)(inValues[7]));
            string description = ((string)(inValues[8]));
            int markedDataType = ((int)(inValues[9]));
            bool useRetention = ((bool)(inValues[10]));
            System.DateTime retentionExpire = ((System.DateTime)(inValues[11]));
            // As with creation, the three adjacent DateTime slots and the three string slots at 6
            // to 8 would accept a swapped order without error, so the packing in
            // MarkedDataUpdateAsync must keep the same sequence.
            RetentionOption retentionOption = ((RetentionOption)(inValues[12]));
            return this.BeginMarkedDataUpdate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, callback, asyncState);
        }

        /// <summary>
        /// Wraps the update result as the single element that InvokeAsync forwards to
        /// OnMarkedDataUpdateCompleted.
        /// </summary>
        private object[] OnEndMarkedDataUpdate(System.IAsyncResult result) {
            MarkedDataResult retVal = this.EndMarkedDataUpdate(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Completion callback for the update; it raises MarkedDataUpdateCompleted only when a
        /// handler is attached, otherwise the result and any error are dropped.
        /// </summary>
        private void OnMarkedDataUpdateCompleted(object state) {
            if ((this.MarkedDataUpdateCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkedDataUpdateCompleted(this, new MarkedDataUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Passes a null userState on to the full overload.
        /// </summary>
        public void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption) {
            this.MarkedDataUpdateAsync(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption, null);
        }

        /// <summary>
        /// Event-based update that returns at once and reports through MarkedDataUpdateCompleted.
        /// </summary>
        public void MarkedDataUpdateAsync(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, RetentionOption retentionOption, object userState) {
            if ((this.onBeginMarkedDataUpdateDelegate == null)) {
                this.onBeginMarkedDataUpdateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMarkedDataUpdate);
            }
            if ((this.onEndMarkedDataUpdateDelegate == null)) {
                this.onEndMarkedDataUpdateDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMarkedDataUpdate);
            }
            if ((this.onMarkedDataUpdateCompletedDelegate == null)) {
                this.onMarkedDataUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataUpdateCompleted);
            }
            // Thirteen entries in the same order as the create packing, so OnBeginMarkedDataUpdate
            // finds retentionOption at index 12.
            this.InvokeAsync(this.onBeginMarkedDataUpdateDelegate, new object[] {
                        token,
                        markedDataId,
                        deviceIds,
                        timeStart,
                        timeTag,
                        timeEnd,
                        reference,
                        header,
                        description,
                        markedDataType,
                        useRetention,
                        retentionExpire,
                        retentionOption}, this.onEndMarkedDataUpdateDelegate, this.onMarkedDataUpdateCompletedDelegate, userState);
        }

        /// <summary>
        /// Deletes several records in one blocking call and returns the service's array of
        /// MarkedDataResult values.
        /// </summary>
        public MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds) {
            return base.Channel.MarkedDataDelete(token, markedDataIds);
        }

        /// <summary>
        /// Begin half of the delete; the matching EndMarkedDataDelete call yields the result array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataDelete(string token, System.Guid[] markedDataIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataDelete(token, markedDataIds, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedDataResult[] EndMarkedDataDelete(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataDelete(result);
        }

        /// <summary>
        /// Two-slot unpack, with token at 0 and markedDataIds at 1.
        /// </summary>
        private System.IAsyncResult OnBeginMarkedDataDelete(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            // A null array packed by the caller passes this reference cast as null and is sent on;
            // the cast fails only if the slot holds some other type.
            System.Guid[] markedDataIds = ((System.Guid[])(inValues[1]));
            return this.BeginMarkedDataDelete(token, markedDataIds, callback, asyncState);
        }

        /// <summary>
        /// The result is itself an array, so InvokeAsync receives an array whose single element is
        /// the whole MarkedDataResult array, not the results spread out.
        /// </summary>
        private object[] OnEndMarkedDataDelete(System.IAsyncResult result) {
            MarkedDataResult[] retVal = this.EndMarkedDataDelete(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises MarkedDataDeleteCompleted from the completion state that InvokeAsync built, but
        /// only when a handler is attached.
        /// </summary>
        private void OnMarkedDataDeleteCompleted(object state) {
            if ((this.MarkedDataDeleteCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkedDataDeleteCompleted(this, new MarkedDataDeleteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that leaves userState null.
        /// </summary>
        public void MarkedDataDeleteAsync(string token, System.Guid[] markedDataIds) {
            this.MarkedDataDeleteAsync(token, markedDataIds, null);
        }

        /// <summary>
        /// Event-based delete that caches its delegates, packs two values and returns immediately.
        /// </summary>
        public void MarkedDataDeleteAsync(string token, System.Guid[] markedDataIds, object userState) {
            if ((this.onBeginMarkedDataDeleteDelegate == null)) {
                this.onBeginMarkedDataDeleteDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMarkedDataDelete);
            }
            if ((this.onEndMarkedDataDeleteDelegate == null)) {
                this.onEndMarkedDataDeleteDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMarkedDataDelete);
            }
            if ((this.onMarkedDataDeleteCompletedDelegate == null)) {
                this.onMarkedDataDeleteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataDeleteCompleted);
            }
            // The order token, markedDataIds must match the reads in OnBeginMarkedDataDelete.
            this.InvokeAsync(this.onBeginMarkedDataDeleteDelegate, new object[] {
                        token,
                        markedDataIds}, this.onEndMarkedDataDeleteDelegate, this.onMarkedDataDeleteCompletedDelegate, userState);
        }

        /// <summary>
        /// Fetches one record by id in a blocking channel call.
        /// </summary>
        public MarkedData MarkedDataGet(string token, System.Guid markedDataId) {
            return base.Channel.MarkedDataGet(token, markedDataId);
        }

        /// <summary>
        /// Begin half of the fetch; it is completed with EndMarkedDataGet.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataGet(string token, System.Guid markedDataId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataGet(token, markedDataId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedData EndMarkedDataGet(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataGet(result);
        }

        /// <summary>
        /// Unpacks token at 0 and the id at 1. Because the id is a Guid, a null or non-Guid value
        /// in slot 1 throws when it is unboxed.
        /// </summary>
        private System.IAsyncResult OnBeginMarkedDataGet(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid markedDataId = ((System.Guid)(inValues[1]));
            return this.BeginMarkedDataGet(token, markedDataId, callback, asyncState);
        }

        /// <summary>
        /// Returns the fetched record as the only element of the results array.
        /// </summary>
        private object[] OnEndMarkedDataGet(System.IAsyncResult result) {
            MarkedData retVal = this.EndMarkedDataGet(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises MarkedDataGetCompleted when subscribed; otherwise the fetched record and any
        /// error are dropped.
        /// </summary>
        private void OnMarkedDataGetCompleted(object state) {
            if ((this.MarkedDataGetCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkedDataGetCompleted(this, new MarkedDataGetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that supplies no userState.
        /// </summary>
        public void MarkedDataGetAsync(string token, System.Guid markedDataId) {
            this.MarkedDataGetAsync(token, markedDataId, null);
        }

        /// <summary>
        /// Event-based fetch of one record, reported through MarkedDataGetCompleted.
        /// </summary>
        public void MarkedDataGetAsync(string token, System.Guid markedDataId, object userState) {
            if ((this.onBeginMarkedDataGetDelegate == null)) {
                this.onBeginMarkedDataGetDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMarkedDataGet);
            }
            if ((this.onEndMarkedDataGetDelegate == null)) {
                this.onEndMarkedDataGetDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMarkedDataGet);
            }
            if ((this.onMarkedDataGetCompletedDelegate == null)) {
                this.onMarkedDataGetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataGetCompleted);
            }
            // Packs two values, token then markedDataId, matching the adapter's read order.
            this.InvokeAsync(this.onBeginMarkedDataGetDelegate, new object[] {
                        token,
                        markedDataId}, this.onEndMarkedDataGetDelegate, this.onMarkedDataGetCompletedDelegate, userState);
        }

        /// <summary>
        /// Paged, sorted search in one blocking call. The time filters come as from/to pairs for
        /// creation, marked span, tag time and retention expiry, and they are forwarded unchanged
        /// together with pageIndex, pageSize and the sort settings.
        /// </summary>
        public MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }

        /// <summary>
        /// Begin half of the search; EndMarkedDataSearch returns the resulting page of records.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedData[] EndMarkedDataSearch(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataSearch(result);
        }

        /// <summary>
        /// Reads sixteen positional values from the array packed by MarkedDataSearchAsync.
        /// </summary>
        private System.IAsyncResult OnBeginMarkedDataSearch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string token = ((string)(inValues[0]));
            System.Guid[] deviceIds = ((System.Guid[])(inValues[1]));
            string searchText = ((string)(inValues[2]));
            string[] users = ((string[])(inValues[3]));
            // Indexes 4 to 11 hold eight DateTime values in from/to pairs. A reordering in the
            // packing would still unbox cleanly but would send the wrong bounds.
            System.DateTime createdFromTime = ((System.DateTime)(inValues[4]));
            System.DateTime createdToTime = ((System.DateTime)(inValues[5]));
            System.DateTime markedDataFromTime = ((System.DateTime)(inValues[6]));
            System.DateTime markedDataToTime = ((System.DateTime)(inValues[7]));
            System.DateTime tagTimeFromTime = ((System.DateTime)(inValues[8]));
            System.DateTime tagTimeToTime = ((System.DateTime)(inValues[9]));
            System.DateTime retentionExpireFrom = ((System.DateTime)(inValues[10]));
            System.DateTime retentionExpireTo = ((System.DateTime)(inValues[11]));
            // pageIndex and pageSize are adjacent ints at 12 and 13, another pair whose swap the
            // casts would not catch.
            int pageIndex = ((int)(inValues[12]));
            int pageSize = ((int)(inValues[13]));
            SortOrderOption sortOrder = ((SortOrderOption)(inValues[14]));
            // Index 15 is the last slot read, so the packed array needs at least 16 entries.
            bool sortAscending = ((bool)(inValues[15]));
            return this.BeginMarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, callback, asyncState);
        }

        /// <summary>
        /// Puts the returned record array in slot 0 of the results passed to
        /// OnMarkedDataSearchCompleted.
        /// </summary>
        private object[] OnEndMarkedDataSearch(System.IAsyncResult result) {
            MarkedData[] retVal = this.EndMarkedDataSearch(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises MarkedDataSearchCompleted with the search outcome when a handler is attached.
        /// </summary>
        private void OnMarkedDataSearchCompleted(object state) {
            if ((this.MarkedDataSearchCompleted != null)) {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.MarkedDataSearchCompleted(this, new MarkedDataSearchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards with userState left null.
        /// </summary>
        public void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending) {
            this.MarkedDataSearchAsync(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, null);
        }

        /// <summary>
        /// Event-based search that returns before any results arrive and reports through
        /// MarkedDataSearchCompleted.
        /// </summary>
        public void MarkedDataSearchAsync(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object userState) {
            if ((this.onBeginMarkedDataSearchDelegate == null)) {
                this.onBeginMarkedDataSearchDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.BeginOperationDelegate(this.OnBeginMarkedDataSearch);
            }
            if ((this.onEndMarkedDataSearchDelegate == null)) {
                this.onEndMarkedDataSearchDelegate = new System.ServiceModel.ClientBase<IServerCommandService>.EndOperationDelegate(this.OnEndMarkedDataSearch);
            }
            if ((this.onMarkedDataSearchCompletedDelegate == null)) {
                this.onMarkedDataSearchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMarkedDataSearchCompleted);
            }
            // Sixteen entries in the exact order OnBeginMarkedDataSearch reads them: token,
            // deviceIds, searchText and users, then the eight dates, page index and size, sort
            // order, and finally the direction.
            this.InvokeAsync(this.onBeginMarkedDataSearchDelegate, new object[] {
                        token,
                        deviceIds,
                        searchText,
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
                        sortAscending}, this.onEndMarkedDataSearchDelegate, this.onMarkedDataSearchCompletedDelegate, userState);
        }

        /// <summary>
        /// Extended blocking search that inserts the searchHeader, searchDescription,
        /// searchReference and searchUser flags and two filter strings between searchText and
        /// users. The remaining parameters follow MarkedDataSearch.
        /// </summary>
        public MarkedData[] MarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending) {
            return base.Channel.MarkedDataSearch2(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }

        /// <summary>
        /// Begin half of the extended search; it takes all twenty-two values plus a callback and
        /// state and must be paired with EndMarkedDataSearch2.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginMarkedDataSearch2(string token, System.Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMarkedDataSearch2(token, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending, callback, asyncState);
        }

        /// <summary>
        /// Waits for the extended search to finish and returns its record array, or rethrows the
        /// failure raised by the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public MarkedData[] EndMarkedDataSearch2(System.IAsyncResult result) {
            return base.Channel.EndMarkedDataSearch2(result);
        }
    }
}

#pragma warning restore 1591
