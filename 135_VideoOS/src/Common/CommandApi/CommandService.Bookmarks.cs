using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.CommandApi
{
    using IBookmark = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark;
    using IBookmarkReference = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkReference;
    using IMarkedDataResult = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataResult;
    using IMarkedData = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedData;
    using IMarkedDataReference = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataReference;
    using IMarkedDataCreateCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataCreateCompletedEventArgs;
    using IMarkedDataUpdateCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataUpdateCompletedEventArgs;
    using IMarkedDataDeleteCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataDeleteCompletedEventArgs;
    using IBookmarkGetNewReferenceCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkGetNewReferenceCompletedEventArgs;
    using IBookmarkCreateCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkCreateCompletedEventArgs;
    using IBookmarkUpdateCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkUpdateCompletedEventArgs;
    using IBookmarkGetCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkGetCompletedEventArgs;
    using IBookmarkSearchTimeCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkSearchTimeCompletedEventArgs;
    using IBookmarkSearchFromBookmarkCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IBookmarkSearchFromBookmarkCompletedEventArgs;
    using IMarkedDataGetNewReferenceCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataGetNewReferenceCompletedEventArgs;
    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;

    /// <summary>
    /// This service class is used to execute 'command' operations towards the  VideoOS Recoder Service or the VideoOSServer.
    /// The CommandService class must be used with the Server.CommandService class instances to open, show login dialog, 
    /// close a connection(session) and retrieving state information about new files availability.
    /// </summary>
    /// <example>
    /// <code language="C#">Server server = new Server("http://localhost:8090");
    /// CommandService commandService = new CommandService(server);
    /// try
    /// {
    ///    commandService.Open();
    /// }
    /// catch(Exception ex)
    /// {
    ///    // on error - tell user
    ///    MessageBox.Show(ex.Message);
    /// }</code>
    /// </example>
    public partial class CommandService : ICommandService, IDisposable
    {
        #region Camera PTZ

        #region PTZMoveAbsolute
        /// <summary>
        /// Asynchronous command: Move from from absolute position
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState"></param>
        public void AsyncPTZMoveAbsolute(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, Object asyncState)
        {
            // Only errors raised while starting the call are thrown here. Errors from the recorder
            // itself arrive later in recorderService_PTZMoveAbsoluteCompleted.
            try
            {

                // The arguments are converted before the recorder lookup, so invalid PTZ arguments
                // fail even when the device has no recorder.
                Proxy.Recorder.PTZArgs ptzService = ConvertPTZArgsToService(ptzArgs);
                // PTZ commands go to the recorder that owns the device, not to the central server
                // service. Each device id is resolved to its recorder proxy on every call.
                Proxy.Recorder.RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                // An unknown device id becomes an exception here, which the catch below passes
                // through HandleException like any other failure.
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());

                // The recorder proxy is stored in the state object along with the caller's state,
                // so the completion handler receives both. LoginToken is read at call time, so the
                // current session token is always sent.
                recorderService.PTZMoveAbsoluteAsync(LoginToken,
                    deviceId, ptzService , new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (System.Exception ex)
            {
                // Callers always see the exception as converted by HandleException, never the raw
                // proxy exception.
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncPTZMoveAbsolute. The recorder proxy raises it on completion, and the
        /// result is forwarded to the caller through FireAsyncResult.
        /// </summary>
        private void recorderService_PTZMoveAbsoluteCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A completion that arrives after logout is dropped without calling FireAsyncResult,
            // so the caller's callback never runs for that request. Code waiting on the callback
            // must also handle logout.
            if (_isloggedIn == false)
                return;
            // The user state is the AsyncStateRecorder built when the call was started. It carries
            // the caller's own asyncState back as AsyncStateCaller, so the callback can match the
            // result to its request.
            AsyncStateRecorder AsyncState = e.UserState as AsyncStateRecorder;
            try
            {
                // Checked first so that a cancelled or failed call goes to the catch branch and is
                // never reported as success.
                ValidateAsyncResponse(e);
                // A move has no result value, so success is reported as a null result with the
                // caller's state.
                FireAsyncResult(null, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // On failure the exception returned by HandleException is delivered as the result
                // object instead of being thrown. Callbacks must test the result's type to tell
                // success from error.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region PTZMoveRelative
        /// <summary>
        /// Command: Move from relative position
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        public void PTZMoveRelative(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs)
        {
            // Synchronous variant. It blocks until the recorder answers, and any failure is thrown
            // after passing through HandleException.
            try
            {
                // Converting before the lookup means invalid arguments are reported first, as in
                // the asynchronous form.
                Proxy.Recorder.PTZArgs ptzService = ConvertPTZArgsToService(ptzArgs);
                Proxy.Recorder.RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                // A device with no known recorder is reported as an exception. The call is never
                // sent to some other recorder.
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                recorderService.PTZMoveRelative(
                    LoginToken, deviceId, ptzService);
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Asynchronous command: Move from from relative position
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="ptzArgs"></param>
        /// <param name="asyncState"></param>
        public void AsyncPTZMoveRelative(Guid deviceId, VideoOS.RemoteClient.Common.Drivers.IPTZArgs ptzArgs, Object asyncState)
        {
            // Only setup failures are thrown here. Failures of the move itself are delivered to
            // the callback.
            try
            {
                Proxy.Recorder.PTZArgs ptzService = ConvertPTZArgsToService(ptzArgs);
                Proxy.Recorder.RecorderCommandService recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());

                // The call goes to the recorder that owns the device, and that same recorder's
                // completion event reports the result.
                recorderService.PTZMoveRelativeAsync(LoginToken,
                    deviceId, ptzService, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncPTZMoveRelative. It follows the same rules as the absolute move:
        /// nothing is reported after logout, and the result is null on success or the converted
        /// exception on failure.
        /// </summary>
        private void recorderService_PTZMoveRelativeCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateRecorder AsyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                // A relative move returns nothing, so success is signalled by a null result.
                FireAsyncResult(null, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // The error is delivered to the callback as the result object rather than thrown.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #endregion
        #region Bookmark

        #region BookmarkGetNewReference

        /// <summary>
        /// Get a new reference (Guid) that link bookmarks together as a group
        /// </summary>
        /// <param name="deviceId">Cameraid</param>
        /// <param name="live">True if this reference take life into account</param>
        /// <returns></returns>
        public BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            try
            {
                // Bookmark calls go to the central server service with the session token, unlike
                // PTZ calls, which go to a recorder.
                IBookmarkReference iref = _serverService.BookmarkGetNewReference(LoginToken, deviceId, live);
                BookmarkReference reference = null;
                // A null reply from the server is returned as a null reference, not as an
                // exception.
                if (iref != null)
                {
                    reference = new BookmarkReference(iref);
                }
                return reference;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Get a new reference (Guid) that link bookmarks together as a group asynchronously 
        /// </summary>
        /// <param name="deviceId">Cameraid</param>
        /// <param name="live">True if this reference take life into account</param>
        /// <param name="asyncState"></param>
        public void AsyncBookmarkGetNewReference(Guid deviceId, bool live, object asyncState)
        {
            try
            {
                // The server-side state object keeps the service instance together with the
                // caller's asyncState for the completion handler.
                _serverService.BookmarkGetNewReferenceAsync(LoginToken, deviceId, live, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncBookmarkGetNewReference. The result is wrapped the same way as in
        /// the synchronous call, so both forms give the same type.
        /// </summary>
        private void _serverService_BookmarkGetNewReferenceCompleted(object sender, IBookmarkGetNewReferenceCompletedEventArgs e)
        {
            // Dropped after logout, so the callback gets no result at all.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                BookmarkReference reference = null;
                // A null server result is passed to the callback as null.
                if (e.Result != null)
                {
                    reference = new BookmarkReference(e.Result);
                }
                FireAsyncResult(reference, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // The callback receives the converted exception in place of a BookmarkReference.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region BookmarkCreate
        /// <summary>
        /// Create a new bookmark (a marker in vms)
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin">This time origin for this bookmark, it can be less than timeTrigged if you know for example beginning than matches post trigger parameter</param>
        /// <param name="timeTrigged">This is the actual timestamp of the time trigger</param>
        /// <param name="timeEnd">End time for  this bookmark, it can be after timeTrigged</param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            try
            {
                // Times are passed through unchanged. This code does not check the order of begin,
                // trigger and end.
                IBookmark ibm = _serverService.BookmarkCreate(LoginToken, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
                Bookmark bookmark = null;
                // Created bookmarks are tagged with this server's id, so later calls can tell
                // which server they came from.
                if (ibm != null)
                {
                    bookmark = new Bookmark(_serverId, ibm);
                }
                return bookmark;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Create a new bookmark asynchronously 
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="asyncState"></param>
        public void AsyncBookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState)
        {
            try
            {
                // Failure to create the bookmark is reported to the callback, not thrown here.
                _serverService.BookmarkCreateAsync(LoginToken, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncBookmarkCreate. The result is wrapped with _serverId just as in
        /// BookmarkCreate.
        /// </summary>
        private void _serverService_BookmarkCreateCompleted(object sender, IBookmarkCreateCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                Bookmark bookmark = null;
                if (e.Result != null)
                {
                    bookmark = new Bookmark(_serverId, e.Result);
                }
                FireAsyncResult(bookmark, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // The failure is delivered as the result object.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region BookmarkUpdate
        /// <summary>
        /// Update an existing bookmark
        /// Note: If deviceId is changed, the bookmark is also moved to a different VMS recorder if it exists
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin">This time origin for this bookmark, it can be less than timeTrigged if you know for example beginning than matches post trigger parameter</param>
        /// <param name="timeTrigged">This is the actual timestamp of the time trigger</param>
        /// <param name="timeEnd">End time for  this bookmark, it can be after timeTrigged</param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            try
            {
                // The server decides whether a changed deviceId moves the bookmark, and the
                // returned bookmark reflects the server's state.
                IBookmark ibm = _serverService.BookmarkUpdate(LoginToken, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
                Bookmark bookmark = null;
                if (ibm != null)
                {
                    // The reply is wrapped with this server's id even if the bookmark was moved to
                    // another device.
                    bookmark = new Bookmark(_serverId, ibm);
                }
                return bookmark;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Update an existing bookmark asyncronously
        /// Note: If deviceId is changed, the bookmark is also moved to a different VMS recorder if it exists
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="deviceId"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="asyncState"></param>
        public void AsyncBookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState)
        {
            try
            {
                _serverService.BookmarkUpdateAsync(LoginToken, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncBookmarkUpdate. It gives the same null handling and error delivery
        /// as the other bookmark completions.
        /// </summary>
        private void _serverService_BookmarkUpdateCompleted(object sender, IBookmarkUpdateCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                Bookmark bookmark = null;
                if (e.Result != null)
                {
                    bookmark = new Bookmark(_serverId, e.Result);
                }
                FireAsyncResult(bookmark, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region BookmarkDelete
        /// <summary>
        /// Delete a bookmark
        /// </summary>
        /// <param name="bookmarkId"></param>
        public void BookmarkDelete(Guid bookmarkId)
        {
            try
            {
                // There is no return value. Success means no exception was thrown.
                _serverService.BookmarkDelete(LoginToken, bookmarkId);
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Delete a bookmark asyncronously
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="asyncState"></param>
        public void AsyncBookmarkDelete(Guid bookmarkId, object asyncState)
        {
            try
            {
                _serverService.BookmarkDeleteAsync(LoginToken, bookmarkId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncBookmarkDelete. Success is a null result, and failure is the
        /// converted exception.
        /// </summary>
        private void _serverService_BookmarkDeleteCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region BookmarkGet
        /// <summary>
        /// Get information about a specific bookmark - references are stil Guid 
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <returns></returns>
        public Bookmark BookmarkGet(Guid bookmarkId)
        {
            try
            {
                // An unknown id is reported as whatever the server returns. A null reply becomes a
                // null Bookmark.
                IBookmark ibm = _serverService.BookmarkGet(LoginToken, bookmarkId);
                Bookmark bookmark = null;
                if (ibm != null)
                {
                    bookmark = new Bookmark(_serverId, ibm);
                }
                return bookmark;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get information about a specific bookmark - references are stil Guid 
        /// </summary>
        /// <param name="bookmarkId"></param>
        /// <param name="asyncState"></param>
        public void AsyncBookmarkGet(Guid bookmarkId, object asyncState)
        {
            try
            {
                _serverService.BookmarkGetAsync(LoginToken, bookmarkId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncBookmarkGet. The result is wrapped with _serverId as in BookmarkGet.
        /// </summary>
        private void _serverService_BookmarkGetCompleted(object sender, IBookmarkGetCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                Bookmark bookmark = null;
                if (e.Result != null)
                {
                    bookmark = new Bookmark(_serverId, e.Result);
                }
                FireAsyncResult(bookmark, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region BookmarkSearch
        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific time 
        /// </summary>
        /// <param name="time">Search from this Bookmark</param>
        /// <param name="timeLimit">Limit in duration from this Bookmark, either plus or minus - decided from the sign of the timespan</param>
        /// <param name="countLimit">Limit the number of result Bookmarks</param>
        /// <param name="deviceTypes">Limit the matches to specific Device Types</param>
        /// <param name="optDeviceIds">Optional devices id to limit search</param>
        /// <param name="optUsers">Optional list of users to search, wildcards can be used and are applied towards Reference, Header and Description</param>
        /// <param name="optSearchStr">Optional search string to search towards header and description parameters</param>
        /// <returns>Array of search result metadata - can be null</returns>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            try
            {
                // The duration is converted to the server's type with its sign kept, and the sign
                // selects the search direction. For example, TimeSpan.FromHours(-2) searches two
                // hours back from time. The device types are converted in the same call.
                IBookmark[] ibm = _serverService.BookmarkSearchTime(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr);
                Bookmark[] bm = null;
                // A null server reply returns null, not an empty array. An empty reply gives an
                // empty array, so callers must handle both.
                if (ibm != null)
                {
                    bm = new Bookmark[ibm.Length];
                    // The output keeps the server's order and length, with each element wrapped
                    // with this server's id.
                    for (int i = 0; i < bm.Length; i++)
                    {
                        bm[i] = new Bookmark(_serverId, ibm[i]);
                    }
                }
                return bm;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific time 
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader">Set true to include Header when querying by optSearchStr</param>
        /// <param name="searchDescription">Set true to include Description when querying by optSearchStr</param>
        /// <param name="searchReference">Set true to include Reference when querying by optSearchStr</param>
        /// <param name="searchUser">Set true to include Author in optUsers Filter parameter</param>
        /// <param name="headerFilter">Filterstring on header</param>
        /// <param name="descriptionFilter">Filterstring on description</param>
        /// <returns>Array of search result metadata - can be null</returns>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                                        bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            try
            {
                // Same as the shorter overload, except the field-selection flags and filters are
                // passed through to the server.
                IBookmark[] ibm = _serverService.BookmarkSearchTime(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                Bookmark[] bm = null;
                // A null reply stays null, and an empty reply stays empty.
                if (ibm != null)
                {
                    bm = new Bookmark[ibm.Length];
                    for (int i = 0; i < bm.Length; i++)
                    {
                        bm[i] = new Bookmark(_serverId, ibm[i]);
                    }
                }
                return bm;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific time 
        /// This call is executed asynchronously
        /// </summary>
        /// <param name="time">Search from this Bookmark</param>
        /// <param name="timeLimit">Limit in duration from this Bookmark, either plus or minus - decided from the sign of the timespan</param>
        /// <param name="countLimit">Limit the number of result Bookmarks</param>
        /// <param name="deviceTypes">Limit the matches to specific Device Types</param>
        /// <param name="optDeviceIds">Optional devices id to limit search</param>
        /// <param name="optUsers">Optional list of users to search, wildcards can be used and are applied towards Reference, Header and Description</param>
        /// <param name="optSearchStr">Optional search string to search towards header and description parameters</param>
        /// <param name="asyncState">The state (userdata) to be sent to the callback</param>
        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
        {
            try
            {

                // Search failures are reported to the callback. Only setup errors are thrown here.
                _serverService.BookmarkSearchTimeAsync(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific time 
        /// This call is executed asynchronously
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader">Set true to include Header when querying by optSearchStr</param>
        /// <param name="searchDescription">Set true to include Description when querying by optSearchStr</param>
        /// <param name="searchReference">Set true to include Reference when querying by optSearchStr</param>
        /// <param name="searchUser">Set true to include Author in optUsers Filter parameter</param>
        /// <param name="headerFilter">Filterstring on header</param>
        /// <param name="descriptionFilter">Filterstring on description</param>
        /// <param name="asyncState">The state (userdata) to be sent to the callback</param>
        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                                        bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter,
                                        object asyncState)
        {
            try
            {

                // The extended search uses the same completion handler as the short form, so both
                // deliver Bookmark arrays.
                _serverService.BookmarkSearchTimeAsync(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                        searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter,
                        new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for both AsyncBookmarkSearchTime overloads.
        /// </summary>
        private void _serverService_BookmarkSearchTimeCompleted(object sender, IBookmarkSearchTimeCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                Bookmark[] bm = null;
                // A null result stays null for the callback, so it is not replaced by an empty
                // array.
                if (e.Result != null)
                {
                    bm = new Bookmark[e.Result.Length];
                    for (int i = 0; i < e.Result.Length; i++)
                    {
                        IBookmark ibm = e.Result[i];
                        bm[i] = new Bookmark(_serverId, ibm);
                    }
                }
                FireAsyncResult(bm, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // On error the callback receives the exception, not a Bookmark array.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region BookmarkSearchFromBookmark
        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific Bookmark 
        /// </summary>
        /// <param name="fromBookmarkId">Search from this Bookmark</param>
        /// <param name="timeLimit">Limit in duration from this Bookmark, either plus or minus - decided from the sign of the timespan</param>
        /// <param name="countLimit">Limit the number of result Bookmarks</param>
        /// <param name="deviceTypes">Limit the matches to specific Device Types</param>
        /// <param name="optDeviceIds">Optional devices id to limit search</param>
        /// <param name="optUsers">Optional list of users to search, wildcards can be used and are applied towards Reference, Header and Description</param>
        /// <param name="optSearchStr">Optional search string to search towards header and description parameters</param>
        /// <returns>Array of search result metadata - can be null</returns>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            try
            {
                // This search is anchored on an existing bookmark instead of a time. The sign of
                // timeLimit still selects the direction.
                IBookmark[] ibm = _serverService.BookmarkSearchFromBookmark(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr);
                Bookmark[] bm = null;
                // A null reply returns null, and an empty reply gives an empty array.
                if (ibm != null)
                {
                    bm = new Bookmark[ibm.Length];
                    for (int i = 0; i < bm.Length; i++)
                    {
                        bm[i] = new Bookmark(_serverId, ibm[i]);
                    }
                }
                return bm;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific Bookmark 
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader">Set true to include Header when querying by optSearchStr</param>
        /// <param name="searchDescription">Set true to include Description when querying by optSearchStr</param>
        /// <param name="searchReference">Set true to include Reference when querying by optSearchStr</param>
        /// <param name="searchUser">Set true to include Author in optUsers Filter parameter</param>
        /// <param name="headerFilter">Filterstring on header</param>
        /// <param name="descriptionFilter">Filterstring on description</param>
        /// <returns>Array of search result metadata - can be null</returns>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                                                        bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            try
            {
                // Same as the shorter overload, with the field flags and filters added.
                IBookmark[] ibm = _serverService.BookmarkSearchFromBookmark(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                        searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

                Bookmark[] bm = null;
                if (ibm != null)
                {
                    bm = new Bookmark[ibm.Length];
                    for (int i = 0; i < bm.Length; i++)
                    {
                        bm[i] = new Bookmark(_serverId, ibm[i]);
                    }
                }
                return bm;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific Bookmark 
        /// This call is executed asynchronously
        /// </summary>
        /// <param name="fromBookmarkId">Search from this Bookmark</param>
        /// <param name="timeLimit">Limit in duration from this Bookmark, either plus or minus - decided from the sign of the timespan</param>
        /// <param name="countLimit">Limit the number of result Bookmarks</param>
        /// <param name="deviceTypes">Limit the matches to specific Device Types</param>
        /// <param name="optDeviceIds">Optional devices id to limit search</param>
        /// <param name="optUsers">Optional list of users to search, wildcards can be used and are applied towards Reference, Header and Description</param>
        /// <param name="optSearchStr">Optional search string to search towards header and description parameters</param>
        /// <param name="asyncState"></param>
        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
        {
            try
            {
                // The result arrives in _serverService_BookmarkSearchFromBookmarkCompleted.
                _serverService.BookmarkSearchFromBookmarkAsync(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Search for Bookmarks in VMS server(s) - this search start from a specific Bookmark 
        /// This call is executed asynchronously
        /// </summary>
        /// <param name="fromBookmarkId"></param>
        /// <param name="timeLimit"></param>
        /// <param name="countLimit"></param>
        /// <param name="deviceTypes"></param>
        /// <param name="optDeviceIds"></param>
        /// <param name="optUsers"></param>
        /// <param name="optSearchStr"></param>
        /// <param name="searchHeader">Set true to include Header when querying by optSearchStr</param>
        /// <param name="searchDescription">Set true to include Description when querying by optSearchStr</param>
        /// <param name="searchReference">Set true to include Reference when querying by optSearchStr</param>
        /// <param name="searchUser">Set true to include Author in optUsers Filter parameter</param>
        /// <param name="headerFilter">Filterstring on header</param>
        /// <param name="descriptionFilter">Filterstring on description</param>
        /// <param name="asyncState">The state (userdata) to be sent to the callback</param>
        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
                                                    bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState)
        {
            try
            {
                _serverService.BookmarkSearchFromBookmarkAsync(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                    searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for both AsyncBookmarkSearchFromBookmark overloads. It converts results the
        /// same way as the time search.
        /// </summary>
        private void _serverService_BookmarkSearchFromBookmarkCompleted(object sender, IBookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                Bookmark[] bm = null;
                if (e.Result != null)
                {
                    bm = new Bookmark[e.Result.Length];
                    for (int i = 0; i < e.Result.Length; i++)
                    {
                        IBookmark ibm = e.Result[i];
                        bm[i] = new Bookmark(_serverId, ibm);
                    }
                }
                FireAsyncResult(bm, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // The error is delivered as the result object.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #endregion

        #region Marked Data

        #region MarkedDataGetNewReference

        /// <summary>
        /// Get a new reference (Guid) that link MarkedData together as a group
        /// </summary>
        /// <param name="deviceId">Cameraids</param>
        /// <param name="live">True if this reference take life into account</param>
        /// <returns></returns>
        public MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live)
        {
            try
            {
                // Unlike bookmarks, this reference covers an array of devices. The array is passed
                // through without checks.
                IMarkedDataReference iref = _serverService.MarkedDataGetNewReference(LoginToken, deviceId, live);
                MarkedDataReference reference = null;
                // A null reply becomes a null reference.
                if (iref != null)
                {
                    reference = new MarkedDataReference(iref);
                }
                return reference;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get a new reference (Guid) that link MarkedData together as a group asynchronously 
        /// </summary>
        /// <param name="deviceId">Cameraids</param>
        /// <param name="live">True if this reference take life into account</param>
        /// <param name="asyncState"></param>    
        public void AsyncMarkedDataGetNewReference(Guid[] deviceId, bool live, object asyncState)
        {
            try
            {
                _serverService.MarkedDataGetNewReferenceAsync(LoginToken, deviceId, live, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncMarkedDataGetNewReference.
        /// </summary>
        private void _serverService_MarkedDataGetNewReferenceCompleted(object sender, IMarkedDataGetNewReferenceCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                MarkedDataReference reference = null;
                if (e.Result != null)
                {
                    reference = new MarkedDataReference(e.Result);
                }
                FireAsyncResult(reference, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region MarkedDataCreate
        /// <summary>
        /// Create new MarkedData (a marker in vms)
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart">From time</param>
        /// <param name="timeTag">Core time (like for bookmarks - when event triggered)</param>
        /// <param name="timeEnd">To time</param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="markedDataType">reserved</param>
        /// <param name="useRetention">reserved</param>
        /// <param name="retentionExpire">reserved</param>
        /// <param name="retentionOption">reserved</param>
        /// <returns></returns>
        public MarkedDataResult MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description,
                                                 int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            try
            {
                // The RetentionOption is converted by the service's Create before the call. That
                // conversion runs inside the try, so its errors also pass through HandleException.
                // Marked data results are tagged with ServerId, where the bookmark calls use
                // _serverId.
                IMarkedDataResult res = _serverService.MarkedDataCreate(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire,
                    _serverService.Create(retentionOption));
                MarkedDataResult mdr = null;
                // A null reply returns null rather than an empty result.
                if (res != null)
                {
                    mdr = new MarkedDataResult(ServerId, res);
                }
                return mdr;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }


        /// <summary>
        /// Create new MarkedData asynchronously 
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeTag"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="markedDataType">reserved</param>
        /// <param name="useRetention">reserved</param>
        /// <param name="retentionExpire">reserved</param>
        /// <param name="retentionOption">reserved</param>
        /// <param name="asyncState"></param>
        public void AsyncMarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description,
                                            int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            try
            {
                // The retention conversion happens synchronously, so a failure there is thrown to
                // the caller instead of going to the callback.
                _serverService.MarkedDataCreateAsync(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire,
                    _serverService.Create(retentionOption), new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncMarkedDataCreate.
        /// </summary>
        private void _serverService_MarkedDataCreateCompleted(object sender, IMarkedDataCreateCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                MarkedDataResult mdr = null;
                if (e.Result != null)
                {
                    mdr = new MarkedDataResult(ServerId, e.Result);
                }
                FireAsyncResult(mdr, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                // The error is delivered as the result object.
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region MarkedDataUpdate
        /// <summary>
        /// Update existing Marked Data
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeTag"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="markedDataType">reserved</param>
        /// <param name="useRetention">reserved</param>
        /// <param name="retentionExpire">reserved</param>
        /// <param name="retentionOption">reserved</param>
        /// <returns></returns>
        public MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description,
                                                int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            try
            {
                // The update sends the full set of fields, including the converted retention
                // option. It is a whole-record update, not a partial one.
                IMarkedDataResult res = _serverService.MarkedDataUpdate(LoginToken, markedDataId, deviceIds,
                                        timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire,
                    _serverService.Create(retentionOption));
                MarkedDataResult mdr = null;
                if (res != null)
                {
                    mdr = new MarkedDataResult(ServerId, res);
                }
                return mdr;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Update existing Marked Data asynchronously
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeTag"></param>
        /// <param name="timeEnd"></param>
        /// <param name="reference"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="markedDataType">reserved</param>
        /// <param name="useRetention">reserved</param>
        /// <param name="retentionExpire">reserved</param>
        /// <param name="retentionOption">reserved</param>
        /// <param name="asyncState"></param>
        public void AsyncMarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description,
                                            int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            try
            {
                // As with create, the retention conversion runs before the request is sent, so its
                // failure is thrown here.
                _serverService.MarkedDataUpdateAsync(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd,
                    reference, header, description, markedDataType, useRetention, retentionExpire,
                    _serverService.Create(retentionOption), new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncMarkedDataUpdate.
        /// </summary>
        private void _serverService_MarkedDataUpdateCompleted(object sender, IMarkedDataUpdateCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                MarkedDataResult mdr = null;
                if (e.Result != null)
                {
                    mdr = new MarkedDataResult(ServerId, e.Result);
                }
                FireAsyncResult(mdr, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region MarkedDataDelete
        /// <summary>
        /// Delete Marked Data
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <returns></returns>
        public MarkedDataResult[] MarkedDataDelete(Guid[] markedDataId)
        {
            try
            {
                // Several ids can be deleted in one call, and the server returns one result array
                // for the batch.
                IMarkedDataResult[] res = _serverService.MarkedDataDelete(LoginToken, markedDataId);
                List<MarkedDataResult> mdr = null;
                // A null reply returns null. An empty reply gives an empty array.
                if (res != null)
                {
                    mdr = new List<MarkedDataResult>();
                    foreach (IMarkedDataResult r in res)
                    {
                        mdr.Add(new MarkedDataResult(ServerId, r));
                    }
                }
                // The results are built in a list and returned as an array. Null is kept as null.
                return mdr != null ? mdr.ToArray() : null;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Delete MarkedData asynchronously
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="asyncState"></param>
        public void AsyncMarkedDataDelete(Guid[] markedDataId, object asyncState)
        {
            try
            {
                _serverService.MarkedDataDeleteAsync(LoginToken, markedDataId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        /// <summary>
        /// Completion for AsyncMarkedDataDelete. It returns the same array, null or converted
        /// exception as the synchronous form.
        /// </summary>
        private void _serverService_MarkedDataDeleteCompleted(object sender, IMarkedDataDeleteCompletedEventArgs e)
        {
            // After logout the result is discarded and the callback is never invoked.
            if (_isloggedIn == false)
                return;
            AsyncStateServer AsyncState = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                List<MarkedDataResult> mdr = null;
                if (e.Result != null)
                {
                    mdr = new List<MarkedDataResult>();
                    foreach (IMarkedDataResult r in e.Result)
                    {
                        mdr.Add(new MarkedDataResult(ServerId, r));
                    }
                }
                // A null server result is passed as null, not as an empty array.
                FireAsyncResult(mdr != null ? mdr.ToArray() : null, AsyncState.AsyncStateCaller);
            }
            catch (System.Exception ex)
            {
                FireAsyncResult(HandleException(ex), AsyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region MarkedDataGet
        /// <summary>
        /// Get information about a specific MarkedData
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <returns></returns>
        public MarkedData MarkedDataGet(Guid markedDataId)
        {
            try
            {
                // A null reply becomes a null MarkedData.
                IMarkedData ibm = _serverService.MarkedDataGet(LoginToken, markedDataId);
                MarkedData markedData = null;
                if (ibm != null)
                {
                    markedData = new MarkedData(ServerId, ibm);
                }
                return markedData;
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Get information about a specific MarkedData asynchronously 
        /// </summary>
        /// <param name="markedDataId"></param>
        /// <param name="asyncState"></param>
        public void AsyncMarkedDataGet(Guid markedDataId, object asyncState)
        {
            try
            {
                // Only setup errors are thrown here.
                _serverService.MarkedDataGetAsync(LoginToken, markedDataId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion

        #endregion
    }

}
