/*
 * Carries out bookmark create, search, get, update and delete by forwarding each request to a
 * command service obtained per server from the injected provider. Every public method first maps
 * the caller's ServerId to a server of type "XPCO" through GetServerId, acquires a command service
 * for that server, makes one remote call and releases the service through the same provider. The
 * remote bookmark objects it gets back are copied field by field into platform Bookmark objects,
 * with an FQID built from the server, the device and the bookmark id. Kind GUIDs and device FQIDs
 * are turned into the remote API's media device types and plain device GUIDs by two private
 * helpers before a search is sent.
 */
using System;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using xxBookmark = VideoOS.Shared.ServerAPI.Bookmark;
using xxBookmarkReference = VideoOS.Shared.ServerAPI.BookmarkReference;
using xxMediaDeviceType = VideoOS.Shared.ServerAPI.MediaDeviceType;
using Kind = VideoOS.Platform.Kind;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Overrides the Bookmark access functionality using the server command service
    /// </summary>
    class ESBookmarkService : BookmarkService
    {
        /// <summary>
        /// Source of command services for each server; every GetCommandService that returns a
        /// service is paired with a ReleaseCommandService for the same server id.
        /// </summary>
        private readonly ICommandServiceProvider _commandServiceProvider;

        public ESBookmarkService(ICommandServiceProvider commandServiceProvider)
        {
            _commandServiceProvider = commandServiceProvider;
            // Stores this object in the inherited Instance, so code that reaches bookmarks through
            // Instance is routed to these command-service overrides.
            Instance = this;
        }

        /// <summary>
        /// Fills in missing times and a missing reference before asking the server to create the
        /// bookmark; logs and returns null if the server cannot be found or the remote call yields
        /// nothing.
        /// </summary>
        public override Bookmark BookmarkCreate(FQID deviceFqid, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd,
            string reference, string header, string description)
        {
            // The device's own ServerId may point to a child server, so it is mapped to the "XPCO"
            // server that hosts the command service.
            ServerId serverId = GetServerId(deviceFqid.ServerId);
            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
            {
                Log.Error("ESBookmarkService.BookmarkCreate", "Failed to locate server " + deviceFqid.ServerId.ServerHostname);
                return null;
            }

            // The finally below releases the command service on every path once it has been
            // acquired, including the early null returns inside this block.
            try
            {
                DateTime now = DateTime.UtcNow;
                // DateTime.MinValue means "not given"; the begin time then defaults to 10 seconds
                // before now.
                if (timeBegin == DateTime.MinValue)
                    timeBegin = now.AddSeconds(-10);
                if (timeTrigged == DateTime.MinValue)
                {
                    timeTrigged = now;
                    if (timeTrigged > now)
                        timeTrigged = now;
                }
                // Both MinValue and MaxValue mean "not given" for the end, which becomes 10
                // seconds after the trigger time. Example at 12:00:00 with all times unset: begin
                // 11:59:50, trigger 12:00:00, end 12:00:10, which the check below caps to
                // 12:00:00.
                if (timeEnd == DateTime.MinValue || timeEnd == DateTime.MaxValue)
                {
                    timeEnd = timeTrigged.AddSeconds(10);
                    // Capping only happens when the end was defaulted; with a trigger of 11:59:00
                    // the end becomes 11:59:10 and stays, while an end the caller passed in is
                    // never changed.
                    if (timeEnd > now)
                        timeEnd = now; // dont put bookmarks into the future
                }

                // A null reference is replaced by a new one the server hands out for this device,
                // requested with live set to true.
                if (reference == null)
                {
                    xxBookmarkReference xxBookmarkReference = commandService.BookmarkGetNewReference(deviceFqid.ObjectId, true);
                    if (xxBookmarkReference == null)
                    {
                        Log.Error("ESBookmarkService.BookmarkCreate", "Failed to get bookmark Reference for " + deviceFqid.ObjectId);
                        return null;
                    }
                    reference = xxBookmarkReference.Reference;
                }

                xxBookmark xxBookmark = commandService.BookmarkCreate(deviceFqid.ObjectId, timeBegin, timeTrigged, timeEnd, reference,
                    header, description);
                if (xxBookmark == null)
                {
                    Log.Error("ESBookmarkService.BookmarkCreate", "Soap Service BookmarkCreate failed");
                    return null;
                }

                // The bookmark FQID takes the resolved server, the device id as parent and the
                // server-assigned bookmark id as object id, so BookmarkUpdate can later read the
                // device back from ParentId.
                FQID fqid = new FQID(GetServerId(deviceFqid.ServerId), deviceFqid.ObjectId, xxBookmark.Id, FolderType.No, Kind.Bookmark);
                Bookmark bookmark = new Bookmark()
                {
                    BookmarkFQID = fqid,
                    Description = xxBookmark.Description,
                    Header = xxBookmark.Header,
                    Reference = xxBookmark.Reference,
                    TimeBegin = xxBookmark.TimeBegin,
                    TimeEnd = xxBookmark.TimeEnd,
                    TimeTrigged = xxBookmark.TimeTrigged,
                    User = xxBookmark.User
                };
                return bookmark;
            }
            finally
            {
                _commandServiceProvider.ReleaseCommandService(serverId, commandService);
            }
        }

        /// <summary>
        /// Searches around a point in time and maps each remote result to a Bookmark; returns null
        /// when no command service is found or the server returns null.
        /// </summary>
        public override Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids,
            string[] optUsers, string optSearchStr)
        {
            ServerId serverIdResolved = GetServerId(serverId);
            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverIdResolved);
            if (commandService == null)
                return null;
            xxMediaDeviceType[] xxmdtypes = DeviceType2SMS(kinds);
            // The limit arrives in microseconds; multiplying by 10,000 ticks per millisecond and
            // dividing by 1000 gives 10 ticks per microsecond, so 5,000,000 µs becomes 50,000,000
            // ticks, which is 5 seconds.
            TimeSpan timelimit = TimeSpan.FromTicks(timeLimitUSec * TimeSpan.TicksPerMillisecond / 1000);
            xxBookmark[] res = commandService.BookmarkSearchTime(time, timelimit, countLimit, xxmdtypes, FQIDToDeviceId(fqids),
                optUsers, optSearchStr);
            // The service is released before the results are converted, because the conversion
            // needs only the returned array.
            _commandServiceProvider.ReleaseCommandService(serverIdResolved, commandService);
            if (res == null)
                return null;
            Bookmark[] bookmarks = new Bookmark[res.Length];
            for (int i = 0; i < res.Length; i++)
            {
                xxBookmark xxBookmark = res[i];
                // The result FQIDs use the serverId the caller passed in, not the resolved one,
                // with each result's own device id as parent.
                FQID fqid = new FQID(serverId, xxBookmark.DeviceId, xxBookmark.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new Bookmark()
                {
                    BookmarkFQID = fqid,
                    Description = xxBookmark.Description,
                    Header = xxBookmark.Header,
                    Reference = xxBookmark.Reference,
                    TimeBegin = xxBookmark.TimeBegin,
                    TimeTrigged = xxBookmark.TimeTrigged,
                    TimeEnd = xxBookmark.TimeEnd,
                    User = xxBookmark.User
                };
            }
            return bookmarks;
        }

        /// <summary>
        /// Same flow as the shorter overload, but it forwards the flags choosing which text fields
        /// optSearchStr is matched against, plus separate header and description filters.
        /// </summary>
        public override Bookmark[] BookmarkSearchTime(ServerId serverId, DateTime time, long timeLimitUSec, int countLimit, Guid[] kinds, FQID[] fqids,
            string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            ServerId serverIdResolved = GetServerId(serverId);
            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverIdResolved);
            if (commandService == null)
                return null;
            xxMediaDeviceType[] xxmdtypes = DeviceType2SMS(kinds);
            TimeSpan timelimit = TimeSpan.FromTicks(timeLimitUSec * TimeSpan.TicksPerMillisecond / 1000);
            xxBookmark[] res = commandService.BookmarkSearchTime(time, timelimit, countLimit, xxmdtypes, FQIDToDeviceId(fqids),
                optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
            _commandServiceProvider.ReleaseCommandService(serverIdResolved, commandService);
            if (res == null)
                return null;
            Bookmark[] bookmarks = new Bookmark[res.Length];
            for (int i = 0; i < res.Length; i++)
            {
                xxBookmark xxBookmark = res[i];
                FQID fqid = new FQID(serverId, xxBookmark.DeviceId, xxBookmark.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new Bookmark()
                {
                    BookmarkFQID = fqid,
                    Description = xxBookmark.Description,
                    Header = xxBookmark.Header,
                    Reference = xxBookmark.Reference,
                    TimeBegin = xxBookmark.TimeBegin,
                    TimeTrigged = xxBookmark.TimeTrigged,
                    TimeEnd = xxBookmark.TimeEnd,
                    User = xxBookmark.User
                };
            }
            return bookmarks;
        }

        /// <summary>
        /// Searches relative to an existing bookmark: the starting point is given by the bookmark's
        /// object id instead of a time, with the same microsecond limit conversion and result
        /// mapping.
        /// </summary>
        public override Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds,
            FQID[] fqids, string[] optUsers, string optSearchStr)
        {
            ServerId serverId = GetServerId(fromBookmarkFQID.ServerId);
            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
                return null;
            xxMediaDeviceType[] xxmdtypes = DeviceType2SMS(kinds);
            TimeSpan timelimit = TimeSpan.FromTicks(timeLimitUSec * TimeSpan.TicksPerMillisecond / 1000);
            xxBookmark[] res = commandService.BookmarkSearchFromBookmark(fromBookmarkFQID.ObjectId, timelimit, countLimit, xxmdtypes,
                FQIDToDeviceId(fqids), optUsers, optSearchStr);
            _commandServiceProvider.ReleaseCommandService(serverId, commandService);
            if (res == null)
                return null;
            Bookmark[] bookmarks = new Bookmark[res.Length];
            for (int i = 0; i < res.Length; i++)
            {
                xxBookmark xxBookmark = res[i];
                // The result FQIDs reuse the server id from the starting bookmark's FQID as the
                // caller supplied it.
                FQID fqid = new FQID(fromBookmarkFQID.ServerId, xxBookmark.DeviceId, xxBookmark.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new Bookmark()
                {
                    BookmarkFQID = fqid,
                    Description = xxBookmark.Description,
                    Header = xxBookmark.Header,
                    Reference = xxBookmark.Reference,
                    TimeBegin = xxBookmark.TimeBegin,
                    TimeTrigged = xxBookmark.TimeTrigged,
                    TimeEnd = xxBookmark.TimeEnd,
                    User = xxBookmark.User
                };
            }
            return bookmarks;
        }

        /// <summary>
        /// Adds the field-selection flags and header and description filters to the search from a
        /// bookmark; otherwise the same as the shorter overload.
        /// </summary>
        public override Bookmark[] BookmarkSearchFromBookmark(FQID fromBookmarkFQID, long timeLimitUSec, int countLimit, Guid[] kinds,
            FQID[] fqids, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            ServerId serverId = GetServerId(fromBookmarkFQID.ServerId);

            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
                return null;
            xxMediaDeviceType[] xxmdtypes = DeviceType2SMS(kinds);
            TimeSpan timelimit = TimeSpan.FromTicks(timeLimitUSec * TimeSpan.TicksPerMillisecond / 1000);
            xxBookmark[] res = commandService.BookmarkSearchFromBookmark(fromBookmarkFQID.ObjectId, timelimit, countLimit, xxmdtypes,
                FQIDToDeviceId(fqids), optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
            _commandServiceProvider.ReleaseCommandService(serverId, commandService);
            if (res == null)
                return null;
            Bookmark[] bookmarks = new Bookmark[res.Length];
            for (int i = 0; i < res.Length; i++)
            {
                xxBookmark xxBookmark = res[i];
                FQID fqid = new FQID(fromBookmarkFQID.ServerId, xxBookmark.DeviceId, xxBookmark.Id, FolderType.No, Kind.Bookmark);
                bookmarks[i] = new Bookmark()
                {
                    BookmarkFQID = fqid,
                    Description = xxBookmark.Description,
                    Header = xxBookmark.Header,
                    Reference = xxBookmark.Reference,
                    TimeBegin = xxBookmark.TimeBegin,
                    TimeTrigged = xxBookmark.TimeTrigged,
                    TimeEnd = xxBookmark.TimeEnd,
                    User = xxBookmark.User
                };
            }
            return bookmarks;
        }

        /// <summary>
        /// Fetches one bookmark by its object id; a null FQID, an unknown server or a null remote
        /// result all give null.
        /// </summary>
        public override Bookmark BookmarkGet(FQID bookmarkFQID)
        {
            if (bookmarkFQID == null)
                return null;
            ServerId serverId = GetServerId(bookmarkFQID.ServerId);

            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
                return null;
            xxBookmark xxBookmark = commandService.BookmarkGet(bookmarkFQID.ObjectId);
            _commandServiceProvider.ReleaseCommandService(serverId, commandService);
            if (xxBookmark == null)
                return null;
            // The returned bookmark keeps the caller's FQID object rather than building a new one.
            Bookmark bookmark = new Bookmark()
            {
                BookmarkFQID = bookmarkFQID,
                Description = xxBookmark.Description,
                Header = xxBookmark.Header,
                Reference = xxBookmark.Reference,
                TimeBegin = xxBookmark.TimeBegin,
                TimeTrigged = xxBookmark.TimeTrigged,
                TimeEnd = xxBookmark.TimeEnd,
                User = xxBookmark.User
            };
            return bookmark;
        }

        /// <summary>
        /// Sends the bookmark's times and texts to the server and returns a new Bookmark built from
        /// what the server stored; null input, a null FQID, an unknown server or a null reply give
        /// null.
        /// </summary>
        public override Bookmark BookmarkUpdate(Bookmark bookmark)
        {
            if (bookmark == null)
                return null;
            FQID fqid = bookmark.BookmarkFQID;
            if (fqid == null)
                return null;
            ServerId serverId = GetServerId(fqid.ServerId);

            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
                return null;
            // fqid.ParentId is sent as the device id, which matches the FQIDs the create and
            // search methods build, where the device id is the parent.
            xxBookmark xxBookmark = commandService.BookmarkUpdate(fqid.ObjectId, fqid.ParentId, bookmark.TimeBegin,
                bookmark.TimeTrigged, bookmark.TimeEnd, bookmark.Reference, bookmark.Header, bookmark.Description);
            _commandServiceProvider.ReleaseCommandService(serverId, commandService);
            if (xxBookmark == null)
                return null;
            Bookmark bookmark1 = new Bookmark()
            {
                BookmarkFQID = fqid,
                Description = xxBookmark.Description,
                Header = xxBookmark.Header,
                Reference = xxBookmark.Reference,
                TimeBegin = xxBookmark.TimeBegin,
                TimeTrigged = xxBookmark.TimeTrigged,
                TimeEnd = xxBookmark.TimeEnd,
                User = xxBookmark.User
            };
            return bookmark1;
        }

        /// <summary>
        /// Does nothing when the FQID is null or no command service can be found for its server.
        /// </summary>
        public override void BookmarkDelete(FQID bookmarkFQID)
        {
            if (bookmarkFQID == null)
                return;
            ServerId serverId = GetServerId(bookmarkFQID.ServerId);

            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
                return;
            commandService.BookmarkDelete(bookmarkFQID.ObjectId);
            _commandServiceProvider.ReleaseCommandService(serverId, commandService);
        }

        /// <summary>
        /// Unlike the other methods this one throws ArgumentException instead of returning null
        /// when the FQID is null or the server cannot be found.
        /// </summary>
        public override BookmarkReference BookmarkGetNewReference(FQID deviceFQID, bool live)
        {
            if (deviceFQID == null)
                throw new ArgumentException("device FQID cannot be null", "deviceFQID");
            ServerId serverId = GetServerId(deviceFQID.ServerId);

            VideoOS.Common.CommandApi.CommandService commandService = _commandServiceProvider.GetCommandService(serverId);
            if (commandService == null)
                throw new ArgumentException("Server could not identified", "deviceFQID");
            BookmarkReference bookmarkReference;
            xxBookmarkReference xxBR = commandService.BookmarkGetNewReference(deviceFQID.ObjectId, live);
            _commandServiceProvider.ReleaseCommandService(serverId, commandService);
            bookmarkReference = new BookmarkReference()
            {
                Reference = xxBR.Reference,
                Time = xxBR.Time
            };
            return bookmarkReference;
        }

        /// <summary>
        /// Delegates to the FQID overload, which itself returns early when the bookmark has no
        /// FQID.
        /// </summary>
        public override void BookmarkDelete(Bookmark bookmark)
        {
            if (bookmark == null)
                return;
            BookmarkDelete(bookmark.BookmarkFQID);
        }

        /// <summary>
        /// Returns the id unchanged if it already has type "XPCO"; otherwise looks up the server
        /// item in the event server configuration and climbs its parents until one has that type.
        /// </summary>
        private static ServerId GetServerId(ServerId serverId)
        {
            if (serverId.ServerType == "XPCO")
            {
                return serverId;
            }
            Item find = ((EsConfiguration)VideoOS.Platform.Configuration.Instance).GetItem(serverId.Id, Kind.Server);
            // The loop has no body: the condition stops at a null item or an "XPCO" server, and
            // i-- allows at most five GetParent steps. If five steps pass without reaching that
            // type, the ServerId of the last item reached is returned as is.
            for (int i = 5; find != null && find.FQID.ServerId.ServerType != "XPCO" && i-- > 0; find = find.GetParent())
            { }
            // Null comes back when the server is not in the configuration or a parent lookup
            // returns null.
            if (find == null)
                return null;
            return find.FQID.ServerId;
        }

        /// <summary>
        /// Keeps only each FQID's object id, in the same order; a null array stays null so the
        /// search has no device restriction.
        /// </summary>
        private static Guid[] FQIDToDeviceId(FQID[] fqids)
        {
            if (fqids == null)
                return null;
            Guid[] deviceIds = new Guid[fqids.Length];
            for (int i = 0; i < fqids.Length; i++)
                deviceIds[i] = fqids[i].ObjectId;
            return deviceIds;
        }

        /// <summary>
        /// Converts platform Kind GUIDs to the remote device types; a null array stays null.
        /// </summary>
        private static xxMediaDeviceType[] DeviceType2SMS(Guid[] types)
        {
            if (types == null)
                return null;
            xxMediaDeviceType[] xxmdtypes = new xxMediaDeviceType[types.Length];
            // Only Microphone and Speaker get their own type; any other GUID, including unrelated
            // kinds, is sent as Camera.
            for (int i = 0; i < types.Length; i++)
                xxmdtypes[i] = (types[i] == Kind.Microphone) ? xxMediaDeviceType.Microphone :
                    ((types[i] == Kind.Speaker) ? xxMediaDeviceType.Speaker : xxMediaDeviceType.Camera);
            return xxmdtypes;
        }
    }
}
