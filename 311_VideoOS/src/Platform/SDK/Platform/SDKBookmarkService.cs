/*
 * Adapts bookmark create, get, update, delete and search requests from the platform's data API to
 * per-system login-server calls, and maps each server bookmark back into a Data.Bookmark with an
 * FQID. Each request first resolves an ILoginServer through GetLoginServer. That method lifts the
 * given server id to an XPCO-typed one via GetServerId, then scans the configuration's
 * SystemInfoList, populating systems as it goes. Before a search call, kind GUIDs become media
 * device types, device FQIDs become object-id GUIDs and the microsecond limit becomes a
 * TimeDuration. UserContext overloads fan out over the populated systems and merge the per-server
 * arrays by TimeTrigged, trimmed to countLimit. The Async overloads hand the server's task to
 * InvokeEventHandler, which reports the outcome through the caller's callback on a thread-pool
 * thread.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using VideoOS.Platform.Data;
using VideoOS.Platform.SDK.Interface;
using SecurityToken = System.String;

namespace VideoOS.Platform.SDK.Platform
{

    /// <summary>
    /// Has no fields, so one instance can serve any number of servers and user contexts; every
    /// lookup goes through the configuration again on each call.
    /// </summary>
    internal class SDKBookmarkService : VideoOS.Platform.Data.BookmarkService
    {
        public SDKBookmarkService() : base()
        {}

        /// <summary>
        /// Creates a bookmark on the device's server and returns it as the server stored it.
        /// Returns null when the server can't be resolved, no reference can be obtained or the
        /// server returns nothing. DateTime.MinValue marks a time the caller left unset, and
        /// defaults are computed from a single UtcNow snapshot so the three times agree.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark BookmarkCreate(VideoOS.Platform.FQID deviceFqid, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description)
        {
            // Resolution uses the device FQID's server id, so the device must belong to a system
            // in the configuration that id leads to.
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(deviceFqid);
            if (loginServer == null)
                return null;

            SecurityToken securityToken = loginServer.LoginInfo.Token;

            // Example with now at 12:00:30 UTC and all three times unset: begin becomes 12:00:20
            // and trigger 12:00:30; end would be 12:00:40 but is clamped to 12:00:30. With a
            // trigger given as 12:00:00 and end unset, end becomes 12:00:10, which is not past now
            // and is kept.
            System.DateTime now = System.DateTime.UtcNow;
            if (timeBegin == System.DateTime.MinValue)
                    timeBegin = now.AddSeconds(-10);
            if (timeTrigged == System.DateTime.MinValue)
            {
                timeTrigged = now;
                if (timeTrigged > now)
                    timeTrigged = now;
            }
            // MaxValue is treated like MinValue here, so an open-ended end time is replaced by
            // trigger plus ten seconds, never later than now.
            if (timeEnd == System.DateTime.MinValue || timeEnd == System.DateTime.MaxValue)
            {
                timeEnd = timeTrigged.AddSeconds(10);
                if (timeEnd > now)
                    timeEnd = now;
            }

            // Only a null reference is replaced by a fresh one the server issues for this device
            // with the live flag set; an empty string is passed through unchanged.
            if (reference == null)
            {
                VideoOS.Platform.SDK.Interface.IBookmarkReference newReference = loginServer.BookmarkGetNewReference(deviceFqid.ObjectId, true);
                if (newReference == null)
                    return null;
                reference = newReference.Reference;
            }

            VideoOS.Platform.SDK.Interface.IBookmark bookmark = loginServer.BookmarkCreate(deviceFqid.ObjectId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            if (bookmark == null)
                return null;

            // The server id in the result is the resolved one from GetServerId, not the caller's,
            // so it can differ from deviceFqid.ServerId and can be null if resolution fails. The
            // bookmark id comes from the server's reply.
            FQID retFqid = new FQID(GetServerId(deviceFqid.ServerId), deviceFqid.ObjectId , bookmark.Id, FolderType.No, Kind.Bookmark);
            return new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = retFqid, Description = bookmark.Description, Header = bookmark.Header, Reference = bookmark.Reference
                    , TimeBegin = bookmark.TimeBegin, TimeEnd = bookmark.TimeEnd, TimeTrigged = bookmark.TimeTrigged, User = bookmark.User };
        }

        /// <summary>
        /// Searches one server from the given time, up to timeLimitUSec microseconds and countLimit
        /// hits. Each hit is copied into a Data.Bookmark whose FQID uses the caller's serverId and
        /// the hit's device id. Returns null if the server can't be resolved or replies with null;
        /// a reply with no hits gives an empty array. Null kinds or fqids are passed on as null.
        /// </summary>
        public override Data.Bookmark[] BookmarkSearchTime(VideoOS.Platform.ServerId serverId, System.DateTime time, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(serverId);
            if (loginServer == null)
                return null;

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            // The limit is handed over unchanged, sign included; the UserContext overloads keep
            // the last countLimit merged hits when it is negative.
            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            VideoOS.Platform.SDK.Interface.IBookmark[] bookmarks = loginServer.BookmarkSearchTime(time, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr);
            if (bookmarks == null)
                return null;

            VideoOS.Platform.Data.Bookmark[] retList = new Data.Bookmark[bookmarks.Length];
            for (int i = 0; i < bookmarks.Length; i++)
            {
                VideoOS.Platform.SDK.Interface.IBookmark serverBookmark = bookmarks[i];
                // The hit's own device id goes into the FQID, not any of the fqids passed in, so
                // each result points at the device the server reported for it.
                FQID retFqid = new FQID(serverId, serverBookmark.DeviceId, serverBookmark.Id, FolderType.No, Kind.Bookmark);

                retList[i] = new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = retFqid, Description = serverBookmark.Description, Header = serverBookmark.Header, Reference = serverBookmark.Reference
                        , TimeBegin = serverBookmark.TimeBegin, TimeTrigged = serverBookmark.TimeTrigged, TimeEnd = serverBookmark.TimeEnd, User = serverBookmark.User };
            }
            return retList;
        }

        /// <summary>
        /// Same as the overload above, but the four search flags and the header and description
        /// filters are forwarded to the server, which decides how they narrow the hits.
        /// </summary>
        public override Data.Bookmark[] BookmarkSearchTime(VideoOS.Platform.ServerId serverId, System.DateTime time, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(serverId);
            if (loginServer == null)
                return null;

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            VideoOS.Platform.SDK.Interface.IBookmark[] bookmarks = loginServer.BookmarkSearchTime(time, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
            if (bookmarks == null)
                return null;

            // The output array has the reply's length and order; no filtering or sorting is done
            // here.
            VideoOS.Platform.Data.Bookmark[] retList = new Data.Bookmark[bookmarks.Length];
            for (int i = 0; i < bookmarks.Length; i++)
            {
                VideoOS.Platform.SDK.Interface.IBookmark serverBookmark = bookmarks[i];
                FQID retFqid = new FQID(serverId, serverBookmark.DeviceId, serverBookmark.Id, FolderType.No, Kind.Bookmark);

                retList[i] = new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = retFqid, Description = serverBookmark.Description, Header = serverBookmark.Header, Reference = serverBookmark.Reference
                        , TimeBegin = serverBookmark.TimeBegin, TimeTrigged = serverBookmark.TimeTrigged, TimeEnd = serverBookmark.TimeEnd, User = serverBookmark.User };
            }
            return retList;
        }

        /// <summary>
        /// Starts a server-side search and returns at once; the result arrives through
        /// resultCallbackEventHandler. If the server can't be resolved, the method returns without
        /// invoking the callback, so a caller relying on it is never told.
        /// </summary>
        public override void BookmarkSearchTimeAsync(VideoOS.Platform.ServerId serverId, System.DateTime time, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(serverId);
            if (loginServer == null)
                return;
            BookmarkSearchData bookmarkSearchData = new BookmarkSearchData(serverId, resultCallbackEventHandler, asyncState);

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            // The server's task is not awaited here; InvokeEventHandler waits for it on a pool
            // thread.
            Task<VideoOS.Platform.SDK.Interface.IBookmark[]> searchTask = loginServer.BookmarkSearchTimeAsync(time, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr);
            InvokeEventHandler(resultCallbackEventHandler, searchTask, serverId, asyncState);
        }

        /// <summary>
        /// Async counterpart of the filtered search, with the same early return and no callback
        /// when the server is unknown.
        /// </summary>
        public override void BookmarkSearchTimeAsync(VideoOS.Platform.ServerId serverId, System.DateTime time, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(serverId);
            if (loginServer == null)
                return;
            BookmarkSearchData bookmarkSearchData = new BookmarkSearchData(serverId, resultCallbackEventHandler, asyncState);

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            Task<VideoOS.Platform.SDK.Interface.IBookmark[]> searchTask = loginServer.BookmarkSearchTimeAsync(time, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
            InvokeEventHandler(resultCallbackEventHandler, searchTask, serverId, asyncState);
        }

        /// <summary>
        /// Waits on task from a thread-pool thread and converts the server bookmarks into
        /// Data.Bookmark items with FQIDs under serverId. It then calls callbackHandler with event
        /// args carrying them and asyncState, so the callback runs on a pool thread rather than the
        /// caller's.
        /// </summary>
        private static void InvokeEventHandler(AsyncCallbackHandler callbackHandler, Task<IBookmark[]> task, ServerId serverId, object asyncState)
        {
            Task.Run(() =>
            {
                try
                {
                    // task.Result blocks until the search ends and rethrows a failure or
                    // cancellation wrapped in AggregateException. A null result gives args with a
                    // null array rather than an empty one.
                    BookmarkService.BookmarkSearchCompletedEventArgs eventArgs =
                        new BookmarkService.BookmarkSearchCompletedEventArgs(
                            task.Result?.Select(re => new Bookmark()
                            {
                                BookmarkFQID = new FQID(serverId, re.DeviceId, re.Id, FolderType.No, Kind.Bookmark),
                                Description = re.Description, Header = re.Header, Reference = re.Reference,
                                TimeBegin = re.TimeBegin, TimeTrigged = re.TimeTrigged, TimeEnd = re.TimeEnd,
                                User = re.User
                            }).ToArray(), null, false, asyncState);
                    callbackHandler.Invoke(eventArgs, asyncState);
                }
                catch (AggregateException ae)
                {
                    // On failure the args carry no bookmarks and the AggregateException as the
                    // error, so handlers have to check the error before reading results.
                    BookmarkService.BookmarkSearchCompletedEventArgs eventArgs =
                        new BookmarkService.BookmarkSearchCompletedEventArgs(null, ae, false, asyncState);
                    callbackHandler.Invoke(eventArgs, asyncState);
                }
            });
        }

        /// <summary>
        /// Runs the per-server search on every system in the user's configuration whose Populate
        /// returns true, treats a null reply as no hits, and merges the lists by TimeTrigged.
        /// countLimit applies to each server and again to the merged list. Returns null only for a
        /// null userContext.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchTime(VideoOS.Platform.UserContext userContext, System.DateTime time, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            if (userContext == null)
                return null;

            var orderedBookmarkEnumerable =
                ((SDKConfiguration) userContext.Configuration).SystemInfoList.Values
                .Where(systemInfo => systemInfo.Populate())
                .SelectMany(systemInfo => BookmarkSearchTime(systemInfo.ServerId, time, timeLimitUSec, countLimit, kinds, fqids, optUsers, optSearchStr) ?? new Data.Bookmark[0])
                .OrderBy(bookmark => bookmark.TimeTrigged);
            // Example with countLimit 3 and two servers returning triggers 1,4,7 and 2,5,8: the
            // merged order is 1,2,4,5,7,8. A negative limit keeps 5,7,8, and a positive or zero
            // limit keeps 1,2,4. OrderBy is stable, so equal times keep server order.
            if (timeLimitUSec < 0)
                return orderedBookmarkEnumerable.TakeLast(countLimit).ToArray();
            return orderedBookmarkEnumerable.Take(countLimit).ToArray();
        }

        /// <summary>
        /// Filtered variant of the fan-out above; merging and trimming work the same way.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchTime(VideoOS.Platform.UserContext userContext, System.DateTime time, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            if (userContext == null)
                return null;

            var orderedBookmarkEnumerable =
                ((SDKConfiguration)userContext.Configuration).SystemInfoList.Values
                .Where(systemInfo => systemInfo.Populate())
                .SelectMany(systemInfo => BookmarkSearchTime(systemInfo.ServerId, time, timeLimitUSec, countLimit, kinds, fqids, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter) ?? new Data.Bookmark[0])
                .OrderBy(bookmark => bookmark.TimeTrigged);
            if (timeLimitUSec < 0)
                return orderedBookmarkEnumerable.TakeLast(countLimit).ToArray();
            return orderedBookmarkEnumerable.Take(countLimit).ToArray();
        }

        /// <summary>
        /// Searches onward from an existing bookmark on the server that owns fromBookmarkFQID,
        /// passing only the bookmark's object id. Hits get FQIDs under the starting bookmark's
        /// server id, and the null-return rules match the per-server time search.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchFromBookmark(VideoOS.Platform.FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(fromBookmarkFQID);
            if (loginServer == null)
                return null;

            SecurityToken securityToken = loginServer.LoginInfo.Token;

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            VideoOS.Platform.SDK.Interface.IBookmark[] bookmarks = loginServer.BookmarkSearchFromBookmark(fromBookmarkFQID.ObjectId, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr);
            if (bookmarks == null)
                return null;


            VideoOS.Platform.Data.Bookmark[] retList = new Data.Bookmark[bookmarks.Length];
            for (int i = 0; i < bookmarks.Length; i++)
            {
                VideoOS.Platform.SDK.Interface.IBookmark serverBookmark = bookmarks[i];
                FQID retFqid = new FQID(fromBookmarkFQID.ServerId, serverBookmark.DeviceId, serverBookmark.Id, FolderType.No, Kind.Bookmark);

                retList[i] = new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = retFqid, Description = serverBookmark.Description, Header = serverBookmark.Header, Reference = serverBookmark.Reference
                        , TimeBegin = serverBookmark.TimeBegin, TimeTrigged = serverBookmark.TimeTrigged, TimeEnd = serverBookmark.TimeEnd, User = serverBookmark.User };
            }
            return retList;
        }

        /// <summary>
        /// Filtered form of the search from a bookmark; the extra flags and filters go to the
        /// server unchanged.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchFromBookmark(VideoOS.Platform.FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(fromBookmarkFQID);
            if (loginServer == null)
                return null;

            SecurityToken securityToken = loginServer.LoginInfo.Token;

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            VideoOS.Platform.SDK.Interface.IBookmark[] bookmarks = loginServer.BookmarkSearchFromBookmark(fromBookmarkFQID.ObjectId, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
            if (bookmarks == null)
                return null;


            VideoOS.Platform.Data.Bookmark[] retList = new Data.Bookmark[bookmarks.Length];
            for (int i = 0; i < bookmarks.Length; i++)
            {
                VideoOS.Platform.SDK.Interface.IBookmark serverBookmark = bookmarks[i];
                FQID retFqid = new FQID(fromBookmarkFQID.ServerId, serverBookmark.DeviceId, serverBookmark.Id, FolderType.No, Kind.Bookmark);

                retList[i] = new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = retFqid, Description = serverBookmark.Description, Header = serverBookmark.Header, Reference = serverBookmark.Reference
                        , TimeBegin = serverBookmark.TimeBegin, TimeTrigged = serverBookmark.TimeTrigged, TimeEnd = serverBookmark.TimeEnd, User = serverBookmark.User };
            }
            return retList;
        }

        /// <summary>
        /// Searches from a bookmark across all populated systems, after first locating the start
        /// bookmark by id. Its own server runs a search from the bookmark itself, and every other
        /// server runs a time search from the bookmark's TimeTrigged. Returns null if userContext
        /// is null or the bookmark is not found.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchFromBookmark(VideoOS.Platform.UserContext userContext, System.Guid fromBookmarkID, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            if (userContext == null)
                return null;
            // BookmarkGet queries every populated system, so this lookup alone costs one call per
            // system before any search starts.
            Data.Bookmark fromBookmark = BookmarkGet(userContext, fromBookmarkID);
            if (fromBookmark == null)
                return null;
            var orderedBookmarkEnumerable =
                 ((SDKConfiguration)userContext.Configuration).SystemInfoList.Values
                .Where(systemInfo => systemInfo.Populate())
                .SelectMany(systemInfo =>
                    (systemInfo.ServerId == fromBookmark.BookmarkFQID.ServerId
                        ? BookmarkSearchFromBookmark(fromBookmark.BookmarkFQID, timeLimitUSec, countLimit, kinds, fqids, optUsers, optSearchStr)
                        : BookmarkSearchTime(systemInfo.ServerId, fromBookmark.TimeTrigged, timeLimitUSec, countLimit, kinds, fqids, optUsers, optSearchStr)) ?? new Data.Bookmark[0])
                .OrderBy(bookmarк => bookmarк.TimeTrigged);
            // Same trimming as the time search: a negative limit keeps the latest countLimit hits
            // by TimeTrigged, any other value the earliest.
            if (timeLimitUSec < 0)
                return orderedBookmarkEnumerable.TakeLast(countLimit).ToArray();
            return orderedBookmarkEnumerable.Take(countLimit).ToArray();
        }

        /// <summary>
        /// Filtered variant; the flags and filters reach both the from-bookmark search and the time
        /// searches on the other servers.
        /// </summary>
        public override VideoOS.Platform.Data.Bookmark[] BookmarkSearchFromBookmark(VideoOS.Platform.UserContext userContext, System.Guid fromBookmarkID, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            if (userContext == null)
                return null;
            Data.Bookmark fromBookmark = BookmarkGet(userContext, fromBookmarkID);
            if (fromBookmark == null)
                return null;
            var orderedBookmarkEnumerable =
                ((SDKConfiguration)userContext.Configuration).SystemInfoList.Values
                .Where(systemInfo => systemInfo.Populate())
                .SelectMany(systemInfo =>
                    (systemInfo.ServerId == fromBookmark.BookmarkFQID.ServerId
                        ? BookmarkSearchFromBookmark(fromBookmark.BookmarkFQID, timeLimitUSec, countLimit, kinds, fqids, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter)
                        : BookmarkSearchTime(systemInfo.ServerId, fromBookmark.TimeTrigged, timeLimitUSec, countLimit, kinds, fqids, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter)) ?? new Data.Bookmark[0])
                .OrderBy(bookmarк => bookmarк.TimeTrigged);
            if (timeLimitUSec < 0)
                return orderedBookmarkEnumerable.TakeLast(countLimit).ToArray();
            return orderedBookmarkEnumerable.Take(countLimit).ToArray();
        }

        /// <summary>
        /// Async search from a bookmark; results flow through InvokeEventHandler with FQIDs under
        /// the starting bookmark's server id. An unresolved server ends the call with no callback.
        /// </summary>
        public override void BookmarkSearchFromBookmarkAsync(VideoOS.Platform.FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, System.Guid[] kinds, VideoOS.Platform.FQID[] fqids, string[] optUsers, string optSearchStr, AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(fromBookmarkFQID);
            if (loginServer == null)
                return;
            var bookmarkSearchData = new BookmarkSearchData(fromBookmarkFQID.ServerId, resultCallbackEventHandler, asyncState);

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] optMediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration timeLimit = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            timeLimit.MicroSeconds = timeLimitUSec;

            Task<VideoOS.Platform.SDK.Interface.IBookmark[]> searchTask = loginServer.BookmarkSearchFromBookmarkAsync(fromBookmarkFQID.ObjectId, timeLimit, countLimit, optMediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr);
            InvokeEventHandler(resultCallbackEventHandler, searchTask, fromBookmarkFQID.ServerId, asyncState);
        }

        /// <summary>
        /// Unlike the other Async overloads, this one starts the server call inside Task.Run, so it
        /// returns before the request is even issued. A synchronous throw from
        /// BookmarkSearchFromBookmarkAsync then ends in that task instead of reaching the caller.
        /// </summary>
        public override void BookmarkSearchFromBookmarkAsync(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds,
            FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription,
            bool searchReference, bool searchUser, string headerFilter, string descriptionFilter,
            AsyncCallbackHandler resultCallbackEventHandler, object asyncState)
        {
            VideoOS.Platform.SDK.Config.ILoginServer ls = GetLoginServer(fromBookmarkFQID);
            if (ls == null)
                return;
            var bookmarkSearchData = new BookmarkSearchData(fromBookmarkFQID.ServerId, resultCallbackEventHandler, asyncState);

            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] mediaDeviceTypes = DeviceType2SMS(kinds);

            VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration td = new VideoOS.Common.Proxy.Server.WCF.Net.TimeDuration();
            td.MicroSeconds = timeLimitUSec;

            Task.Run(()=>
            {
                Task<IBookmark[]> searchTask = ls.BookmarkSearchFromBookmarkAsync(fromBookmarkFQID.ObjectId, td,
                    countLimit, mediaDeviceTypes, FQIDToDeviceId(fqids), optUsers, optSearchStr, searchHeader,
                    searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
                InvokeEventHandler(resultCallbackEventHandler, searchTask, fromBookmarkFQID.ServerId, asyncState);
            });
        }

        /// <summary>
        /// Fetches one bookmark by object id from the server that owns bookmarkFQID. Returns null
        /// for a null FQID, an unresolved server or no bookmark.
        /// </summary>
        public override Data.Bookmark BookmarkGet(VideoOS.Platform.FQID bookmarkFQID)
        {
            if (bookmarkFQID == null)
                return null;

            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(bookmarkFQID);
            if (loginServer == null)
                return null;

            SecurityToken securityToken = loginServer.LoginInfo.Token;

            VideoOS.Platform.SDK.Interface.IBookmark bookmark = loginServer.BookmarkGet(bookmarkFQID.ObjectId);
            if (bookmark == null)
                return null;

            // A new FQID is built from the caller's server id, object id and kind, with ParentId
            // taken from the device the server reports. BookmarkUpdate reads that ParentId as the
            // device id, so a bookmark obtained here can be passed straight to it.
            return new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = new VideoOS.Platform.FQID() { ServerId = bookmarkFQID.ServerId, ObjectId = bookmarkFQID.ObjectId, Kind = bookmarkFQID.Kind,  ParentId = bookmark.DeviceId }
                                , Description = bookmark.Description, Header = bookmark.Header, Reference = bookmark.Reference
                                , TimeBegin = bookmark.TimeBegin, TimeTrigged = bookmark.TimeTrigged, TimeEnd = bookmark.TimeEnd, User = bookmark.User };
        }

        /// <summary>
        /// Finds which system holds a bookmark when only its GUID is known, then fetches it again
        /// through the FQID overload. Every populated system is asked, because SingleOrDefault has
        /// to see the whole sequence. If more than one system returns the bookmark it throws
        /// InvalidOperationException; if none does, the result is null.
        /// </summary>
        public override Data.Bookmark BookmarkGet(VideoOS.Platform.UserContext userContext, System.Guid objectId)
        {
            if (userContext == null)
                return null;
            // The FQID gets only object id, server id and kind, which is what BookmarkGet(FQID)
            // reads to route and fetch.
            FQID fqid = new FQID();
            VideoOS.Platform.SDK.Config.ISystemInfo foundSystemInfo = ((SDKConfiguration)userContext.Configuration).SystemInfoList.Values.Where(systemInfo => systemInfo.Populate()).Where(systemInfo => systemInfo.LoginServer.BookmarkGet(objectId) != null).SingleOrDefault();
            if (foundSystemInfo == null)
                return null;
            fqid.ObjectId = objectId;
            fqid.ServerId = foundSystemInfo.ServerId;
            fqid.Kind = Kind.Bookmark;
            return BookmarkGet(fqid);
        }

        /// <summary>
        /// Sends the bookmark's times, reference, header and description to its server, using
        /// BookmarkFQID.ObjectId as the bookmark and BookmarkFQID.ParentId as the device. The
        /// result reuses the caller's FQID instance and takes all other fields from the server's
        /// reply. Null means no server or no reply.
        /// </summary>
        public override Data.Bookmark BookmarkUpdate(VideoOS.Platform.Data.Bookmark bookmark)
        {
            if (bookmark == null)
                return null;

            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(bookmark.BookmarkFQID);
            if (loginServer == null)
                return null;

            VideoOS.Platform.SDK.Interface.IBookmark serverBookmark = loginServer.BookmarkUpdate(bookmark.BookmarkFQID.ObjectId, bookmark.BookmarkFQID.ParentId, bookmark.TimeBegin, bookmark.TimeTrigged, bookmark.TimeEnd, bookmark.Reference, bookmark.Header, bookmark.Description);
            if (serverBookmark == null)
                return null;

            return new VideoOS.Platform.Data.Bookmark() { BookmarkFQID = bookmark.BookmarkFQID, Description = serverBookmark.Description, Header = serverBookmark.Header, Reference = serverBookmark.Reference
                            , TimeBegin = serverBookmark.TimeBegin, TimeTrigged = serverBookmark.TimeTrigged, TimeEnd = serverBookmark.TimeEnd, User = serverBookmark.User };

        }

        /// <summary>
        /// Deletes by object id on the owning server. A null FQID or an unresolved server makes
        /// this a silent no-op, and no outcome is reported either way.
        /// </summary>
        public override void BookmarkDelete(VideoOS.Platform.FQID bookmarkFQID)
        {
            if (bookmarkFQID == null)
                return;

            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(bookmarkFQID);
            if (loginServer == null)
                return;

            SecurityToken securityToken = loginServer.LoginInfo.Token;

            loginServer.BookmarkDelete(bookmarkFQID.ObjectId);
        }

        /// <summary>
        /// Forwards to the FQID overload, so the same silent no-op rules apply.
        /// </summary>
        public override void BookmarkDelete(VideoOS.Platform.Data.Bookmark bookmark)
        {
            if (bookmark == null)
                return;

            BookmarkDelete(bookmark.BookmarkFQID);
        }

        /// <summary>
        /// Asks the device's server for a new bookmark reference. Unlike the rest of this class, it
        /// throws ArgumentException instead of returning null, both for a null FQID and for a
        /// server that can't be resolved.
        /// </summary>
        public override Data.BookmarkReference BookmarkGetNewReference(VideoOS.Platform.FQID deviceFQID, bool live)
        {
            if (deviceFQID == null)
                throw new ArgumentException("device FQID cannot be null", "deviceFQID");

            VideoOS.Platform.SDK.Config.ILoginServer loginServer = GetLoginServer(deviceFQID);
            if (loginServer == null)
                throw new ArgumentException("Server for device is not online", "deviceFQID");

            VideoOS.Platform.SDK.Interface.IBookmarkReference reference = loginServer.BookmarkGetNewReference(deviceFQID.ObjectId, live);

            return new VideoOS.Platform.Data.BookmarkReference() { Reference = reference.Reference, Time = reference.Time };
        }

        /// <summary>
        /// Lifts a server id to the XPCO-typed one that GetLoginServer matches against system ids.
        /// An id already of that type is returned unchanged. Otherwise the server item is looked up
        /// in the user context's configuration, or the global one when there is no user context,
        /// and its parents are walked upward.
        /// </summary>
        private static ServerId GetServerId(ServerId serverId)
        {
            if (serverId.ServerType == "XPCO")
                return serverId;
            SDKConfiguration sdkConfiguration;
            // The configuration choice mirrors GetLoginServer; a global configuration that is not
            // an SDKConfiguration yields null.
            if (serverId.UserContext == null)
                sdkConfiguration = Configuration.Instance as SDKConfiguration;
            else
                sdkConfiguration = (SDKConfiguration)serverId.UserContext.Configuration;
            if (sdkConfiguration == null)
                return null;

            Item serverItem = sdkConfiguration.GetItem(serverId.Id, Kind.Server);
            // nr bounds the walk to five GetParent calls, and the counter is tested last, so the
            // loop stops at the first XPCO item. If five steps pass without one, the ServerId of
            // the item reached is returned anyway. A missing item or a null parent gives null.
            int nr = 5;
            while (serverItem != null && serverItem.FQID.ServerId.ServerType != "XPCO" && nr-- > 0)
            {
                serverItem = serverItem.GetParent();
            }
            if (serverItem == null)
                return null;
            return serverItem.FQID.ServerId;
        }

        /// <summary>
        /// Returns the login server of the system whose Id equals the resolved XPCO server id, or
        /// null. Systems are checked in SystemInfoList order, and Populate is called on each one
        /// reached until a match. With no resolved id, every system is populated and null is
        /// returned.
        /// </summary>
        private static VideoOS.Platform.SDK.Config.ILoginServer GetLoginServer(VideoOS.Platform.ServerId serverId)
        {
            ServerId xpServerId = GetServerId(serverId);
            SDKConfiguration sdkConfiguration = serverId.UserContext == null ? Configuration.Instance as SDKConfiguration : (SDKConfiguration)serverId.UserContext.Configuration;
            if (sdkConfiguration == null)
                return null;
            foreach (VideoOS.Platform.SDK.Config.ISystemInfo sysem in sdkConfiguration.SystemInfoList.Values)
            {
                if (sysem.Populate())
                {
                    if (xpServerId != null && sysem.Id == xpServerId.Id)
                    {
                        return sysem.LoginServer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup keyed on an FQID's ServerId. fqid must not be null, since its ServerId is
        /// read before any check.
        /// </summary>
        private static VideoOS.Platform.SDK.Config.ILoginServer GetLoginServer(VideoOS.Platform.FQID fqid)
        {
            ServerId xpServerId = GetServerId(fqid.ServerId);
            SDKConfiguration sdkConfiguration = fqid.ServerId.UserContext == null ? Configuration.Instance as SDKConfiguration : (SDKConfiguration)fqid.ServerId.UserContext.Configuration;
            if (sdkConfiguration == null)
                return null;
            foreach (VideoOS.Platform.SDK.Config.ISystemInfo sysem in sdkConfiguration.SystemInfoList.Values)
            {
                if (sysem.Populate())
                {
                   if (xpServerId != null && sysem.Id == xpServerId.Id)
                    {
                        return sysem.LoginServer;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps length and order, taking each FQID's ObjectId; a null array stays null.
        /// </summary>
        private static System.Guid[] FQIDToDeviceId(VideoOS.Platform.FQID[] fqids)
        {
            if (fqids == null)
                return null;
            Guid[] retArr = new Guid[fqids.Length];
            for (int i=0; i < fqids.Length; i++)
                retArr[i] = fqids[i].ObjectId;
            return retArr;
        }

        /// <summary>
        /// Maps kind GUIDs one to one: Microphone becomes Audio_In, Speaker becomes Audio_Out, and
        /// every other GUID, unknown ones included, becomes Video. A null array stays null.
        /// </summary>
        internal static VideoOS.Platform.SDK.Interface.IMediaDeviceType[] DeviceType2SMS(System.Guid[] types)
        {
            if (types == null)
                return null;
            VideoOS.Platform.SDK.Interface.IMediaDeviceType[] retTypes = new VideoOS.Platform.SDK.Interface.IMediaDeviceType[types.Length];
            for (int i = 0; i < types.Length; i++)
                retTypes[i] = types[i] == VideoOS.Platform.Kind.Microphone ? VideoOS.Platform.SDK.Interface.IMediaDeviceType.Audio_In :
                                types[i] == VideoOS.Platform.Kind.Speaker ? VideoOS.Platform.SDK.Interface.IMediaDeviceType.Audio_Out :
                                            VideoOS.Platform.SDK.Interface.IMediaDeviceType.Video;
            return retTypes;
        }

        /// <summary>
        /// Holds a search's server id, callback and caller state together; its constructor only
        /// stores them.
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
    }
}
