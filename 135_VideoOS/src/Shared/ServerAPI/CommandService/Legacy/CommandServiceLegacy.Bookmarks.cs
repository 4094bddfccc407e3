using System;
using System.ComponentModel;
using VideoOS.Common;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using SetViewGroupDataResultType = VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataResultType;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    /// <summary>
    /// Abstract class containing generic implementation for legacy API.
    /// Abstract implementation thta calls methods for the actual calling process, to be implemented in derived classes.
    /// </summary>
    public abstract partial class CommandServiceLegacy : ICommandService, ICommandServiceCustomSettings, IDisposable, ICommandAPIExceptionConverter
    {
        #region ICommandService implementation - VIEW METHODS

        #region Views

        /// <summary>
        /// Update view
        /// </summary>
        /// <param name="viewData">The view data.</param>
        /// 
        public virtual System.Threading.Tasks.Task UpdateViewAsync(ViewData viewData, System.Threading.CancellationToken cancellationToken)
        {
            // The manager applies the change and returns the group to persist. The save runs to
            // completion on the calling thread before the completed task is returned, so errors
            // are thrown directly from this call instead of through the task.
            SetViewGroupData(_viewContainerManager.UpdateView(viewData));
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Delete view
        /// </summary>
        /// <param name="parentId">Id of parent view containging the view delete</param>
        /// <param name="id">Id of the view to be deleted</param>
        public virtual System.Threading.Tasks.Task DeleteViewAsync(Guid parentId, Guid id, System.Threading.CancellationToken cancellationToken)
        {
            // Only the view id is passed to the manager. The group it returns is what gets saved,
            // and the work is done synchronously before the completed task is returned.
            SetViewGroupData(_viewContainerManager.DeleteView(id));
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Delete group
        /// </summary>
        /// <param name="id">Id of the view to be deleted</param>
        public virtual System.Threading.Tasks.Task DeleteGroupAsync(Guid id, System.Threading.CancellationToken cancellationToken)
        {
            // A null group from the manager, for example for an unknown id, surfaces as an
            // UnspecifiedError save exception from SetViewGroupData.
            SetViewGroupData(_viewContainerManager.DeleteGroup(id));
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Sends a changed view group to the server and turns any result other than Success into a
        /// CommandApiViewGroupLoadSaveException. It returns normally only when the server reports
        /// Success.
        /// </summary>
        private void SetViewGroupData(IViewGroup viewGroup)
        {
            // A null group is reported as a view group save error rather than a
            // NullReferenceException. It is checked before the service, so a null group wins even
            // when the service is also missing.
            if (viewGroup == null)
                throw new CommandApiViewGroupLoadSaveException(ViewGroupLoadSaveResult.UnspecifiedError, "ViewGroup is null");
            // The service is checked after the group argument but before the version is raised, so
            // an uninitialised service leaves the group untouched.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The version is raised on the caller's own ViewGroupData before the server is asked
            // to save it. A failed save does not undo it, so the local copy keeps the raised
            // number after any result other than Success, and every retry raises it again.
            viewGroup.ViewGroupData.DataVersion++;
            // The whole ViewGroupData for the group is sent in one call. Saving, updating or
            // deleting a single view therefore writes back every view in the group returned by the
            // manager.
            SetViewGroupDataResultType result = _serverService.SetViewGroupData(LoginToken, viewGroup.ViewGroupInfo.Id, viewGroup.ViewGroupData);
            string fullOwnerName = String.Empty;

            // Only a ModifiedError costs a second round trip, to learn who last changed the stored
            // group. For every other failure, fullOwnerName stays an empty string and the
            // exception carries no owner name.
            if (result == SetViewGroupDataResultType.ModifiedError)
            {
                // The stored group is read with the same login token. A null group, or a group
                // without ViewGroupInfo, leaves the owner name empty instead of failing the error
                // path.
                IViewGroup storedVg = _serverService.GetViewGroupData(LoginToken, viewGroup.ViewGroupInfo.Id);
                if (storedVg != null && storedVg.ViewGroupInfo != null)
                {
                    fullOwnerName = storedVg.ViewGroupInfo.LastModifiedUser;

                    //Current implementation of ViewGroupOwner properties:
                    //<DomainName>\<UserName> for windows users and basic users or just <UserName> if DomainName was not provided,
                    //and WinNT://<DomainName>/<UserName> for AD users(as AD users do not have domain name).
                    fullOwnerName = fullOwnerName.Replace("WinNT://", "");
                }
            }

            // Be careful about changing this code as it must match what is in the ViewGroupDataConverter contained in the
            // method ConvertSetViewGroupDataResultType
            if (result != SetViewGroupDataResultType.Success)
                throw new CommandApiViewGroupLoadSaveException(ConvertSetViewGroupDataResultType(result), fullOwnerName);
        }

        #endregion

        #region ICommandServiceCustomSettings implementation

        /// <summary>
        /// Gets custom setting data globaly.
        /// </summary>
        /// <param name="customSettingsId">Custom settings Id.</param>
        /// <returns>Custom setting data.</returns>
        public async System.Threading.Tasks.Task<CustomSetting> GetCustomSettingDataGlobalAsync(System.Guid customSettingsId, System.Threading.CancellationToken cancellationToken)
        {
            // The check runs before the await, so this exception is placed in the returned task
            // rather than thrown before a task exists, as with any async method.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The server's interface object is awaited directly. Any cancellation or fault from
            // that call propagates through the returned task.
            ICustomSetting result = await _serverService.GetCustomSettingDataGlobalAsync(LoginToken, customSettingsId, cancellationToken);
            // The server's object is wrapped in a CustomSetting. A null from the server is passed
            // on as null rather than raised as an error.
            if (result != null) return new CustomSetting(result);

            return null;
        }

        /// <summary>
        /// Gets custom setting data.
        /// </summary>
        /// <param name="customSettingsId">Custom settings Id.</param>
        /// <returns>Custom setting data.</returns>
        public async System.Threading.Tasks.Task<CustomSetting> GetCustomSettingDataUser2Async(System.Guid customSettingsId, System.Threading.CancellationToken cancellationToken)
        {
            // Same precondition as the global variant, checked before any server call is started.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Reads the per-user settings for the id. The only difference from the global read is
            // which server call is used.
            ICustomSetting result = await _serverService.GetCustomSettingDataUser2Async(LoginToken, customSettingsId, cancellationToken);
            // As with the global read, a missing setting yields null instead of an exception.
            if (result != null) return new CustomSetting(result);

            return null;
        }

        /// <summary>
        /// Sets custom setting data globaly.
        /// </summary>
        /// <param name="customSettingsId">Custom settings Id.</param>
        /// <param name="customSettingData">Custom setting data to set.</param>
        /// <param name="forceOverride">Should it force override, even in case of version mismatch.</param>
        /// <returns>Custom setting data.</returns>
        public async System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, System.Threading.CancellationToken cancellationToken)
        {
            // Checked on the calling thread before work is queued, so the exception lands in the
            // returned task without using a pool thread.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The server call is blocking, so it is moved to a thread pool thread to keep the
            // caller's thread free while it runs. Exceptions thrown inside reach the caller
            // through the awaited task.
            SetCustomSettingResultType resultType = await System.Threading.Tasks.Task.Run<SetCustomSettingResultType>(() =>
           {
               // Create converts the local data to the server's form inside the worker. A
               // conversion failure is therefore also reported through the task, and the server's
               // result type is mapped to the public enum before returning.
               return ConvertSetCustomSettingResultType(_serverService.SetCustomSettingDataGlobal(LoginToken, customSettingsId, _serverService.Create(customSettingData), forceOverride));
           });
            return resultType;
        }

        /// <summary>
        /// Sets custom setting data.
        /// </summary>
        /// <param name="customSettingsId">Custom settings Id.</param>
        /// <param name="customSettingData">Custom setting data to set.</param>
        /// <param name="forceOverride">Should it force override, even in case of version mismatch.</param>
        /// <returns>Custom setting data.</returns>
        public async System.Threading.Tasks.Task<SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, System.Threading.CancellationToken cancellationToken)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Same offloading as the global setter. The blocking user-level call runs on a pool
            // thread and its exceptions flow through the task.
            SetCustomSettingResultType resultType = await System.Threading.Tasks.Task.Run<SetCustomSettingResultType>(() =>
            {
                // forceOverride is passed through unchanged. Deciding what a version mismatch
                // means is left to the server, and its answer comes back as the converted result
                // type.
                return ConvertSetCustomSettingResultType(_serverService.SetCustomSettingDataUser2(LoginToken, customSettingsId, _serverService.Create(customSettingData), forceOverride));
            });
            return resultType;
        }
        #endregion

        #region Event Trigger

        /// <summary>
        /// Trigger user defined event with specified Id in system
        /// </summary>
        /// <param name="eventId">The user defined event Id.</param>
        public void EventTrigger(Guid eventId)
        {
            // The blocking trigger gives no result. Any server-side failure surfaces only as an
            // exception from the call itself.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Unlike the async variant, exceptions here are not passed through HandleException, so
            // callers see the raw exception type from the service.
            _serverService.EventTrigger(LoginToken, eventId);
        }

        /// <summary>
        /// Async Trigger user defined event with specified Id in system
        /// </summary>
        /// <param name="eventId">The user defined event Id.</param>
        public void AsyncEventTrigger(Guid eventId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Only failures raised while starting the call are converted and thrown here. The
            // outcome of the call itself arrives later through the completion handler.
            try
            {
                // The service and the caller's state are wrapped together. The completion handler
                // unwraps AsyncStateCaller to hand the caller's own object back with the result.
                _serverService.EventTriggerAsync(LoginToken, eventId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
        /// <summary>
        /// Completion handler for the async event trigger. It reports success with a null result,
        /// and reports failure by passing the converted exception as the result.
        /// </summary>
        private void ServerService_EventTriggerCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Once logged out, a completion is silently dropped. The caller then receives no
            // result at all, neither success nor error.
            if (!_isloggedIn)
                return;

            // The user state is expected to be the AsyncStateServer created when the call was
            // started, so the caller's original state can be recovered.
            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                // Validation runs first, so a failed call never produces a success notification.
                ValidateAsyncResponse(e);
                // Null is the success value for calls that return nothing. Callers tell failure
                // apart by receiving an exception object as the result.
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                // Errors are delivered as a result instead of thrown, because an exception thrown
                // here would be raised on the completion thread and would not reach the caller.
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Async Trigger user defined event with specified Id in system, with attached metadata
        /// </summary>
        /// <param name="eventId">The user defined event Id.</param>
        /// <param name="metadata">The metadata.</param>
        public void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, object asyncState)
        {
            // Checked before the metadata is converted, so an uninitialised service is reported as
            // InvalidOperationException and is not passed through HandleException.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // The metadata is converted inside the try, so a conversion failure is also
                // reported through HandleException, the same as a failure to start the call.
                ServerAPI.Interface.ServerAPI.IKeyValue[] metadataArr = _serverService.Create(metadata);
                _serverService.EventTriggerWithMetadataAsync(LoginToken, eventId, metadataArr, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
        #endregion

        #region Bookmarks

        /// <summary>
        /// Get new bookmark reference. Normally the reference is created automatically by the system, but
        /// should the reference need to be created in advance, use this method.
        /// </summary>
        /// <param name="deviceId">The device id the bookmark references.</param>
        /// <param name="live">Indication if the bookmark is marked on a live (or remote) source? Otherwise a recorded source.</param>
        /// <returns>
        /// Bookmark storing meta data information for bookmark.
        /// </returns>
        public BookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            // Throws InvalidOperationException directly, outside any HandleException conversion,
            // the same as the other blocking bookmark calls.
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The server is asked to reserve a reference ahead of creating the bookmark. Its
            // result can be given later as the reference argument to BookmarkCreate.
            ServerAPI.Interface.ServerAPI.IBookmarkReference newReference = _serverService.BookmarkGetNewReference(LoginToken, deviceId, live);
            BookmarkReference res = null;
            // A null reference from the server is returned as null rather than raised as an error.
            if (newReference != null)
            {
                res = new BookmarkReference(newReference);
            }
            return res;
        }

        /// <summary>
        /// Async Get new bookmark reference. Normally the reference is created automatically by the system, but
        /// should the reference need to be created in advance, use this method.
        /// </summary>
        /// <param name="deviceId">The device id the bookmark references.</param>
        /// <param name="live">Indication if the bookmark is marked on a live (or remote) source? Otherwise a recorded source.</param>
        public void AsyncBookmarkGetNewReference(Guid deviceId, bool live, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // The outcome is delivered through ServerService_BookmarkGetNewReferenceCompleted.
                // Only failures while starting the call are thrown from here.
                _serverService.BookmarkGetNewReferenceAsync(LoginToken, deviceId, live, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }
        /// <summary>
        /// Completion handler for a reference request. It wraps a non-null result for the caller,
        /// passes null through, and turns errors into a result.
        /// </summary>
        private void ServerService_BookmarkGetNewReferenceCompleted(object sender, IBookmarkGetNewReferenceCompletedEventArgs e)
        {
            // Completions arriving after logout are dropped, so the caller gets no callback.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                // Checked before e.Result is read, so a failed call reports its error instead of a
                // missing or partial result.
                ValidateAsyncResponse(e);
                BookmarkReference res = null;
                if (e.Result != null)
                {
                    res = new BookmarkReference(e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Create a bookmark
        /// </summary>
        /// <param name="deviceId">The device id to which the bookmark is connected.</param>
        /// <param name="timeBegin">The time range begin.  The beginning of the time range that is connected to the bookmark.  This can be marked in either live or recorded mode.</param>
        /// <param name="timeTrigged">The time trigged The exact time the bookmark was marked. This can be marked in either live or recorded mode.</param>
        /// <param name="timeEnd">The time range end. The end of the time range that the bookmark marks.  This can be marked in either live or recorded mode.</param>
        /// <param name="reference">The reference obtained via <see cref="BookmarkGetNewReference"/>. Can be set to empty string in which case the server will create a new reference.</param>
        /// <param name="header">The header - short text typically displayed in a list.</param>
        /// <param name="description">The description - desciptive text.</param>
        /// <returns>
        /// Bookmark storing meta data information for bookmark.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">ServerCommandService not initialized.</exception>
        public Bookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Times, reference, header and description are passed unchanged. Any checks on them,
            // such as the order of the times or an empty reference, are left to the server.
            ServerAPI.Interface.ServerAPI.IBookmark newBookmark = _serverService.BookmarkCreate(LoginToken, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            Bookmark res = null;
            // A null bookmark from the server gives a null return value and no exception.
            if (newBookmark != null)
            {
                // Each bookmark wrapper is tagged with this connection's server id, so results
                // from different servers can be told apart.
                res = new Bookmark(_serverId, newBookmark);
            }
            return res;
        }

        /// <summary>
        /// Async Create a bookmark
        /// </summary>
        /// <param name="deviceId">The device id to which the bookmark is connected.</param>
        /// <param name="timeBegin">The time range begin.  The beginning of the time range that is connected to the bookmark.  This can be marked in either live or recorded mode.</param>
        /// <param name="timeTrigged">The time trigged The exact time the bookmark was marked. This can be marked in either live or recorded mode.</param>
        /// <param name="timeEnd">The time range end. The end of the time range that the bookmark marks.  This can be marked in either live or recorded mode.</param>
        /// <param name="reference">The reference obtained via <see cref="BookmarkGetNewReference"/>. Can be set to empty string in which case the server will create a new reference.</param>
        /// <param name="header">The header - short text typically displayed in a list.</param>
        /// <param name="description">The description - desciptive text.</param>
        public void AsyncBookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // The outcome arrives at ServerService_BookmarkCreateCompleted. Only failures
                // raised while starting the request are converted and thrown here.
                _serverService.BookmarkCreateAsync(LoginToken, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for bookmark creation. It builds the same server-tagged Bookmark as
        /// the blocking call, or delivers the converted error as the result.
        /// </summary>
        private void ServerService_BookmarkCreateCompleted(object sender, IBookmarkCreateCompletedEventArgs e)
        {
            // Completions arriving after logout are discarded without a callback.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                Bookmark res = null;

                // A null result is delivered as a null bookmark, not as an error.
                if (e.Result != null)
                {
                    res = new Bookmark(_serverId, e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Update a bookmark
        /// </summary>
        /// <param name="bookmarkId">The bookmark id</param>
        /// <param name="deviceId">The device id to which the bookmark is connected.</param>
        /// <param name="timeBegin">The time range begin.  The beginning of the time range that is connected to the bookmark.  This can be marked in either live or recorded mode.</param>
        /// <param name="timeTrigged">The time trigged The exact time the bookmark was marked. This can be marked in either live or recorded mode.</param>
        /// <param name="timeEnd">The time range end. The end of the time range that the bookmark marks.  This can be marked in either live or recorded mode.</param>
        /// <param name="reference">The reference obtained via <see cref="BookmarkGetNewReference"/>. Can be set to empty string in which case the server will create a new reference.</param>
        /// <param name="header">The header - short text typically displayed in a list.</param>
        /// <param name="description">The description - desciptive text.</param>
        /// <exception cref="System.InvalidOperationException">ServerCommandService not initialized.</exception>
        public Bookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The server returns the bookmark as stored after the update. That stored copy, not
            // the arguments passed in, is what the caller receives.
            ServerAPI.Interface.ServerAPI.IBookmark bookmark = _serverService.BookmarkUpdate(LoginToken, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            Bookmark res = null;
            // A null answer from the server is returned as null rather than raised as an error.
            if (bookmark != null)
            {
                res = new Bookmark(_serverId, bookmark);
            }
            return res;
        }

        /// <summary>
        /// Async Update a bookmark
        /// </summary>
        /// <param name="bookmarkId">The bookmark id</param>
        /// <param name="deviceId">The device id to which the bookmark is connected.</param>
        /// <param name="timeBegin">The time range begin.  The beginning of the time range that is connected to the bookmark.  This can be marked in either live or recorded mode.</param>
        /// <param name="timeTrigged">The time trigged The exact time the bookmark was marked. This can be marked in either live or recorded mode.</param>
        /// <param name="timeEnd">The time range end. The end of the time range that the bookmark marks.  This can be marked in either live or recorded mode.</param>
        /// <param name="reference">The reference obtained via <see cref="BookmarkGetNewReference"/>. Can be set to empty string in which case the server will create a new reference.</param>
        /// <param name="header">The header - short text typically displayed in a list.</param>
        /// <param name="description">The description - desciptive text.</param>
        public void AsyncBookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                _serverService.BookmarkUpdateAsync(LoginToken, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for bookmark updates. It mirrors the blocking BookmarkUpdate result
        /// handling.
        /// </summary>
        private void ServerService_BookmarkUpdateCompleted(object sender, IBookmarkUpdateCompletedEventArgs e)
        {
            // Dropped after logout, so no callback follows.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                Bookmark res = null;
                if (e.Result != null)
                {
                    res = new Bookmark(_serverId, e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }

        }

        /// <summary>
        /// Delete a bookmark
        /// </summary>
        /// <param name="bookmarkId">The bookmark id</param>
        /// <exception cref="System.InvalidOperationException">ServerCommandService not initialized.</exception>
        public void BookmarkDelete(Guid bookmarkId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // No result is returned. A failed delete shows only as an exception from the service,
            // which is not passed through HandleException.
            _serverService.BookmarkDelete(LoginToken, bookmarkId);
        }

        /// <summary>
        /// Async Delete a bookmark
        /// </summary>
        /// <param name="bookmarkId">The bookmark id</param>
        public void AsyncBookmarkDelete(Guid bookmarkId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                _serverService.BookmarkDeleteAsync(LoginToken, bookmarkId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for bookmark deletion. A null result means success, and an exception
        /// object means failure.
        /// </summary>
        private void ServerService_BookmarkDeleteCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // After logout the completion is ignored and the caller is never notified.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }

        }

        /// <summary>
        /// Get bookmark information, given a bookmark id.
        /// </summary>
        /// <param name="bookmarkId">The bookmark id</param>
        /// <returns>
        /// matching BookmarkData if succeeded.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">ServerCommandService not initialized.</exception>
        public Bookmark BookmarkGet(Guid bookmarkId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // A missing bookmark is expected to come back as null from the server, and it is then
            // returned as null without an error.
            ServerAPI.Interface.ServerAPI.IBookmark bookmark = _serverService.BookmarkGet(LoginToken, bookmarkId);
            Bookmark res = null;
            if (bookmark != null)
            {
                res = new Bookmark(_serverId, bookmark);
            }
            return res;
        }

        /// <summary>
        /// Async Get bookmark information, given a bookmark id.
        /// </summary>
        /// <param name="bookmarkId">The bookmark id</param>
        public void AsyncBookmarkGet(Guid bookmarkId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                _serverService.BookmarkGetAsync(LoginToken, bookmarkId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for fetching a single bookmark. A null result is passed on as a null
        /// bookmark.
        /// </summary>
        private void ServerService_BookmarkGetCompleted(object sender, IBookmarkGetCompletedEventArgs e)
        {
            // Dropped after logout without a callback.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                Bookmark res = null;
                if (e.Result != null)
                {
                    res = new Bookmark(_serverId, e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Search for bookmark information, based on time and other search criterias.
        /// </summary>
        /// <param name="time">A time to search around. It is left to system to interpret the time, but normally bookmarks that are timewise close will be returned.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database. System has no knowledge about interpretation of it.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        /// <returns>An array of bookmarks matching the search criteria.</returns>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The time span and device types are converted to server types before the call.
            // optSearchStr is passed through untouched, and how it is interpreted is left to the
            // server.
            ServerAPI.Interface.ServerAPI.IBookmark[] search = _serverService.BookmarkSearchTime(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr);

            // A null array from the server gives null, not an empty array. An empty array gives an
            // empty array, so callers must handle both.
            Bookmark[] bookmarks = null;
            if (search != null)
            {
                // The output keeps the server's order and length, one wrapper per element. For
                // example, 3 server bookmarks become 3 Bookmark objects at the same indexes.
                bookmarks = new Bookmark[search.Length];
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    bookmarks[i] = new Bookmark(_serverId, search[i]);
                }
            }
            return bookmarks;
        }

        /// <summary>
        /// Search for information about bookmarks, based on time and other search criterias.
        /// </summary>
        /// <param name="time">A time to search around. It is left to system to interpret the time, but normally bookmarks that are timewise close will be returned.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        /// <param name="searchHeader">Should the filter be applied to Header text</param>
        /// <param name="searchDescription">Should the filter be applied to Description text</param>
        /// <param name="searchReference">Should the filter be applied to Reference text</param>
        /// <param name="searchUser">Should the filter be applied to user name</param>
        /// <param name="headerFilter">user defined filter used to match header</param>
        /// <param name="descriptionFilter">user defined filter used to match description</param>
        /// <returns>An array of bookmarks matching the search criteria.</returns>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, String[] optUsers, String optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Same as the simpler overload, with the field selection flags and filters passed
            // through to the server unchanged.
            ServerAPI.Interface.ServerAPI.IBookmark[] search = _serverService.BookmarkSearchTime(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

            // A null result again stays null rather than becoming an empty array.
            Bookmark[] bookmarks = null;
            if (search != null)
            {
                bookmarks = new Bookmark[search.Length];
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    bookmarks[i] = new Bookmark(_serverId, search[i]);
                }
            }
            return bookmarks;
        }


        /// <summary>
        /// Search for bookmark information, based on time and other search criterias.
        /// </summary>
        /// <param name="time">A time to search around. It is left to system to interpret the time, but normally bookmarks that are timewise close will be returned.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database. System has no knowledge about interpretation of it.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // The converters run inside the try, so an invalid time span or device type
                // conversion is reported through HandleException, like a failure to start the
                // call.
                _serverService.BookmarkSearchTimeAsync(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Search for bookmark information, based on time and other search criterias.
        /// </summary>
        /// <param name="time">A time to search around. It is left to system to interpret the time, but normally bookmarks that are timewise close will be returned.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        /// <param name="asyncState">The async state.</param>
        /// <param name="searchHeader">Should the filter be applied to Header text</param>
        /// <param name="searchDescription">Should the filter be applied to Description text</param>
        /// <param name="searchReference">Should the filter be applied to Reference text</param>
        /// <param name="searchUser">Should the filter be applied to user name</param>
        /// <param name="headerFilter">user defined filter used to match header</param>
        /// <param name="descriptionFilter">user defined filter used to match description</param>
        public void AsyncBookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // Extended overload. The filter flags and texts go to the server as given, and the
                // result comes back through the same completion handler as the simpler search.
                _serverService.BookmarkSearchTimeAsync(LoginToken, time, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                    searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler shared by both time search overloads. It converts each server
        /// bookmark in order, or passes null through when there is no array.
        /// </summary>
        private void ServerService_BookmarkSearchTimeCompleted(object sender, IBookmarkSearchTimeCompletedEventArgs e)
        {
            // Dropped after logout, so a pending search never calls back.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                Bookmark[] bookmarks = null;
                if (e.Result != null)
                {
                    // The output array has the same length as the server's array. Any element
                    // failing to convert sends the whole result down the error path, not a partial
                    // array.
                    bookmarks = new Bookmark[e.Result.Length];
                    for (int i = 0; i < e.Result.Length; ++i)
                    {
                        ServerAPI.Interface.ServerAPI.IBookmark bookmark = e.Result[i];
                        bookmarks[i] = new Bookmark(_serverId, bookmark);
                    }
                }
                FireAsyncResult(bookmarks, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }

        }

        /// <summary>
        /// Search for bookmark information, based on another bookmark and other search criterias.
        /// </summary>
        /// <param name="fromBookmarkId">The bookmark id for a starting point.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database. System has no knowledge about interpretation of it.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        /// <returns>An array of bookmarks matching the search criteria.</returns>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The search starts from an existing bookmark instead of a time. The other criteria
            // and conversions are the same as in the time search.
            ServerAPI.Interface.ServerAPI.IBookmark[] search = _serverService.BookmarkSearchFromBookmark(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr);

            // Null from the server stays null. Callers must tell that apart from an empty match.
            Bookmark[] bookmarks = null;
            if (search != null)
            {
                bookmarks = new Bookmark[search.Length];
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    bookmarks[i] = new Bookmark(_serverId, search[i]);
                }
            }
            return bookmarks;
        }

        /// <summary>
        /// Search for bookmark information, based on another bookmark and other search criterias.
        /// </summary>
        /// <param name="fromBookmarkId">The bookmark id for a starting point.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        /// <param name="searchHeader">Should the filter be applied to Header text</param>
        /// <param name="searchDescription">Should the filter be applied to Description text</param>
        /// <param name="searchReference">Should the filter be applied to Reference text</param>
        /// <param name="searchUser">Should the filter be applied to user name</param>
        /// <param name="headerFilter">user defined filter used to match header</param>
        /// <param name="descriptionFilter">user defined filter used to match description</param>
        /// <returns>An array of bookmarks matching the search criteria.</returns>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, String[] optUsers, String optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // Extended filter overload. Flags and filter texts are passed through unchanged.
            ServerAPI.Interface.ServerAPI.IBookmark[] search = _serverService.BookmarkSearchFromBookmark(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

            Bookmark[] bookmarks = null;
            if (search != null)
            {
                bookmarks = new Bookmark[search.Length];
                for (int i = 0; i < bookmarks.Length; i++)
                {
                    bookmarks[i] = new Bookmark(_serverId, search[i]);
                }
            }
            return bookmarks;
        }


        /// <summary>
        /// Search for bookmark information, based on another bookmark and other search criterias.
        /// </summary>
        /// <param name="fromBookmarkId">The bookmark id for a starting point.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database. System has no knowledge about interpretation of it.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // The result arrives at ServerService_BookmarkSearchFromBookmarkCompleted.
                // Conversion errors raised here are converted by HandleException and thrown.
                _serverService.BookmarkSearchFromBookmarkAsync(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Search for bookmark information, based on another bookmark and other search criterias.
        /// </summary>
        /// <param name="fromBookmarkId">The bookmark id for a starting point.</param>
        /// <param name="timeLimit">A limit the system must observe when doing the search. Parameter limits the search span and is related to time parameter.</param>
        /// <param name="countLimit">A limit on how many bookmarks the system should return. Make sure to use a sensible value for this.</param>
        /// <param name="deviceTypes">A list of device types to search among - e.g. CommandService.DeviceType.MediaDevice = search in all media sources, CommandService.DeviceType.Camera = search only among cameras.</param>
        /// <param name="optDeviceIds">[optional] ids a device to limit search to.</param>
        /// <param name="optUsers">[optional] limit search to specific log user(s).</param>
        /// <param name="optSearchStr">[optional] is a serach string passed directly to the database.<para/>Example of a valid test is: "header LIKE '%some text%'" - searching for bookmarks where the header contains "some text".</param>
        /// <param name="asyncState">The async state.</param>
        /// <param name="searchHeader">Should the filter be applied to Header text</param>
        /// <param name="searchDescription">Should the filter be applied to Description text</param>
        /// <param name="searchReference">Should the filter be applied to Reference text</param>
        /// <param name="searchUser">Should the filter be applied to user name</param>
        /// <param name="headerFilter">user defined filter used to match header</param>
        /// <param name="descriptionFilter">user defined filter used to match description</param>
        public void AsyncBookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // Same as the simpler overload, with the field filters added. Both overloads share
                // one completion handler.
                _serverService.BookmarkSearchFromBookmarkAsync(LoginToken, fromBookmarkId, ConvertToServerTimeDuration(timeLimit), countLimit, ConvertMediaDeviceTypes(deviceTypes), optDeviceIds, optUsers, optSearchStr,
                    searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter,
                    new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler shared by both search-from-bookmark overloads. Order and length match
        /// the server array.
        /// </summary>
        private void ServerService_BookmarkSearchFromBookmarkCompleted(object sender, IBookmarkSearchFromBookmarkCompletedEventArgs e)
        {
            // After logout the result is discarded without a callback.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                Bookmark[] bookmarks = null;
                if (e.Result != null)
                {
                    bookmarks = new Bookmark[e.Result.Length];
                    for (int i = 0; i < e.Result.Length; ++i)
                    {
                        ServerAPI.Interface.ServerAPI.IBookmark bookmark = e.Result[i];
                        bookmarks[i] = new Bookmark(_serverId, bookmark);
                    }
                }
                FireAsyncResult(bookmarks, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }

        }
        #endregion Bookmarks

        #region MarkedData
        /// <summary>
        /// Get new marked data reference. Normally the reference is created automatically by the system, but
        /// should the reference need to be created in advance, use this method.
        /// </summary>
        /// <param name="deviceId">Set of device ids, device ids where marked data is based on.</param>
        /// <param name="live">Indication if the marked data is marked on a live (or remote) source? Otherwise a recorded source.</param>
        /// <returns>
        /// MarkedData reference storing a referense to the marked item with additional meta data information for marked data.
        /// </returns>
        public MarkedDataReference MarkedDataGetNewReference(Guid[] deviceId, bool live)
        {
            // Any number of device ids is sent in one request. The server returns a single
            // reference covering all of them.
            ServerAPI.WCF.Interface.IMarkedDataReference newReference = _serverService.MarkedDataGetNewReference(LoginToken, deviceId, live);
            MarkedDataReference res = null;
            // A null reference from the server is returned as null.
            if (newReference != null)
                res = new MarkedDataReference(newReference);

            return res;
        }

        /// <summary>
        /// Get new marked data reference. Normally the reference is created automatically by the system, but
        /// should the reference need to be created in advance, use this method.
        /// </summary>
        /// <param name="deviceId">Set of device ids, device ids where marked data is based on.</param>
        /// <param name="live">Indication if the marked data is marked on a live (or remote) source? Otherwise a recorded source.</param>
        public void AsyncMarkedDataGetNewReference(Guid[] deviceId, bool live, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // The outcome is delivered through
                // ServerService_MarkedDataGetNewReferenceCompleted.
                _serverService.MarkedDataGetNewReferenceAsync(LoginToken, deviceId, live, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for marked data reference requests. It wraps a non-null result,
        /// passes null through, and turns errors into a result.
        /// </summary>
        private void ServerService_MarkedDataGetNewReferenceCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataGetNewReferenceCompletedEventArgs e)
        {
            // Dropped after logout, so no callback follows.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                MarkedDataReference res = null;
                if (e.Result != null)
                {
                    res = new MarkedDataReference(e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Create new marked data based on the parameters sent in
        /// </summary>
        /// <param name="markedDataId">Marked data external Id to associate with marked data, if Guid.Empty internal value will be generated</param>
        /// <param name="deviceIds">Set of device ids, deviceIds where marked data is based on, None can be used to marked evidence without connect to a Device</param>
        /// <param name="timeStart">Start time for marked data</param>
        /// <param name="timeTag">Tag time for marked data, point in time associated with marked data, if DateTime.MinValue it will be considered invalid</param>
        /// <param name="timeEnd">End time for marked data</param>
        /// <param name="reference">Reference string for marked data, if null or empty a new value will be generated</param>
        /// <param name="header">Header string for marked data</param>
        /// <param name="description">Description string for marked data</param>
        /// <param name="markedDataType">Marked data type</param>
        /// <param name="useRetention">Indicate if retention should be used for this marked data item</param>
        /// <param name="retentionExpire">DateTime for when marked item should expire, only valid if useRetention is true</param>
        /// <param name="retentionOption">Option for retention, only valid if useRetention is true</param>
        /// <returns>Marked data result MarkedDataResult which provide status for operation including updated marked data (e.g. generated reference)</returns>
        public MarkedDataResult MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, String reference, String header, String description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // retentionOption is always converted and sent, even when useRetention is false.
            // Whether it is applied is decided by the server.
            ServerAPI.WCF.Interface.IMarkedDataResult result = _serverService.MarkedDataCreate(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, _serverService.Create(retentionOption));
            MarkedDataResult res = null;
            // The result carries status as well as the stored item, so a non-null result does not
            // by itself mean success. A null result gives a null return value.
            if (result != null)
                res = new MarkedDataResult(ServerId, result);

            return res;
        }

        /// <summary>
        /// Async Create new marked data based on the parameters sent in
        /// </summary>
        /// <param name="markedDataId">Marked data external Id to associate with marked data, if Guid.Empty internal value will be generated</param>
        /// <param name="deviceIds">Set of device ids, deviceIds where marked data is based on, None can be used to marked evidence without connect to a Device</param>
        /// <param name="timeStart">Start time for marked data</param>
        /// <param name="timeTag">Tag time for marked data, point in time associated with marked data, if DateTime.MinValue it will be considered invalid</param>
        /// <param name="timeEnd">End time for marked data</param>
        /// <param name="reference">Reference string for marked data, if null or empty a new value will be generated</param>
        /// <param name="header">Header string for marked data</param>
        /// <param name="description">Description string for marked data</param>
        /// <param name="markedDataType">Marked data type</param>
        /// <param name="useRetention">Indicate if retention should be used for this marked data item</param>
        /// <param name="retentionExpire">DateTime for when marked item should expire, only valid if useRetention is true</param>
        /// <param name="retentionOption">Option for retention, only valid if useRetention is true</param>
        public void AsyncMarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, String reference, String header, String description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // Like the blocking call, the retention option is converted before sending, and
                // inside the try, so a conversion failure goes through HandleException.
                _serverService.MarkedDataCreateAsync(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, _serverService.Create(retentionOption), new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for marked data creation. It wraps the result with the server id in
        /// the same way as the blocking MarkedDataCreate.
        /// </summary>
        private void ServerService_MarkedDataCreateCompleted(object sender, IMarkedDataCreateCompletedEventArgs e)
        {
            // After logout the completion is ignored and the caller gets no result.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                MarkedDataResult res = null;

                // A null result is delivered as null, not as an error.
                if (e.Result != null)
                {
                    res = new MarkedDataResult(ServerId, e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Update existing marked data identified via the MarkedDataId (must be a valid Guid)
        /// </summary>
        /// <param name="markedDataId">Marked Data Id to update</param>
        /// <param name="deviceIds">Set of device ids, deviceIds where marked data is based on</param>
        /// <param name="timeStart">Start time for marked data</param>
        /// <param name="timeTag">Tag time for marked data, point in time associated with marked data, if DateTime.MinValue it will be considered invalid</param>
        /// <param name="timeEnd">End time for marked data</param>
        /// <param name="reference">Reference string for marked data, if null or empty a new value will be generated</param>
        /// <param name="header">Header string for marked data</param>
        /// <param name="description">Description string for marked data</param>
        /// <param name="markedDataType">Marked data type</param>
        /// <param name="useRetention">Indicate if retention should be used for this marked data item</param>
        /// <param name="retentionExpire">DateTime for when marked item should expire, only valid if useRetention is true</param>
        /// <param name="retentionOption">Option for retention, only valid if useRetention is true</param>
        /// <returns>Marked data result MarkedDataResult which provide status for operation including updated marked data (e.g. generated reference)</returns>
        public MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, String reference, String header, String description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            // The item to change is picked by markedDataId, and all other fields are sent in full.
            // A field left at its default value is sent as that value, not skipped.
            ServerAPI.WCF.Interface.IMarkedDataResult result = _serverService.MarkedDataUpdate(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, _serverService.Create(retentionOption));
            MarkedDataResult res = null;

            // Check the status inside the result for the outcome, since a non-null result can
            // still report a failure.
            if (result != null)
                res = new MarkedDataResult(ServerId, result);

            return res;
        }

        /// <summary>
        /// Async Update existing marked data identified via the MarkedDataId (must be a valid Guid)
        /// </summary>
        /// <param name="markedDataId">Marked Data Id to update</param>
        /// <param name="deviceIds">Set of device ids, deviceIds where marked data is based on</param>
        /// <param name="timeStart">Start time for marked data</param>
        /// <param name="timeTag">Tag time for marked data, point in time associated with marked data, if DateTime.MinValue it will be considered invalid</param>
        /// <param name="timeEnd">End time for marked data</param>
        /// <param name="reference">Reference string for marked data, if null or empty a new value will be generated</param>
        /// <param name="header">Header string for marked data</param>
        /// <param name="description">Description string for marked data</param>
        /// <param name="markedDataType">Marked data type</param>
        /// <param name="useRetention">Indicate if retention should be used for this marked data item</param>
        /// <param name="retentionExpire">DateTime for when marked item should expire, only valid if useRetention is true</param>
        /// <param name="retentionOption">Option for retention, only valid if useRetention is true</param>
        public void AsyncMarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, String reference, String header, String description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");
            try
            {
                // Same argument handling as the blocking update. The result is delivered to
                // ServerService_MarkedDataUpdateCompleted.
                _serverService.MarkedDataUpdateAsync(LoginToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, _serverService.Create(retentionOption), new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        /// <summary>
        /// Completion handler for marked data updates. It mirrors the creation handler.
        /// </summary>
        private void ServerService_MarkedDataUpdateCompleted(object sender, IMarkedDataUpdateCompletedEventArgs e)
        {
            // Completions arriving after logout are dropped silently.
            if (!_isloggedIn)
                return;

            AsyncStateServer asyncStateServer = e.UserState as AsyncStateServer;

            try
            {
                ValidateAsyncResponse(e);
                MarkedDataResult res = null;

                if (e.Result != null)
                {
                    res = new MarkedDataResult(ServerId, e.Result);
                }
                FireAsyncResult(res, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }

        }
        #endregion MarkedData

        #endregion ICommandService implementation - VIEW METHODS
    }
}
