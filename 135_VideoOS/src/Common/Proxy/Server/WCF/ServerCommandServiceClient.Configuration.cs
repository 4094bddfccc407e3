/*
 * Exposes a set of configuration, device, view-group and custom-setting server commands on a WCF
 * client, most of them in three calling styles. The synchronous methods and the Begin/End pairs
 * forward straight to the channel that ClientBase supplies. The event-based Async methods create
 * three delegates on first use, keep them in fields, and pass them to ClientBase.InvokeAsync
 * together with the arguments boxed into an object array. InvokeAsync starts the call through the
 * OnBegin adapter, which reads that array back by position, and collects the reply through the
 * OnEnd adapter, which wraps it in a one-element array. It then hands the completion state to the
 * OnCompleted callback, which raises the matching Completed event with the results, error,
 * cancellation flag and user state.
 */
namespace VideoOS.Common.Proxy.Server.WCF
{
	/// <summary>
	/// WCF proxy class providing server commands.
	/// </summary>
	public partial class ServerCommandServiceClient : System.ServiceModel.ClientBase<IServerCommandService>, IServerCommandService
	{
        #region GetConfigurationRecorders

        /// <summary>
        /// Completion callback handed to InvokeAsync as a SendOrPostCallback. The state argument is
        /// the InvokeAsyncCompletedEventArgs that ClientBase builds after the end delegate has run.
        /// If no handler is attached to GetConfigurationRecordersCompleted, the outcome is dropped
        /// without notice, and that includes any error.
        /// </summary>
        private void OnGetConfigurationRecordersCompleted(object state)
        {
			if ((this.GetConfigurationRecordersCompleted != null))
			{
				// ClientBase passes its own completed-args object as state, so this cast matches
				// what InvokeAsync produces. Results holds the object array returned by the end
				// delegate. When the end step threw, Results is null and Error holds the exception
				// instead.
				System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
				// The four values are passed on unchanged. The typed event-args object receives
				// the raw result array rather than a single unwrapped value.
				this.GetConfigurationRecordersCompleted(this, new GetConfigurationRecordersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state. It passes null, so handlers cannot use UserState to tell
        /// overlapping GetConfigurationRecorders calls apart.
        /// </summary>
        public void GetConfigurationRecordersAsync(string token, System.Guid[] recorderIds)
        {
            this.GetConfigurationRecordersAsync(token, recorderIds, null);
        }

        /// <summary>
        /// Returns at once without waiting for the service. The outcome reaches callers only
        /// through the GetConfigurationRecordersCompleted event, never as a return value.
        /// </summary>
        public void GetConfigurationRecordersAsync(string token, System.Guid[] recorderIds, object userState)
        {
            // Each of the three delegates is created on first use and kept in a field, so later
            // calls reuse the same instances instead of allocating new ones each time.
            if (onBeginGetConfigurationRecordersDelegate == null)
            {
                onBeginGetConfigurationRecordersDelegate = new BeginOperationDelegate(OnBeginGetConfigurationRecorders);
            }
            if (onEndGetConfigurationRecordersDelegate == null)
            {
                onEndGetConfigurationRecordersDelegate = new EndOperationDelegate(OnEndGetConfigurationRecorders);
            }
            if (onGetConfigurationRecordersCompletedDelegate == null)
            {
                onGetConfigurationRecordersCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetConfigurationRecordersCompleted);
            }
            // token and recorderIds are boxed into the array that the begin delegate receives as
            // inValues. userState travels separately and comes back as UserState in the completed
            // event.
            base.InvokeAsync(onBeginGetConfigurationRecordersDelegate, new object[] { token, recorderIds }, onEndGetConfigurationRecordersDelegate, onGetConfigurationRecordersCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region GetConfigurationHardware

        /// <summary>
        /// Blocking call that returns once the service replies. Faults and communication errors
        /// from WCF surface as exceptions thrown from here.
        /// </summary>
        public HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds)
        {
            return base.Channel.GetConfigurationHardware(token, hardwareIds);
        }

        /// <summary>
        /// Starts the asynchronous-programming-model form of the call. The callback runs when the
        /// reply arrives, and asyncState is exposed on the returned IAsyncResult. The result must
        /// be passed to EndGetConfigurationHardware to collect the hardware array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfigurationHardware(string token, System.Guid[] hardwareIds, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetConfigurationHardware(token, hardwareIds, callback, asyncState);
        }

        /// <summary>
        /// Finishes the Begin/End pair. A failure in the call is raised here rather than from
        /// Begin, so callers that only call Begin never see the error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public HardwareInfo[] EndGetConfigurationHardware(System.IAsyncResult result)
        {
            return base.Channel.EndGetConfigurationHardware(result);
        }

        #region async without event handler
        /// <summary>
        /// Adapter with the BeginOperationDelegate shape. InvokeAsync passes the array built in
        /// GetConfigurationHardwareAsync as inValues, so index 0 is the token and index 1 the
        /// hardware id array. If the order or the types there are wrong, the casts below throw
        /// InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetConfigurationHardware(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid[] hardwareIds = ((System.Guid[])(inValues[1]));
            return this.BeginGetConfigurationHardware(token, hardwareIds, callback, asyncState);
        }

        /// <summary>
        /// Adapter with the EndOperationDelegate shape. The typed reply is wrapped because
        /// InvokeAsync works with object arrays. For example, a reply of three HardwareInfo items
        /// comes back as a one-element array whose index 0 is the whole HardwareInfo[3].
        /// </summary>
        private object[] OnEndGetConfigurationHardware(System.IAsyncResult result)
        {
            HardwareInfo[] retVal = this.EndGetConfigurationHardware(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises GetConfigurationHardwareCompleted from the ClientBase completion state. When no
        /// handler is attached it does nothing.
        /// </summary>
        private void OnGetConfigurationHardwareCompleted(object state)
        {
            if ((this.GetConfigurationHardwareCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the one-element array from OnEndGetConfigurationHardware. If
                // EndGetConfigurationHardware threw, ClientBase leaves Results null and places the
                // exception in e.Error.
                this.GetConfigurationHardwareCompleted(this, new GetConfigurationHardwareCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; null is used in its place.
        /// </summary>
        public void GetConfigurationHardwareAsync(string token, System.Guid[] hardwareIds)
        {
            this.GetConfigurationHardwareAsync(token, hardwareIds, null);
        }

        /// <summary>
        /// Returns immediately. The hardware array arrives only through the
        /// GetConfigurationHardwareCompleted event.
        /// </summary>
        public void GetConfigurationHardwareAsync(string token, System.Guid[] hardwareIds, object userState)
        {
            // The delegate fields are filled once and reused on every later call.
            if (onBeginGetConfigurationHardwareDelegate == null)
            {
                onBeginGetConfigurationHardwareDelegate = new BeginOperationDelegate(OnBeginGetConfigurationHardware);
            }
            if (onEndGetConfigurationHardwareDelegate == null)
            {
                onEndGetConfigurationHardwareDelegate = new EndOperationDelegate(OnEndGetConfigurationHardware);
            }
            if (onGetConfigurationHardwareCompletedDelegate == null)
            {
                onGetConfigurationHardwareCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetConfigurationHardwareCompleted);
            }
            // Position 0 holds the token and position 1 holds hardwareIds. This matches the order
            // in which OnBeginGetConfigurationHardware reads them, so both places must change
            // together.
            base.InvokeAsync(onBeginGetConfigurationHardwareDelegate, new object[] { token, hardwareIds }, onEndGetConfigurationHardwareDelegate, onGetConfigurationHardwareCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region GetDevicesDisabled

        /// <summary>
        /// Blocking request that sends only the token and returns the DeviceDisabledInfo array from
        /// the service.
        /// </summary>
        public DeviceDisabledInfo[] GetDevicesDisabled(string token)
        {
            return base.Channel.GetDevicesDisabled(token);
        }

        /// <summary>
        /// Begins the non-blocking form of the call. It must be paired with EndGetDevicesDisabled
        /// on the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDevicesDisabled(string token, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetDevicesDisabled(token, callback, asyncState);
        }

        /// <summary>
        /// Collects the reply of BeginGetDevicesDisabled; any error from the call is thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DeviceDisabledInfo[] EndGetDevicesDisabled(System.IAsyncResult result)
        {
            return base.Channel.EndGetDevicesDisabled(result);
        }

        #region async without event handler
        /// <summary>
        /// Only index 0 is read, so the array built by GetDevicesDisabledAsync needs nothing but
        /// the token.
        /// </summary>
        private System.IAsyncResult OnBeginGetDevicesDisabled(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            return this.BeginGetDevicesDisabled(token, callback, asyncState);
        }

        /// <summary>
        /// Places the reply at index 0 of a one-element array, which becomes e.Results in
        /// OnGetDevicesDisabledCompleted.
        /// </summary>
        private object[] OnEndGetDevicesDisabled(System.IAsyncResult result)
        {
            DeviceDisabledInfo[] retVal = this.EndGetDevicesDisabled(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises GetDevicesDisabledCompleted with the results, error, cancellation flag and user
        /// state, or does nothing when no handler is attached.
        /// </summary>
        private void OnGetDevicesDisabledCompleted(object state)
        {
            if ((this.GetDevicesDisabledCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDevicesDisabledCompleted(this, new GetDevicesDisabledCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void GetDevicesDisabledAsync(string token)
        {
            this.GetDevicesDisabledAsync(token, null);
        }

        /// <summary>
        /// Returns without waiting. The disabled-device list arrives through
        /// GetDevicesDisabledCompleted.
        /// </summary>
        public void GetDevicesDisabledAsync(string token, object userState)
        {
            // Each delegate is built once and reused on later calls.
            if (onBeginGetDevicesDisabledDelegate == null)
            {
                onBeginGetDevicesDisabledDelegate = new BeginOperationDelegate(OnBeginGetDevicesDisabled);
            }
            if (onEndGetDevicesDisabledDelegate == null)
            {
                onEndGetDevicesDisabledDelegate = new EndOperationDelegate(OnEndGetDevicesDisabled);
            }
            if (onGetDevicesDisabledCompletedDelegate == null)
            {
                onGetDevicesDisabledCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetDevicesDisabledCompleted);
            }
            // A one-element array carries the token, which is the single value
            // OnBeginGetDevicesDisabled reads.
            base.InvokeAsync(onBeginGetDevicesDisabledDelegate, new object[] { token }, onEndGetDevicesDisabledDelegate, onGetDevicesDisabledCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region GetVmoServicesList      

        /// <summary>
        /// Unlike the other commands here, this call takes no token. Its reply is an array of
        /// non-generic DictionaryEntry items, so callers must cast Key and Value themselves.
        /// </summary>
        public System.Collections.DictionaryEntry[] GetVmoServicesList()
        {
            return base.Channel.GetVmoServicesList();
        }

        /// <summary>
        /// Begins the non-blocking form. Only the callback and the state object are needed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVmoServicesList(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetVmoServicesList(callback, asyncState);
        }

        /// <summary>
        /// Finishes the Begin/End pair and returns the DictionaryEntry array, raising any error
        /// from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.DictionaryEntry[] EndGetVmoServicesList(System.IAsyncResult result)
        {
            return base.Channel.EndGetVmoServicesList(result);
        }

        #region async without event handler

        /// <summary>
        /// inValues is never read. For that reason GetVmoServicesListAsync can pass null instead of
        /// an argument array.
        /// </summary>
        private System.IAsyncResult OnBeginGetVmoServicesList(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginGetVmoServicesList(callback, asyncState);
        }

        /// <summary>
        /// Wraps the DictionaryEntry array as the only element of the result array.
        /// </summary>
        private object[] OnEndGetVmoServicesList(System.IAsyncResult result)
        {
            System.Collections.DictionaryEntry[] retVal = this.EndGetVmoServicesList(result);
            return new object[] {
                    retVal};
        }

        #endregion

        /// <summary>
        /// Raises GetVmoServicesListCompleted when a handler is attached; otherwise the reply is
        /// discarded.
        /// </summary>
        private void OnGetVmoServicesListCompleted(object state)
        {
            if ((this.GetVmoServicesListCompleted != null))
            {
                // The state is the ClientBase completion object. Its Results is null if the end
                // step threw.
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVmoServicesListCompleted(this, new GetVmoServicesListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler

        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void GetVmoServicesListAsync()
        {
            this.GetVmoServicesListAsync(null);
        }

        /// <summary>
        /// Same lazy delegate caching as the other Async methods, written with explicit this
        /// qualifiers. The behaviour is the same.
        /// </summary>
        public void GetVmoServicesListAsync(object userState)
        {
            if ((this.onBeginGetVmoServicesListDelegate == null))
            {
                this.onBeginGetVmoServicesListDelegate = new BeginOperationDelegate(this.OnBeginGetVmoServicesList);
            }
            if ((this.onEndGetVmoServicesListDelegate == null))
            {
                this.onEndGetVmoServicesListDelegate = new EndOperationDelegate(this.OnEndGetVmoServicesList);
            }
            if ((this.onGetVmoServicesListCompletedDelegate == null))
            {
                this.onGetVmoServicesListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVmoServicesListCompleted);
            }
            // null goes in place of the argument array because the begin adapter ignores inValues.
            base.InvokeAsync(this.onBeginGetVmoServicesListDelegate, null, this.onEndGetVmoServicesListDelegate, this.onGetVmoServicesListCompletedDelegate, userState);
        }

        #endregion

        #endregion

        #region GetViewGroups

        /// <summary>
        /// Blocking request for the ViewGroupInfo array, keyed only by the token.
        /// </summary>
        public ViewGroupInfo[] GetViewGroups(string token)
        {
            return base.Channel.GetViewGroups(token);
        }

        /// <summary>
        /// Begins the non-blocking form. The IAsyncResult must be passed to EndGetViewGroups.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetViewGroups(string token, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetViewGroups(token, callback, asyncState);
        }

        /// <summary>
        /// Finishes the pair and throws any error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ViewGroupInfo[] EndGetViewGroups(System.IAsyncResult result)
        {
            return base.Channel.EndGetViewGroups(result);
        }

        #region async without event handler
        /// <summary>
        /// Reads the token from index 0, matching the one-element array built in
        /// GetViewGroupsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetViewGroups(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            return this.BeginGetViewGroups(token, callback, asyncState);
        }

        /// <summary>
        /// The ViewGroupInfo array becomes index 0 of the results that InvokeAsync hands to the
        /// completion callback.
        /// </summary>
        private object[] OnEndGetViewGroups(System.IAsyncResult result)
        {
            ViewGroupInfo[] retVal = this.EndGetViewGroups(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises GetViewGroupsCompleted with the unwrapped completion values, or does nothing
        /// without a handler.
        /// </summary>
        private void OnGetViewGroupsCompleted(object state)
        {
            if ((this.GetViewGroupsCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetViewGroupsCompleted(this, new GetViewGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void GetViewGroupsAsync(string token)
        {
            this.GetViewGroupsAsync(token, null);
        }

        /// <summary>
        /// Returns at once. The view groups arrive through GetViewGroupsCompleted.
        /// </summary>
        public void GetViewGroupsAsync(string token, object userState)
        {
            // The delegates are created on first use and then reused.
            if (onBeginGetViewGroupsDelegate == null)
            {
                onBeginGetViewGroupsDelegate = new BeginOperationDelegate(OnBeginGetViewGroups);
            }
            if (onEndGetViewGroupsDelegate == null)
            {
                onEndGetViewGroupsDelegate = new EndOperationDelegate(OnEndGetViewGroups);
            }
            if (onGetViewGroupsCompletedDelegate == null)
            {
                onGetViewGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetViewGroupsCompleted);
            }
            // The token is the only positional argument.
            base.InvokeAsync(onBeginGetViewGroupsDelegate, new object[] { token }, onEndGetViewGroupsDelegate, onGetViewGroupsCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region GetViewGroupData

        /// <summary>
        /// Blocking request for one view group. Unlike the hardware call, it takes a single Guid
        /// rather than an array of ids.
        /// </summary>
        public ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId)
        {
            return base.Channel.GetViewGroupData(token, viewGroupId);
        }

        /// <summary>
        /// Begins the non-blocking form. It must be finished with EndGetViewGroupData.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetViewGroupData(string token, System.Guid viewGroupId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetViewGroupData(token, viewGroupId, callback, asyncState);
        }

        /// <summary>
        /// Finishes the pair and returns the ViewGroupInternal reply, throwing any error from the
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ViewGroupInternal EndGetViewGroupData(System.IAsyncResult result)
        {
            return base.Channel.EndGetViewGroupData(result);
        }

        #region async without event handler
        /// <summary>
        /// viewGroupId travels boxed in the object array. The (System.Guid) cast unboxes it and
        /// succeeds only if a Guid was stored at index 1; a string id there throws
        /// InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetViewGroupData(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid viewGroupId = ((System.Guid)(inValues[1]));
            return this.BeginGetViewGroupData(token, viewGroupId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the single ViewGroupInternal value as index 0 of the result array.
        /// </summary>
        private object[] OnEndGetViewGroupData(System.IAsyncResult result)
        {
            ViewGroupInternal retVal = this.EndGetViewGroupData(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises GetViewGroupDataCompleted when a handler is attached.
        /// </summary>
        private void OnGetViewGroupDataCompleted(object state)
        {
            if ((this.GetViewGroupDataCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetViewGroupDataCompleted(this, new GetViewGroupDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void GetViewGroupDataAsync(string token, System.Guid viewGroupId)
        {
            this.GetViewGroupDataAsync(token, viewGroupId, null);
        }

        /// <summary>
        /// Returns immediately. The view group data arrives through GetViewGroupDataCompleted.
        /// </summary>
        public void GetViewGroupDataAsync(string token, System.Guid viewGroupId, object userState)
        {
            // Each delegate is built once and reused.
            if (onBeginGetViewGroupDataDelegate == null)
            {
                onBeginGetViewGroupDataDelegate = new BeginOperationDelegate(OnBeginGetViewGroupData);
            }
            if (onEndGetViewGroupDataDelegate == null)
            {
                onEndGetViewGroupDataDelegate = new EndOperationDelegate(OnEndGetViewGroupData);
            }
            if (onGetViewGroupDataCompletedDelegate == null)
            {
                onGetViewGroupDataCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetViewGroupDataCompleted);
            }
            // The order token, viewGroupId must match indices 0 and 1 in OnBeginGetViewGroupData.
            base.InvokeAsync(onBeginGetViewGroupDataDelegate, new object[] { token, viewGroupId }, onEndGetViewGroupDataDelegate, onGetViewGroupDataCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region SetViewGroupData

        /// <summary>
        /// Blocking write of viewGroupdata for the given view group. It returns the service's
        /// SetViewGroupDataResultType reply.
        /// </summary>
        public SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata)
        {
            return base.Channel.SetViewGroupData(token, viewGroupId, viewGroupdata);
        }

        /// <summary>
        /// Begins the non-blocking write. The reply is collected with EndSetViewGroupData.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetViewGroupData(token, viewGroupId, viewGroupdata, callback, asyncState);
        }

        /// <summary>
        /// Finishes the write and returns the result value, or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetViewGroupDataResultType EndSetViewGroupData(System.IAsyncResult result)
        {
            return base.Channel.EndSetViewGroupData(result);
        }

        #region async without event handler
        /// <summary>
        /// Reads three positional values: the token at 0, the Guid at 1 and the
        /// ViewGroupInternalData at 2. This is the same order SetViewGroupDataAsync uses to build
        /// the array.
        /// </summary>
        private System.IAsyncResult OnBeginSetViewGroupData(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid viewGroupId = ((System.Guid)(inValues[1]));
            ViewGroupInternalData viewGroupdata = ((ViewGroupInternalData)(inValues[2]));
            return this.BeginSetViewGroupData(token, viewGroupId, viewGroupdata, callback, asyncState);
        }

        /// <summary>
        /// The result value is stored at index 0 of the array that InvokeAsync expects.
        /// </summary>
        private object[] OnEndSetViewGroupData(System.IAsyncResult result)
        {
            SetViewGroupDataResultType retVal = this.EndSetViewGroupData(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises SetViewGroupDataCompleted with the completion values. Without a handler, the
        /// outcome of the write, including a failure, is not reported.
        /// </summary>
        private void OnSetViewGroupDataCompleted(object state)
        {
            if ((this.SetViewGroupDataCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetViewGroupDataCompleted(this, new SetViewGroupDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void SetViewGroupDataAsync(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata)
        {
            this.SetViewGroupDataAsync(token, viewGroupId, viewGroupdata, null);
        }

        /// <summary>
        /// Starts the write and returns without waiting for it. Its result arrives only through
        /// SetViewGroupDataCompleted.
        /// </summary>
        public void SetViewGroupDataAsync(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata, object userState)
        {
            // The delegate fields are filled on first use and reused afterwards.
            if (onBeginSetViewGroupDataDelegate == null)
            {
                onBeginSetViewGroupDataDelegate = new BeginOperationDelegate(OnBeginSetViewGroupData);
            }
            if (onEndSetViewGroupDataDelegate == null)
            {
                onEndSetViewGroupDataDelegate = new EndOperationDelegate(OnEndSetViewGroupData);
            }
            if (onSetViewGroupDataCompletedDelegate == null)
            {
                onSetViewGroupDataCompletedDelegate = new System.Threading.SendOrPostCallback(OnSetViewGroupDataCompleted);
            }
            // Array order token, viewGroupId, viewGroupdata corresponds to indices 0 to 2 in
            // OnBeginSetViewGroupData; reordering one side alone breaks the casts.
            base.InvokeAsync(onBeginSetViewGroupDataDelegate, new object[] { token, viewGroupId, viewGroupdata }, onEndSetViewGroupDataDelegate, onSetViewGroupDataCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region GetCustomSettingDataGlobal

        /// <summary>
        /// Blocking read of one custom setting through the global channel operation. The user
        /// variant below has the same signature but calls a different operation.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId)
        {
            return base.Channel.GetCustomSettingDataGlobal(token, customSettingId);
        }

        /// <summary>
        /// Begins the non-blocking global read. It is paired with EndGetCustomSettingDataGlobal.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCustomSettingDataGlobal(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetCustomSettingDataGlobal(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Finishes the global read and returns the CustomSettingInternal reply, or throws the
        /// call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CustomSettingInternal EndGetCustomSettingDataGlobal(System.IAsyncResult result)
        {
            return base.Channel.EndGetCustomSettingDataGlobal(result);
        }

        #region async without event handler
        /// <summary>
        /// The token is read from index 0 and the boxed Guid is unboxed from index 1, in the order
        /// GetCustomSettingDataGlobalAsync stores them.
        /// </summary>
        private System.IAsyncResult OnBeginGetCustomSettingDataGlobal(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            return this.BeginGetCustomSettingDataGlobal(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Puts the CustomSettingInternal reply at index 0 of the result array.
        /// </summary>
        private object[] OnEndGetCustomSettingDataGlobal(System.IAsyncResult result)
        {
            CustomSettingInternal retVal = this.EndGetCustomSettingDataGlobal(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises GetCustomSettingDataGlobalCompleted, or does nothing when no handler is attached.
        /// </summary>
        private void OnGetCustomSettingDataGlobalCompleted(object state)
        {
            if ((this.GetCustomSettingDataGlobalCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomSettingDataGlobalCompleted(this, new GetCustomSettingDataGlobalCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId)
        {
            this.GetCustomSettingDataGlobalAsync(token, customSettingId, null);
        }

        /// <summary>
        /// Returns immediately. The global setting arrives through
        /// GetCustomSettingDataGlobalCompleted.
        /// </summary>
        public void GetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, object userState)
        {
            // Each delegate is built once and reused.
            if (onBeginGetCustomSettingDataGlobalDelegate == null)
            {
                onBeginGetCustomSettingDataGlobalDelegate = new BeginOperationDelegate(OnBeginGetCustomSettingDataGlobal);
            }
            if (onEndGetCustomSettingDataGlobalDelegate == null)
            {
                onEndGetCustomSettingDataGlobalDelegate = new EndOperationDelegate(OnEndGetCustomSettingDataGlobal);
            }
            if (onGetCustomSettingDataGlobalCompletedDelegate == null)
            {
                onGetCustomSettingDataGlobalCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetCustomSettingDataGlobalCompleted);
            }
            // The array order token, customSettingId matches the reads in
            // OnBeginGetCustomSettingDataGlobal.
            base.InvokeAsync(onBeginGetCustomSettingDataGlobalDelegate, new object[] { token, customSettingId }, onEndGetCustomSettingDataGlobalDelegate, onGetCustomSettingDataGlobalCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region GetCustomSettingDataUser

        /// <summary>
        /// Blocking read of the user-level form of a custom setting. It has the same arguments as
        /// the global read but calls a separate channel operation.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId)
        {
            return base.Channel.GetCustomSettingDataUser(token, customSettingId);
        }

        /// <summary>
        /// Begins the non-blocking user-level read. It must be finished with
        /// EndGetCustomSettingDataUser.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCustomSettingDataUser(string token, System.Guid customSettingId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetCustomSettingDataUser(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Finishes the user-level read and throws any error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CustomSettingInternal EndGetCustomSettingDataUser(System.IAsyncResult result)
        {
            return base.Channel.EndGetCustomSettingDataUser(result);
        }

        #region async without event handler
        /// <summary>
        /// Unpacks the token from index 0 and the Guid from index 1. A value of the wrong type at
        /// either index throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetCustomSettingDataUser(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            return this.BeginGetCustomSettingDataUser(token, customSettingId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the reply as the single element of the result array.
        /// </summary>
        private object[] OnEndGetCustomSettingDataUser(System.IAsyncResult result)
        {
            CustomSettingInternal retVal = this.EndGetCustomSettingDataUser(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises GetCustomSettingDataUserCompleted when a handler is attached.
        /// </summary>
        private void OnGetCustomSettingDataUserCompleted(object state)
        {
            if ((this.GetCustomSettingDataUserCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomSettingDataUserCompleted(this, new GetCustomSettingDataUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void GetCustomSettingDataUserAsync(string token, System.Guid customSettingId)
        {
            this.GetCustomSettingDataUserAsync(token, customSettingId, null);
        }

        /// <summary>
        /// Returns at once. The user-level setting arrives through
        /// GetCustomSettingDataUserCompleted.
        /// </summary>
        public void GetCustomSettingDataUserAsync(string token, System.Guid customSettingId, object userState)
        {
            // The delegates are created on first use and kept for later calls.
            if (onBeginGetCustomSettingDataUserDelegate == null)
            {
                onBeginGetCustomSettingDataUserDelegate = new BeginOperationDelegate(OnBeginGetCustomSettingDataUser);
            }
            if (onEndGetCustomSettingDataUserDelegate == null)
            {
                onEndGetCustomSettingDataUserDelegate = new EndOperationDelegate(OnEndGetCustomSettingDataUser);
            }
            if (onGetCustomSettingDataUserCompletedDelegate == null)
            {
                onGetCustomSettingDataUserCompletedDelegate = new System.Threading.SendOrPostCallback(OnGetCustomSettingDataUserCompleted);
            }
            // token and customSettingId go at indices 0 and 1, as OnBeginGetCustomSettingDataUser
            // reads them.
            base.InvokeAsync(onBeginGetCustomSettingDataUserDelegate, new object[] { token, customSettingId }, onEndGetCustomSettingDataUserDelegate, onGetCustomSettingDataUserCompletedDelegate, userState);
        }
        #endregion

        #endregion
        #region SetCustomSettingDataGlobal

        /// <summary>
        /// Blocking global write. forceOverride is passed to the service unchanged, and the reply
        /// comes back as SetCustomSettingResultType.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return base.Channel.SetCustomSettingDataGlobal(token, customSettingId, customSettingData, forceOverride);
        }

        /// <summary>
        /// Begins the non-blocking global write with all four arguments. It is finished with
        /// EndSetCustomSettingDataGlobal.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetCustomSettingDataGlobal(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Finishes the global write and returns the result value, or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetCustomSettingResultType EndSetCustomSettingDataGlobal(System.IAsyncResult result)
        {
            return base.Channel.EndSetCustomSettingDataGlobal(result);
        }

        #region async without event handler
        /// <summary>
        /// Reads four positional values. forceOverride is a boxed bool at index 3, and the (bool)
        /// cast unboxes it, so a null there throws NullReferenceException and any other type throws
        /// InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSetCustomSettingDataGlobal(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            CustomSettingInternalData customSettingData = ((CustomSettingInternalData)(inValues[2]));
            bool forceOverride = ((bool)(inValues[3]));
            return this.BeginSetCustomSettingDataGlobal(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Stores the result value at index 0 of the array handed back to InvokeAsync.
        /// </summary>
        private object[] OnEndSetCustomSettingDataGlobal(System.IAsyncResult result)
        {
            SetCustomSettingResultType retVal = this.EndSetCustomSettingDataGlobal(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises SetCustomSettingDataGlobalCompleted with the completion values, or does nothing
        /// when no handler is attached.
        /// </summary>
        private void OnSetCustomSettingDataGlobalCompleted(object state)
        {
            if ((this.SetCustomSettingDataGlobalCompleted != null))
            {
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCustomSettingDataGlobalCompleted(this, new SetCustomSettingDataGlobalCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Overload with no user state; it passes null.
        /// </summary>
        public void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            this.SetCustomSettingDataGlobalAsync(token, customSettingId, customSettingData, forceOverride, null);
        }

        /// <summary>
        /// Starts the global write and returns immediately. The outcome arrives through
        /// SetCustomSettingDataGlobalCompleted.
        /// </summary>
        public void SetCustomSettingDataGlobalAsync(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, object userState)
        {
            // Each delegate is built once and reused.
            if (onBeginSetCustomSettingDataGlobalDelegate == null)
            {
                onBeginSetCustomSettingDataGlobalDelegate = new BeginOperationDelegate(OnBeginSetCustomSettingDataGlobal);
            }
            if (onEndSetCustomSettingDataGlobalDelegate == null)
            {
                onEndSetCustomSettingDataGlobalDelegate = new EndOperationDelegate(OnEndSetCustomSettingDataGlobal);
            }
            if (onSetCustomSettingDataGlobalCompletedDelegate == null)
            {
                onSetCustomSettingDataGlobalCompletedDelegate = new System.Threading.SendOrPostCallback(OnSetCustomSettingDataGlobalCompleted);
            }
            // For example, SetCustomSettingDataGlobalAsync(t, id, data, true) builds { t, id,
            // data, true }. OnBeginSetCustomSettingDataGlobal then reads t from 0, id from 1, data
            // from 2 and true from 3 before calling BeginSetCustomSettingDataGlobal.
            base.InvokeAsync(onBeginSetCustomSettingDataGlobalDelegate, new object[] { token, customSettingId, customSettingData, forceOverride }, onEndSetCustomSettingDataGlobalDelegate, onSetCustomSettingDataGlobalCompletedDelegate, userState);
        }
        #endregion

        #endregion

        #region SetCustomSettingDataUser

        /// <summary>
        /// Blocking user-level write. It mirrors the global write, including forceOverride, but
        /// calls a separate channel operation.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return base.Channel.SetCustomSettingDataUser(token, customSettingId, customSettingData, forceOverride);
        }

        /// <summary>
        /// Begins the non-blocking user-level write. It is paired with EndSetCustomSettingDataUser.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetCustomSettingDataUser(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Finishes the user-level write and returns the result value, or throws the call's error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetCustomSettingResultType EndSetCustomSettingDataUser(System.IAsyncResult result)
        {
            return base.Channel.EndSetCustomSettingDataUser(result);
        }

        #region async without event handler
        /// <summary>
        /// Unpacks the token, Guid, data and boxed bool from indices 0 to 3. The casts throw if the
        /// array order or the types differ.
        /// </summary>
        private System.IAsyncResult OnBeginSetCustomSettingDataUser(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string token = ((string)(inValues[0]));
            System.Guid customSettingId = ((System.Guid)(inValues[1]));
            CustomSettingInternalData customSettingData = ((CustomSettingInternalData)(inValues[2]));
            bool forceOverride = ((bool)(inValues[3]));
            return this.BeginSetCustomSettingDataUser(token, customSettingId, customSettingData, forceOverride, callback, asyncState);
        }

        /// <summary>
        /// Wraps the SetCustomSettingResultType reply as the only element of the result array.
        /// </summary>
        private object[] OnEndSetCustomSettingDataUser(System.IAsyncResult result)
        {
            SetCustomSettingResultType retVal = this.EndSetCustomSettingDataUser(result);
            return new object[] {
                    retVal};
        }
        #endregion

        /// <summary>
        /// Raises SetCustomSettingDataUserCompleted from the ClientBase completion state when a
        /// handler is attached.
        /// </summary>
        private void OnSetCustomSettingDataUserCompleted(object state)
        {
            if ((this.SetCustomSettingDataUserCompleted != null))
            {
                // Results is null here when the end step threw, and Error then holds the
                // exception.
                System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IServerCommandService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCustomSettingDataUserCompleted(this, new SetCustomSettingDataUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #region async with event handler
        /// <summary>
        /// Calls the SetCustomSettingDataUserAsync overload that takes a userState, passing null
        /// for it.
        /// </summary>
        public void SetCustomSettingDataUserAsync(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            this.SetCustomSettingDataUserAsync(token, customSettingId, customSettingData, forceOverride, null);
        }
        #endregion

        #endregion
    }
}
