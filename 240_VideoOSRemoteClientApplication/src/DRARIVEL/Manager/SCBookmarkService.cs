/*
 * Serves a platform bookmark API by forwarding each call to the server command controller reached
 * through the controller manager, then mapping the server's bookmarks back into platform Bookmark
 * objects. Before each call, inputs are converted: the server id is resolved to its management
 * server, kind GUIDs become media device types, FQIDs become device GUIDs, and microsecond limits
 * become TimeSpans. Each returned bookmark gets an FQID whose parent is the device id and whose
 * object id is the bookmark id. Create, update and delete then post a change signal to the
 * ApplicationController through the WPF dispatcher. Async searches bundle the caller's handler and
 * state in BookmarkSearchData and deliver results through one shared callback.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.OAuth2Controller;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Each override follows the same steps: resolve the server, convert the arguments, call the
    /// controller, return null if the controller returns null, and otherwise map the results. Only
    /// create, update and delete signal changes; searches and gets do not.
    /// </summary>
    public class SCBookmarkService : BookmarkService
    {

        /// <summary>
        /// Used by most members to reach ServerCommandController and ApplicationController; set
        /// once in the constructor and never replaced.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;

        public SCBookmarkService([NotNull]IControllerManager controllerManager)
        {
            // Validates the dependency before it is stored, since every method dereferences it
            // without further checks.
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
        }

        #region BookmarkService implementation

        /// <summary>
        /// Create a bookmark
        /// </summary>
        /// <param name="deviceFqid"></param>
        /// <param name="timeBegin">default = now (start play 10s before bookmark trigged)</param>
        /// <param name="timeTrigged">default = now</param>
        /// <param name="timeEnd">default = now + 10s (continue playing for 10s after bookmark trigged), if this is now, we would have to stop.</param>
        /// <param name="reference">default = new unique</param>
        /// <param name="header">default ''</param>
        /// <param name="description">default ''</param>
        /// <returns></returns>
        public override VideoOS.Platform.Data.Bookmark BookmarkCreate(FQID deviceFqid, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            // DateTime.MinValue serves as the "not given" marker for all three times. One captured
            // value of now keeps the defaults consistent with each other.
            var now = DateTime.Now;
            if (timeBegin == DateTime.MinValue)
                timeBegin = now.AddSeconds(-10);
            if (timeTrigged == DateTime.MinValue)
            {
                timeTrigged = now;
                if (timeTrigged > now)
                    timeTrigged = now;
            }
            if (timeEnd == DateTime.MinValue)
            {
                // The default end is derived from the trigger time, not from now. With a default
                // trigger of 12:00:00 the end would be 12:00:10, which is later than now, so it is
                // clamped back to 12:00:00. If the caller gave a trigger of 11:00:00, the end is
                // 11:00:10 and stays unchanged.
                timeEnd = timeTrigged.AddSeconds(10);
                if (timeEnd > now)
                    timeEnd = now;
            }

            if (reference == null)
            {
                // A null reference means "generate one": the server is asked for a new reference
                // for this device, flagged as live. If it returns nothing, the whole create is
                // abandoned before any bookmark is made.
                var newRef = _controllerManager.ServerCommandController.BookmarkGetNewReference(deviceFqid.ObjectId, true, false);
                if (newRef == null)
                    return null;
                reference = newRef.Reference;
            }

            // The server's response, not the caller's arguments, is the source of truth for the
            // returned bookmark.
            var result = _controllerManager.ServerCommandController.BookmarkCreate(deviceFqid.ObjectId, timeBegin, timeTrigged, timeEnd, reference, header, description, false);

            if (result == null)
                return null;

            // The FQID uses the resolved management server, the device id as parent and the new
            // bookmark id as object id, so later get, update and delete calls can locate the
            // bookmark again.
            var bookmarkManagementServerId = deviceFqid.ServerId.ResolvedManagementServerId();
            var bookmarkFQID = new FQID(bookmarkManagementServerId, deviceFqid.ObjectId, result.Id, FolderType.No, Kind.Bookmark);

            var r = new VideoOS.Platform.Data.Bookmark
            {
                BookmarkFQID = bookmarkFQID,
                Description = result.Description,
                Header = result.Header,
                Reference = result.Reference,
                TimeBegin = result.TimeBegin,
                TimeEnd = result.TimeEnd,
                TimeTrigged = result.TimeTrigged,
                User = result.User
            };

            // The returned object r is built before this call. The signal path runs
            // ConvertToLocalTime on result, so r holds the times exactly as the server returned
            // them.
            SignalBookmarkChange(result, BookmarkChangeEventArgs.ChangeType.Add);
            return r;
        }


        /// <summary>
        /// Search for bookmarks
        /// </summary>
        /// <param name="serverId">resolved to its management server for the search</param>
        /// <param name="time"></param>
        /// <param name="timeLimitUSec">-1 : no limit, 0: exact (this millisecond), positive delta</param>
        /// <param name="countLimit">-1 : no limit, 0 : don't return any bookmarks</param>
        /// <param name="kinds"></param>
        /// <param name="fqids"></param>
        /// <param name="optUsers">users to search for</param>
        /// <param name="optSearchStr">search string</param>
        /// <returns>array of bookmarks</returns>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            // The query runs against the management server, but the returned FQIDs keep the
            // caller's serverId.
            var managementServerId = serverId.ResolvedManagementServerId();
            var smsType = DeviceType2SMS(kinds);
            // TimeSpan counts 100 ns ticks, so multiplying microseconds by 10 gives ticks.
            // Example: 2,000,000 µs becomes 20,000,000 ticks, or 2 s. The value -1 becomes -10
            // ticks and is passed on unchanged.
            var timeLimit = new TimeSpan(timeLimitUSec * 10);
            // A null users array becomes an empty array and a null search string becomes "", so
            // the controller never receives nulls for these two.
            var result = _controllerManager.ServerCommandController.BookmarkSearchTime(managementServerId.Id, time, timeLimit, countLimit, smsType, FQIDToDeviceId(fqids), optUsers ?? new string[0], optSearchStr ?? "", false);

            if (result == null)
                return null;

            // The result array has the same length and order as the server's array.
            var bookmarks = new VideoOS.Platform.Data.Bookmark[result.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var rs = result[i];
                var bookmarkFQID = new FQID(serverId, rs.DeviceId, rs.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new VideoOS.Platform.Data.Bookmark
                {
                    BookmarkFQID = bookmarkFQID,
                    Description = rs.Description,
                    Header = rs.Header,
                    Reference = rs.Reference,
                    TimeBegin = rs.TimeBegin,
                    TimeTrigged = rs.TimeTrigged,
                    TimeEnd = rs.TimeEnd,
                    User = rs.User
                };
            }
            return bookmarks;
        }
        /// <summary>
        /// Same as the overload above, plus flags choosing which fields the search string applies
        /// to and separate header and description filters.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit,
            Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            var managementServerId = serverId.ResolvedManagementServerId();
            var smsType = DeviceType2SMS(kinds);
            var timeLimit = new TimeSpan(timeLimitUSec * 10);
            // This overload calls through Application.ControllerManager rather than the injected
            // _controllerManager. Null filters become "" alongside the null users and search
            // string.
            var result = Application.ControllerManager.ServerCommandController.BookmarkSearchTime(managementServerId.Id, time, timeLimit, countLimit, smsType,
                FQIDToDeviceId(fqids), optUsers ?? new string[0], optSearchStr ?? "",
                searchHeader, searchDescription, searchReference, searchUser, headerFilter ?? "", descriptionFilter ?? "", false);

            if (result == null)
                return null;

            var bookmarks = new VideoOS.Platform.Data.Bookmark[result.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var rs = result[i];
                var bookmarkFQID = new FQID(serverId, rs.DeviceId, rs.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new VideoOS.Platform.Data.Bookmark
                {
                    BookmarkFQID = bookmarkFQID,
                    Description = rs.Description,
                    Header = rs.Header,
                    Reference = rs.Reference,
                    TimeBegin = rs.TimeBegin,
                    TimeTrigged = rs.TimeTrigged,
                    TimeEnd = rs.TimeEnd,
                    User = rs.User
                };
            }
            return bookmarks;
        }

        /// <summary>
        /// Shared completion handler for every async search. It turns the server's bookmark array
        /// into platform bookmarks and passes them to the caller's handler along with the caller's
        /// own state.
        /// </summary>
        private void ResultCallbackEventHandler(object sender, VideoOS.Common.CommandApi.AsyncResultEventArgs e)
        {
            var asyncData = e.AsyncState as BookmarkSearchData;
            // Callbacks whose state is not a BookmarkSearchData are ignored.
            if (asyncData == null) return;
            if (asyncData.AsyncHandler != null)
            {
                // If the result is not a bookmark array (for example, null), the handler is still
                // called, but with null bookmarks.
                var bookmarkList = e.Result as VideoOS.Shared.ServerAPI.Bookmark[];
                VideoOS.Platform.Data.Bookmark[] bookmarks = null;
                if (bookmarkList != null)
                {
                    bookmarks = new VideoOS.Platform.Data.Bookmark[bookmarkList.Length];
                    for (var i = 0; i < bookmarkList.Length; i++)
                    {
                        var rs = bookmarkList[i];
                        // FQIDs use the server id captured when the search started. That is the
                        // caller's original id, not the resolved management id.
                        var bookmarkFQID = new FQID(asyncData.ServerId, rs.DeviceId, rs.Id, FolderType.No, Kind.Bookmark);
                        bookmarks[i] = new VideoOS.Platform.Data.Bookmark
                        {
                            BookmarkFQID = bookmarkFQID,
                            Description = rs.Description,
                            Header = rs.Header,
                            Reference = rs.Reference,
                            TimeBegin = rs.TimeBegin,
                            TimeTrigged = rs.TimeTrigged,
                            TimeEnd = rs.TimeEnd,
                            User = rs.User
                        };
                    }
                }
                // The error argument is always null and the cancelled argument always false. The
                // caller's state is both stored in the args and passed separately.
                var args = new BookmarkSearchCompletedEventArgs(bookmarks, null, false, asyncData.AsyncState);
                asyncData.AsyncHandler(args, asyncData.AsyncState);
            }
        }

        /// <summary>
        /// Returns no results itself. The caller's handler receives them later through
        /// ResultCallbackEventHandler, which gets asyncData as its state.
        /// </summary>
        public override void BookmarkSearchTimeAsync(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit,
            Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr,
            AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            var managementServerId = serverId.ResolvedManagementServerId();
            VideoOS.Shared.ServerAPI.MediaDeviceType[] smsType = DeviceType2SMS(kinds);
            TimeSpan timeLimit = new TimeSpan(timeLimitUSec * 10);
            var asyncData = new BookmarkSearchData(serverId, resultCallbackEventHandler, asyncState);
            // Unlike the synchronous search, optUsers and optSearchStr are passed as given, with
            // no null substitution.
            _controllerManager.ServerCommandController.AsyncBookmarkSearchTime(managementServerId.Id, time, timeLimit, countLimit, smsType, FQIDToDeviceId(fqids), optUsers, optSearchStr, ResultCallbackEventHandler, asyncData);
        }
        /// <summary>
        /// Async counterpart of the filtered search. It goes through Application.ControllerManager
        /// and also passes its filters unchanged.
        /// </summary>
        public override void BookmarkSearchTimeAsync(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit,
            Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter,
            AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            var managementServerId = serverId.ResolvedManagementServerId();
            VideoOS.Shared.ServerAPI.MediaDeviceType[] smsType = DeviceType2SMS(kinds);
            TimeSpan timeLimit = new TimeSpan(timeLimitUSec * 10);
            var asyncData = new BookmarkSearchData(serverId, resultCallbackEventHandler, asyncState);
            Application.ControllerManager.ServerCommandController.AsyncBookmarkSearchTime(managementServerId.Id, time, timeLimit, countLimit, smsType, FQIDToDeviceId(fqids), optUsers, optSearchStr,
                searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter,
                ResultCallbackEventHandler, asyncData);
        }

        /// <summary>
        /// Searches relative to an existing bookmark, identified by its object id, instead of from
        /// a point in time.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            var managementServerId = fromBookmarkFQID.ServerId.ResolvedManagementServerId();
            VideoOS.Shared.ServerAPI.MediaDeviceType[] smsType = DeviceType2SMS(kinds);
            TimeSpan timeLimit = new TimeSpan(timeLimitUSec * 10);
            // Users and search string are passed as given here, without the null substitution the
            // time search applies.
            var result = _controllerManager.ServerCommandController.BookmarkSearchFromBookmark(managementServerId.Id, fromBookmarkFQID.ObjectId, timeLimit, countLimit, smsType, FQIDToDeviceId(fqids), optUsers, optSearchStr, false);

            if (result == null)
                return null;

            var bookmarks = new VideoOS.Platform.Data.Bookmark[result.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var rs = result[i];
                // Unlike the time search, these FQIDs carry the resolved management server id.
                var bookmarkFQID = new FQID(managementServerId, rs.DeviceId, rs.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new VideoOS.Platform.Data.Bookmark
                {
                    BookmarkFQID = bookmarkFQID,
                    Description = rs.Description,
                    Header = rs.Header,
                    Reference = rs.Reference,
                    TimeBegin = rs.TimeBegin,
                    TimeTrigged = rs.TimeTrigged,
                    TimeEnd = rs.TimeEnd,
                    User = rs.User
                };
            }
            return bookmarks;
        }
        /// <summary>
        /// Filtered variant of the search from a bookmark. It calls through
        /// Application.ControllerManager and builds FQIDs with the management server id.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            var managementServerId = fromBookmarkFQID.ServerId.ResolvedManagementServerId();
            VideoOS.Shared.ServerAPI.MediaDeviceType[] smsType = DeviceType2SMS(kinds);
            var timeLimit = new TimeSpan(timeLimitUSec * 10);
            var result = Application.ControllerManager.ServerCommandController.BookmarkSearchFromBookmark(managementServerId.Id, fromBookmarkFQID.ObjectId, timeLimit, countLimit, smsType,
                FQIDToDeviceId(fqids), optUsers, optSearchStr,
                searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, false);

            if (result == null)
                return null;

            var bookmarks = new VideoOS.Platform.Data.Bookmark[result.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var rs = result[i];
                var bookmarkFQID = new FQID(managementServerId, rs.DeviceId, rs.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new VideoOS.Platform.Data.Bookmark
                {
                    BookmarkFQID = bookmarkFQID,
                    Description = rs.Description,
                    Header = rs.Header,
                    Reference = rs.Reference,
                    TimeBegin = rs.TimeBegin,
                    TimeTrigged = rs.TimeTrigged,
                    TimeEnd = rs.TimeEnd,
                    User = rs.User
                };
            }
            return bookmarks;
        }
        public override void BookmarkSearchFromBookmarkAsync(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit,
            Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr,
            AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            var managementServerId = fromBookmarkFQID.ServerId.ResolvedManagementServerId();
            VideoOS.Shared.ServerAPI.MediaDeviceType[] smsType = DeviceType2SMS(kinds);
            TimeSpan timeLimit = new TimeSpan(timeLimitUSec * 10);
            // The state keeps the bookmark's own server id, so async results get that id, while
            // the synchronous version uses the management id.
            var asyncData = new BookmarkSearchData(fromBookmarkFQID.ServerId, resultCallbackEventHandler, asyncState);
            _controllerManager.ServerCommandController.AsyncBookmarkSearchFromBookmark(managementServerId.Id, fromBookmarkFQID.ObjectId, timeLimit, countLimit, smsType, FQIDToDeviceId(fqids), optUsers, optSearchStr, ResultCallbackEventHandler, asyncData);
        }
        public override void BookmarkSearchFromBookmarkAsync(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit,
            Guid[] kinds, FQID[] fqids, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter,
            AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            var managementServerId = fromBookmarkFQID.ServerId.ResolvedManagementServerId();
            VideoOS.Shared.ServerAPI.MediaDeviceType[] smsType = DeviceType2SMS(kinds);
            TimeSpan timeLimit = new TimeSpan(timeLimitUSec * 10);
            var asyncData = new BookmarkSearchData(fromBookmarkFQID.ServerId, resultCallbackEventHandler, asyncState);
            // Async filtered search from a bookmark. Results arrive through
            // ResultCallbackEventHandler like the other async searches.
            Application.ControllerManager.ServerCommandController.AsyncBookmarkSearchFromBookmark(managementServerId.Id, fromBookmarkFQID.ObjectId, timeLimit, countLimit, smsType, FQIDToDeviceId(fqids), optUsers, optSearchStr,
                searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter,
                ResultCallbackEventHandler, asyncData);
        }

        /// <summary>
        /// Get bookmark with specific bookmarkFQID
        /// bookmarkFQID.ParentId ignored for now
        /// </summary>
        /// <param name="bookmarkFQID">the id of the bookmark</param>
        /// <returns>The bookmark or null</returns>
        public override VideoOS.Platform.Data.Bookmark BookmarkGet(FQID bookmarkFQID)
        {
            // A null id returns null without contacting the server.
            if (bookmarkFQID == null)
                return null;

            var managementServerId = bookmarkFQID.ServerId.ResolvedManagementServerId();
            // Only the object id is sent; the FQID's parent is not used in the lookup.
            var bookmarkData = _controllerManager.ServerCommandController.BookmarkGet(managementServerId.Id, bookmarkFQID.ObjectId, false);
            if (bookmarkData == null)
                return null;

            // The caller's FQID is reused as is, so the returned bookmark keeps whatever server
            // and parent the caller supplied.
            return new VideoOS.Platform.Data.Bookmark
            {
                BookmarkFQID = bookmarkFQID,
                Description = bookmarkData.Description,
                Header = bookmarkData.Header,
                Reference = bookmarkData.Reference,
                TimeBegin = bookmarkData.TimeBegin,
                TimeTrigged = bookmarkData.TimeTrigged,
                TimeEnd = bookmarkData.TimeEnd,
                User = bookmarkData.User
            };
        }

        /// <summary>
        /// Update an existing bookmark
        /// The associated device is found in the bookmark id
        /// </summary>
        /// <param name="bookmark">The new bookmark details</param>
        /// <returns>The updated bookmark or null</returns>
        public override VideoOS.Platform.Data.Bookmark BookmarkUpdate(VideoOS.Platform.Data.Bookmark bookmark)
        {
            // The bookmark's FQID is dereferenced below without a check, so a non-null bookmark
            // must also carry an FQID.
            if (bookmark == null)
                return null;

            var managementServerId = bookmark.BookmarkFQID.ServerId.ResolvedManagementServerId();
            // The current version is read before the update so the old time span can be reported
            // with the change signal.
            var previousBookmark = _controllerManager.ServerCommandController.BookmarkGet(managementServerId.Id, bookmark.BookmarkFQID.ObjectId, false);
            // The update is sent with the object and parent ids and the new field values; the
            // server's answer fills the returned bookmark.
            var result = _controllerManager.ServerCommandController.BookmarkUpdate(bookmark.BookmarkFQID.ObjectId,
                bookmark.BookmarkFQID.ParentId, bookmark.TimeBegin, bookmark.TimeTrigged, bookmark.TimeEnd, bookmark.Reference,
                bookmark.Header, bookmark.Description, false);

            if (result == null)
                return null;
            var r = new VideoOS.Platform.Data.Bookmark
            {
                BookmarkFQID = bookmark.BookmarkFQID,
                Description = result.Description,
                Header = result.Header,
                Reference = result.Reference,
                TimeBegin = result.TimeBegin,
                TimeTrigged = result.TimeTrigged,
                TimeEnd = result.TimeEnd,
                User = result.User
            };

            DateTime? previousTimeBegin = null;
            DateTime? previousTimeEnd = null;
            // Previous times are sent only when the begin or end time actually changed, or nulls
            // are sent instead. If the earlier read found nothing, nulls are sent too.
            if (previousBookmark != null && (previousBookmark.TimeBegin != result.TimeBegin || previousBookmark.TimeEnd != result.TimeEnd))
            {
                // Converted to local time so they match the updated bookmark, which the signal
                // path also converts to local time.
                previousBookmark.ConvertToLocalTime();
                previousTimeBegin = previousBookmark.TimeBegin;
                previousTimeEnd = previousBookmark.TimeEnd;
            }
            SignalBookmarkChange(result, BookmarkChangeEventArgs.ChangeType.Edit, previousTimeBegin, previousTimeEnd);
            return r;
        }

        /// <summary>
        /// Delete a bookmark
        /// </summary>
        /// <param name="bookmarkFQID"></param>
        public override void BookmarkDelete(FQID bookmarkFQID)
        {
            if (bookmarkFQID == null)
                return;
            // Since SC didnt support this, do it lazy!
            var managementServerId = bookmarkFQID.ServerId.ResolvedManagementServerId();
            // The details are fetched first because after deletion they can no longer be read, and
            // the change signal needs the device and time span.
            var result = _controllerManager.ServerCommandController.BookmarkGet(managementServerId.Id, bookmarkFQID.ObjectId, false);
            bool success = _controllerManager.ServerCommandController.BookmarkDelete(managementServerId.Id, bookmarkFQID.ObjectId, false);

            // A failed delete produces no signal.
            if (!success) return;
            if (result != null)
                SignalBookmarkChange(result, BookmarkChangeEventArgs.ChangeType.Delete);
            else if (bookmarkFQID.ParentId != Guid.Empty)
                SignalBookmarkChange(bookmarkFQID.ParentId, DateTime.MinValue, DateTime.MaxValue, BookmarkChangeEventArgs.ChangeType.Delete);
        }

        /// <summary>
        /// Delete a bookmark. When details about the bookmark that we already know is provided, we can optimize the deletion process.
        /// </summary>
        /// <param name="bookmark"></param>
        public override void BookmarkDelete(VideoOS.Platform.Data.Bookmark bookmark)
        {
            // A null bookmark is ignored.
            if (bookmark == null)
                return;
            
            // The known-details path skips the fetch round trip. The FQID path is used only when
            // that path declines, not when its delete fails.
            if (!TryBookmarkDeleteWithKnownDetails(bookmark))
            {
                BookmarkDelete(bookmark.BookmarkFQID);
            }
        }
        
        /// <summary>
        /// Delete a bookmark. When it's deleted from the bookmark search panel and we know the details about the bookmark,
        /// we can optimize the deletion process. Didn't want to meddle to much in the BookmarkDelete(FQID bookmarkFQID exiting method,
        /// so this is a new method just for this.
        /// </summary>
        private Boolean TryBookmarkDeleteWithKnownDetails(VideoOS.Platform.Data.Bookmark bookmark)
        {
            // All four checks must pass: an FQID, a device parent, and set begin and end times.
            // Otherwise the method returns false so the caller falls back to the fetch-then-delete
            // path.
            FQID bookmarkFQID = bookmark.BookmarkFQID;
            if (bookmarkFQID == null || bookmarkFQID.ParentId == Guid.Empty || bookmark.TimeBegin == DateTime.MinValue || bookmark.TimeEnd == DateTime.MinValue) 
                return false;
            
            var managementServerId = bookmarkFQID.ServerId.ResolvedManagementServerId();        
            
            bool success = _controllerManager.ServerCommandController.BookmarkDelete(managementServerId.Id, bookmarkFQID.ObjectId, false);

            // Returns true even when the delete fails, so the caller does not repeat the delete
            // through the FQID path. In that case no signal is sent.
            if (!success) return true;
            // The signal uses the caller's times for the device, limiting the refresh to that span
            // instead of the whole range.
            SignalBookmarkChange(bookmarkFQID.ParentId, bookmark.TimeBegin, bookmark.TimeEnd, BookmarkChangeEventArgs.ChangeType.Delete);
            return true;
        }

        /// <summary>
        /// Get next unique bookmark reference
        /// </summary>
        /// <param name="deviceFQID">the id of the device of interest</param>
        /// <param name="live">the bookmark reference refers to 'live' images</param>
        /// <returns></returns>
        public override VideoOS.Platform.Data.BookmarkReference BookmarkGetNewReference(FQID deviceFQID, bool live)
        {
            // Unlike the other methods, a null argument here throws instead of returning null.
            if (deviceFQID == null)
                throw new ArgumentException("device FQID cannot be null", nameof(deviceFQID));

            // The server result's Reference and Time are copied into the platform type; a null
            // result gives null.
            var result = _controllerManager.ServerCommandController.BookmarkGetNewReference(deviceFQID.ObjectId, live, false);
            if (result == null)
                return null;
            return new VideoOS.Platform.Data.BookmarkReference
            {
                Reference = result.Reference,
                Time = result.Time
            };
        }

        /// <summary>
        /// Convenience overload with no previous times, used for Add and Delete.
        /// </summary>
        private void SignalBookmarkChange([NotNull]Shared.ServerAPI.Bookmark bookmark, BookmarkChangeEventArgs.ChangeType changeType)
        {
            SignalBookmarkChange(bookmark, changeType, null, null);
        }


        /// <summary>
        /// Signals a bookmark change based on access control data, where authorization temporarily has been lost. This will result in the bookmark being removed from the search panel and market in the timeline.
        /// </summary>
        /// <param name="deviceId">The device id used to search for the bookmark marks to take in account</param>
        /// <param name="timeBegin">The interval start time. 'SC-Sentinel' MinValue or MaxValue means only the opposite is used as reference. Min And Max refers to all available marks</param>
        /// <param name="timeEnd">The interval end time. 'SC-Sentinel' MinValue or MaxValue means only the opposite is used as reference. Min And Max refers to all available marks</param>
        /// <param name="changeType">Change type is used to define that it's a delete being signaled. The sentinel values above are used to allow for deleting all if needed</param>
        private void SignalBookmarkChange(System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeEnd, BookmarkChangeEventArgs.ChangeType changeType)
        {
            // Signals go only to the concrete ApplicationController; any other implementation
            // silently receives nothing.
            var appController = _controllerManager.ApplicationController as ApplicationController;
            if (appController == null) return;
            // Times are converted before the lambda captures them, so the dispatched call sees
            // local times or the unchanged sentinels.
            var localTimeBegin = ToLocalTimeOrSentinel(timeBegin);
            var localTimeEnd = ToLocalTimeOrSentinel(timeEnd);
            // If there is no current WPF Application, the null-conditional skips the dispatch and
            // no change is signaled.
            System.Windows.Application.Current?.Dispatcher.BeginInvokeOrCall(() => appController.SignalBookmarkChange(deviceId, localTimeBegin, localTimeEnd, changeType));
        }

        /// <summary>
        /// MinValue and MaxValue pass through untouched, so their "open end" or "whole range"
        /// meaning survives. Any other value is converted with DateTime.ToLocalTime.
        /// </summary>
        private static System.DateTime ToLocalTimeOrSentinel(System.DateTime value)
        {
            return value == System.DateTime.MinValue || value == System.DateTime.MaxValue ? value : value.ToLocalTime();
        }

        private void SignalBookmarkChange([NotNull]Shared.ServerAPI.Bookmark bookmark, BookmarkChangeEventArgs.ChangeType changeType, DateTime? previousTimeBegin, DateTime? previousTimeEnd)
        {
            // The local-time conversion runs before the controller check, so it happens even when
            // no signal is sent.
            bookmark.NullCheck(nameof(bookmark));
            bookmark.ConvertToLocalTime();
            var appController = _controllerManager.ApplicationController as ApplicationController;
            if (appController == null) return;
            // The bookmark object is captured by reference and read later on the dispatcher.
            System.Windows.Application.Current?.Dispatcher.BeginInvokeOrCall(() => appController.SignalBookmarkChange(bookmark, changeType, previousTimeBegin, previousTimeEnd));
        }

        /// <summary>
        /// A null array becomes an empty array. Each element is dereferenced for its ObjectId, so
        /// the array must hold no null entries. Order is preserved.
        /// </summary>
        private Guid[] FQIDToDeviceId(FQID[] fqids)
        {
            if (fqids == null) return new Guid[0];

            var devices = new Guid[fqids.Length];
            for (var n = 0; n < fqids.Length; n++)
            {
                devices[n] = fqids[n].ObjectId;
            }
            return devices;
        }

        /// <summary>
        /// Maps platform kind GUIDs to media device types one-to-one: Microphone and Speaker map
        /// directly and every other kind becomes Camera. Example: [Kind.Speaker, Kind.Camera] gives
        /// [Speaker, Camera]. A null array becomes an empty array.
        /// </summary>
        internal VideoOS.Shared.ServerAPI.MediaDeviceType[] DeviceType2SMS(Guid[] types)
        {
            if (types == null) return new MediaDeviceType[0];
            var mediaDeviceType = new MediaDeviceType[types.Length];
            for (var n = 0; n < types.Length; n++)
            {
                if (types[n] == Kind.Microphone)
                    mediaDeviceType[n] = MediaDeviceType.Microphone;
                else if (types[n] == Kind.Speaker)
                    mediaDeviceType[n] = MediaDeviceType.Speaker;
                else
                    mediaDeviceType[n] = MediaDeviceType.Camera;
            }
            return mediaDeviceType;
        }

        /// <summary>
        /// Async state holder. It keeps the server id used to build result FQIDs, plus the caller's
        /// handler and state, which ResultCallbackEventHandler unpacks when the search completes.
        /// </summary>
        private class BookmarkSearchData
        {
            public ServerId ServerId;
            public AsyncCallbackHandler AsyncHandler;
            public object AsyncState;
            public BookmarkSearchData(ServerId serverId, AsyncCallbackHandler asyncHdlr, object asyncState)
            {
                ServerId = serverId;
                AsyncHandler = asyncHdlr;
                AsyncState = asyncState;
            }
        }
        #endregion
    }
}
