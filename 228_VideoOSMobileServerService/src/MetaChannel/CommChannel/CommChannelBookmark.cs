/*
 * Handles the meta channel's bookmark commands: create, update, delete, fetch or search, and a
 * request that returns the values a client needs to build a bookmark itself. Each handler parses
 * the command into BookmarkParams and checks the feature flag and the required parameter masks. It
 * also checks the user's right on the camera item from that user's configuration. It then calls
 * BookmarkService and writes results back into the same Command, as read-only parameters or as
 * serialized bookmark items. Most failures are returned as ErrorCodes, and caught exceptions are
 * logged and mapped to codes. The static AuthorizedBookmarks overloads check the same camera
 * rights for one item, one camera id or a list of ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.ManagementServer;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using Command = VideoOS.Mobile.Portable.MetaChannel.Command;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.ViewGroups;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using BookmarkParamsHelper = VideoOS.Mobile.Portable.VideoChannel.Params.BookmarkParamsHelper;
using Log = VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelBookmark
    {
        /// <summary>
        /// Multiplier that turns whole milliseconds into microseconds (1 ms × 1000 = 1000) for the
        /// search spans passed to BookmarkService.
        /// </summary>
        private const int MicroSecond = 1000;
        private readonly IDataChannels _videoChannels;
        private readonly ICommChannelUserContext _userContext;
        private readonly ViewGroups.ViewGroupDataSource _viewGroupData;
        /// <summary>
        /// Device kinds passed to both searches, so bookmarks on cameras, microphones and speakers
        /// are all included.
        /// </summary>
        private readonly Guid[] mediaDeviceTypes = new Guid[] { Kind.Camera, Kind.Microphone, Kind.Speaker };

        

        public CommChannelBookmark(IDataChannels videoChannels, ICommChannelUserContext userContext)
        {
            _videoChannels = videoChannels;
            _userContext = userContext;
            _viewGroupData = userContext.ViewGroup;
        }
        
        /// <summary>
        /// Creates a bookmark on a camera, given directly or through the video channel named by
        /// VideoId, and returns the new id and the bookmark in the command.
        /// </summary>
        public ErrorCodes ProcessCommandCreateBookmark(Command tCommand, string tChannelID,
            IInputResponse iResponse)
        {
            ErrorCodes errorCode = ErrorCodes.NoError;
            try
            {
                BookmarkParams bookmarkParams = new BookmarkParams(tCommand, 0x1fff);
                if (!ServerFeaturesFlags.BookmarksEnabled())
                    errorCode = ErrorCodes.ServerFeatureDisabled;
                // The request needs a VideoId or the combined CameraId, Name and Time mask. The
                // feature check runs first, so a disabled feature is reported even when parameters
                // are also missing.
                if (errorCode == ErrorCodes.NoError && !bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.VideoId) && !bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.CameraId | BookmarkParamsHelper.ParamMask.Name | BookmarkParamsHelper.ParamMask.Time))
                {
                    errorCode = ErrorCodes.InvalidParam;
                }
                if (errorCode == ErrorCodes.NoError)
                {
                    // Name is required in both request forms and may not be empty; a missing or
                    // empty name gives InvalidParam.
                    if (!bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Name) || bookmarkParams.Name == string.Empty)
                    {
                        errorCode = ErrorCodes.InvalidParam;
                    }
                }
                Guid camera = bookmarkParams.CameraId;
                // Without CameraId, the camera comes from the video channel with this VideoId,
                // which must support IBookmarkChannel. DoesSupport's result becomes the error
                // code, and its callback copies the channel's camera id into camera.
                if (errorCode == ErrorCodes.NoError && !bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.CameraId))
                {
                    errorCode = _videoChannels.DoesSupport<IBookmarkChannel>(bookmarkParams.VideoId, (IBookmarkChannel x) => { camera = x.CameraId; });
                }
                Item item = null;
                if (errorCode == ErrorCodes.NoError)
                {
                    // The camera is looked up in this user's configuration, so a camera the user
                    // cannot see is reported as UnknownCamera.
                    item = _userContext.UserContext.Configuration.GetItem(camera, Kind.Camera);
                    if (item == null)
                        errorCode = ErrorCodes.UnknownCamera;
                }
                if (errorCode == ErrorCodes.NoError && !CommChannelHelper.CheckUserRights(item, "BookmarkAdd"))
                    errorCode = ErrorCodes.BookmarkAddUserRights;
                // All validation ends here; nothing below runs unless parameters, camera and the
                // add right all passed.
                if (errorCode != ErrorCodes.NoError)
                    return errorCode;
                string name = bookmarkParams.Name;
                string description = bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Description)
                    ? bookmarkParams.Description
                    : string.Empty;
                // The trigger time defaults to the current UTC time. Start and end default to the
                // server's pre and post times around it: with a pre time of 5 s and a post time of
                // 10 s, trigger T gives start T−5 s and end T+10 s.
                DateTime time = bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Time)
                    ? bookmarkParams.Time
                    : DateTime.UtcNow;
                DateTime startTime = bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.StartTime)
                    ? bookmarkParams.StartTime
                    : time.Subtract(ManagementService.Instance.ServerOptions.BookmarkPreTime);
                DateTime endTime = bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.EndTime)
                    ? bookmarkParams.EndTime
                    : time.Add(ManagementService.Instance.ServerOptions.BookmarkPostTime);
                // A reference supplied by the caller is used as is; otherwise the service
                // generates a new one for this camera.
                string reference = bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Reference)
                    ? bookmarkParams.Reference
                    : BookmarkService.Instance.BookmarkGetNewReference(item.FQID, true).Reference;
                Bookmark bookmark = BookmarkService.Instance.BookmarkCreate(item.FQID, startTime, time, endTime, reference, name, description);
                // A null result from BookmarkCreate is reported as a configuration error and
                // leaves the command unchanged.
                if (bookmark == null)
                    errorCode = ErrorCodes.CommonConfigurationError;
                if (errorCode == ErrorCodes.NoError)
                {
                    // The new bookmark's object id goes back as the read-only BookmarkId
                    // parameter, and the full bookmark goes back as the command's single item.
                    tCommand
                        .GetDictionary(Command.ParamsType.ReadOnlyParameters)
                        .Add("BookmarkId", bookmark.BookmarkFQID.ObjectId.ToString());

                    tCommand.Items = new List<SerializableItem>
                        {
                            SerializableBookmark.GetItem(ConvertToBookmarkEntry(bookmark))
                        };
                }
            }
            catch (DRARIVELException drarivelEx) when (drarivelEx.Message.StartsWith("VMO62001") || drarivelEx.Message.StartsWith("VMO62002"))
            {
                // Service exceptions whose message starts with one of the listed codes become
                // InvalidCommand; any other exception becomes CommonServerError.
                Log.Instance.LogError(drarivelEx, "MetaChannel.ProcessCommandCreateBookmark");
                errorCode = ErrorCodes.InvalidCommand;
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "MetaChannel.ProcessCommandCreateBookmark");
                errorCode = ErrorCodes.CommonServerError;
            }
            return errorCode;
        }

        /// <summary>
        /// Changes an existing bookmark after checking the edit right on its camera. Only the
        /// fields present in the command are overwritten.
        /// </summary>
        public ErrorCodes ProcessCommandUpdateBookmark(Command tCommand, string tChannelID,
            IInputResponse iResponse)
        {
            ErrorCodes errorCode = ErrorCodes.NoError;
            try
            {
                BookmarkParams bookmarkParams = new BookmarkParams(tCommand, 0x1fff);
                // Each check below overwrites the code, so the last failing one wins: a disabled
                // feature beats a CameraId in the request, which beats a missing BookmarkId.
                if (!bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.BookmarkId))
                    errorCode = ErrorCodes.InvalidParam;
                // A request that carries CameraId is rejected; UpdateBookmarkFromParams never
                // changes the bookmark's device.
                if (bookmarkParams.CheckForMask(Portable.VideoChannel.Params.BookmarkParamsHelper.ParamMask.CameraId))
                    errorCode = ErrorCodes.InvalidCommand;
                if (!ServerFeaturesFlags.BookmarksEnabled())
                    errorCode = ErrorCodes.ServerFeatureDisabled;
                if (errorCode == ErrorCodes.NoError)
                {
                    Bookmark bookmark = GetBookmark(bookmarkParams);
                    if (bookmark == null)
                        errorCode = ErrorCodes.UnknownBookmark;
                    else
                    {
                        // The right is checked on the bookmark's camera as it appears in this
                        // user's configuration.
                        Item deviceItem = _userContext.UserContext.Configuration.GetItem(bookmark.GetDeviceItem().FQID.ObjectId, Kind.Camera);
                        if (!CommChannelHelper.CheckUserRights(deviceItem, "BookmarkEdit"))
                            errorCode = ErrorCodes.BookmarkEditUserRights;
                        else
                        {
                            UpdateBookmarkFromParams(bookmark, bookmarkParams);
                            // A null result from BookmarkUpdate counts as a configuration error.
                            if (BookmarkService.Instance.BookmarkUpdate(bookmark) == null)
                                errorCode = ErrorCodes.CommonConfigurationError;
                        }
                    }
                }
            }
            catch (DRARIVELException drarivelEx) when (drarivelEx.Message.StartsWith("VMO62001"))
            {
                Log.Instance.LogError(drarivelEx, "MetaChannel.ProcessCommandUpdateBookmark");
                errorCode = ErrorCodes.InvalidCommand;
            }
            catch (DRARIVELException drarivelEx) when (drarivelEx.Message.StartsWith("VMO61008"))
            {
                // A service exception with this message prefix is reported as a missing edit right
                // rather than a server error.
                Log.Instance.LogError(drarivelEx, "MetaChannel.ProcessCommandUpdateBookmark");
                errorCode = ErrorCodes.BookmarkEditUserRights;
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "MetaChannel.ProcessCommandUpdateBookmark");
                errorCode = ErrorCodes.CommonServerError;
            }
            return errorCode;
        }

        /// <summary>
        /// Deletes a bookmark after checking the delete right on its camera.
        /// </summary>
        public ErrorCodes ProcessCommandDeleteBookmark(Command tCommand, string tChannelID,
            IInputResponse iResponse)
        {
            ErrorCodes errorCode = ErrorCodes.NoError;
            BookmarkParams bookmarkParams = new BookmarkParams(tCommand, 0x1fff);
            if (!bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.BookmarkId))
                errorCode = ErrorCodes.InvalidParam;
            if (errorCode == ErrorCodes.NoError)
            {
                Bookmark bookmark = GetBookmark(bookmarkParams);
                if (bookmark == null)
                    errorCode = ErrorCodes.UnknownBookmark;
                else
                {
                    Item deviceItem = _userContext.UserContext.Configuration.GetItem(bookmark.GetDeviceItem().FQID.ObjectId, Kind.Camera);
                    if (!CommChannelHelper.CheckUserRights(deviceItem, "BookmarkDelete"))
                        errorCode = ErrorCodes.BookmarkDeleteUserRights;
                    else
                    {
                        try
                        {
                            // Only the delete call is guarded; a failure there is logged and
                            // returned as CommonServerError.
                            Log.Instance.LogTrace("ProcessCommandDeleteBookmark.ProcessCommandDeleteBookmark, Deleting bookmark with ID {BookmarkId}", bookmarkParams.BookmarkId);
                            BookmarkService.Instance.BookmarkDelete(bookmark);
                        }
                        catch (Exception ex)
                        {
                            Log.Instance.LogError(ex, "ProcessCommandDeleteBookmark.ProcessCommandDeleteBookmark");
                            errorCode = ErrorCodes.CommonServerError;
                        }
                    }

                }
            }
            // Marks the command for logging on every path, including failed validation and unknown
            // bookmarks.
            tCommand.LogCommand = true;
            return errorCode;
        }

        /// <summary>
        /// Returns one bookmark by id, or a list found by searching from a bookmark or over a time
        /// span.
        /// </summary>
        public ErrorCodes ProcessCommandGetBookmarks(Command tCommand, string tChannelID,
            IInputResponse iResponse)
        {
            ErrorCodes errorCode = ErrorCodes.NoError;
            try
            {
                BookmarkParams bookmarkParams = new BookmarkParams(tCommand, 0x1fff);

                if (!ServerFeaturesFlags.BookmarksEnabled())
                    errorCode = ErrorCodes.ServerFeatureDisabled;
                // Either Count or BookmarkId must be present; a Count that is given must not be
                // negative.
                if (errorCode == ErrorCodes.NoError && !bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Count) && !bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.BookmarkId))
                    errorCode = ErrorCodes.InvalidParam;
                if (errorCode == ErrorCodes.NoError && bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Count) && bookmarkParams.Count < 0)
                    errorCode = ErrorCodes.InvalidCommand;
                if (errorCode == ErrorCodes.NoError)
                {
                    // BookmarkId without Count fetches that bookmark alone. Any request with Count
                    // goes to SearchBookmarks, which searches relative to the bookmark when
                    // BookmarkId is also set.
                    if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.BookmarkId) && !bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Count))
                    {
                        Bookmark bookmark = GetBookmark(bookmarkParams);
                        if (bookmark == null)
                            errorCode = ErrorCodes.UnknownBookmark;
                        else
                        {
                            tCommand.Items = new List<SerializableItem>
                            {
                                SerializableBookmark.GetItem(ConvertToBookmarkEntry(bookmark))
                            };
                        }
                    }
                    else
                    {
                        Bookmark[] bookmarks = SearchBookmarks(bookmarkParams);
                        // The search results are reversed before conversion, so the command lists
                        // them in the opposite order from the service.
                        tCommand.Items = SerializableBookmark.GetItems(Enumerable.Reverse(bookmarks).Select(ConvertToBookmarkEntry));
                    }
                }
            }
            catch (DRARIVELException drarivelEx) when (drarivelEx.Message.StartsWith("VMO62001"))
            {
                Log.Instance.LogError(drarivelEx, "MetaChannel.ProcessCommandGetBookmarks");
                errorCode = ErrorCodes.InvalidCommand;
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "MetaChannel.ProcessCommandGetBookmarks");
                errorCode = ErrorCodes.CommonServerError;
            }
            return errorCode;
        }

        /// <summary>
        /// Checks that the user may bookmark the camera, then returns the server's pre and post
        /// times and a fresh reference without creating a bookmark.
        /// </summary>
        public ErrorCodes ProcessCommandRequestBookmarkCreation(Command tCommand, string tChannelID,
            IInputResponse iResponse)
        {
            ErrorCodes errorCode = ErrorCodes.NoError;
            try
            {
                BookmarkParams bookmarkParams = new BookmarkParams(tCommand, 0x1fff);
                
                if (!ServerFeaturesFlags.BookmarksEnabled())
                {
                    errorCode = ErrorCodes.ServerFeatureDisabled;
                }
                // This check runs after the feature check and overwrites its code, so a missing
                // CameraId is reported even when the feature is disabled.
                if (!bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.CameraId))
                    errorCode = ErrorCodes.InvalidParam;
                Item item = null;
                if (errorCode == ErrorCodes.NoError)
                {
                    Guid camera = bookmarkParams.CameraId;
                    item = _userContext.UserContext.Configuration.GetItem(camera, Kind.Camera);
                    if (item == null)
                        errorCode = ErrorCodes.UnknownCamera;
                    else
                    {
                        // VMS server security concerns where malicious characters are not filtered away on demand
                        item.Name = item.Name.SanitizedCustom("<>\'", '_');
                    }
                }
                if (errorCode == ErrorCodes.NoError && !CommChannelHelper.CheckUserRights(item, "BookmarkAdd"))
                    errorCode = ErrorCodes.BookmarkAddUserRights;
                if (errorCode == ErrorCodes.NoError)
                {
                    // The times go back as strings of total seconds; for example, a pre time of 3
                    // s is sent as "3".
                    TimeSpan beforeTime = ManagementService.Instance.ServerOptions.BookmarkPreTime;
                    TimeSpan afterTime = ManagementService.Instance.ServerOptions.BookmarkPostTime;
                    // The reference is generated for this camera, so the client can attach it to
                    // the bookmark it creates later.
                    string referenceId = BookmarkService.Instance.BookmarkGetNewReference(item.FQID, true).Reference;
                    
                    // provide extra parameters in return for meta data stream data bookmark
                    tCommand.GetDictionary(Command.ParamsType.ReadOnlyParameters).Add("BeforeTime", beforeTime.TotalSeconds.ToString());
                    tCommand.GetDictionary(Command.ParamsType.ReadOnlyParameters).Add("AfterTime", afterTime.TotalSeconds.ToString());
                    tCommand.GetDictionary(Command.ParamsType.ReadOnlyParameters).Add("Reference", referenceId);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "MetaChannel.ProcessCommandRequestBookmarkCreation");
                errorCode = ErrorCodes.CommonServerError;
            }
            return errorCode;
        }

        #region Helper methods

        /// <summary>
        /// Fetches a bookmark by id through the user's context; callers treat null as an unknown
        /// bookmark.
        /// </summary>
        private Bookmark GetBookmark(BookmarkParams bookmarkParams)
        {
            return BookmarkService.Instance.BookmarkGet(_userContext.UserContext, bookmarkParams.BookmarkId);
        }

        /// <summary>
        /// Builds the camera, own-bookmark and keyword filters, then runs one of two searches: from
        /// a given bookmark, or over a time span.
        /// </summary>
        private Bookmark[] SearchBookmarks(BookmarkParams bookmarkParams)
        {
            FQID[] cameraFQIDs = null;
            if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.SearchCameraIds))
            {
                // SearchCameraIds is a comma-separated id list, and each id is resolved to its
                // camera FQID in the user's configuration.
                cameraFQIDs = bookmarkParams.SearchCameraIds.ToGuids(',').Select(id => _userContext.UserContext.Configuration.GetItem(id, Kind.Camera)).Select(cam => cam.FQID).ToArray();
            }

            string[] headers = null;
            if (bookmarkParams.MyBookmarks)
            {
                // For MyBookmarks the header filter holds the fully qualified user name of the
                // first valid login setting, or a single null entry if there is none.
                headers = new []{_userContext.UserContext.ValidLoginSettings().FirstOrDefault()?.FullyQualifiedUserName};
            }

            string keyword = null;
            if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.Keyword))
            {
                keyword = bookmarkParams.Keyword;
            }

            // With BookmarkId set, the span runs from that bookmark's start to a limit. The limit
            // is StartTime, or EndTime if it is earlier, or EndTime alone, or DateTime.MinValue if
            // neither is given.
            if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.BookmarkId))
            {
                DateTime endTime = DateTime.MinValue;
                if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.StartTime))
                {
                    endTime = bookmarkParams.StartTime;
                    if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.EndTime) && bookmarkParams.EndTime < endTime)
                        endTime = bookmarkParams.EndTime;
                }
                else if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.EndTime))
                {
                    endTime = bookmarkParams.EndTime;
                }

                Bookmark startBookmark = GetBookmark(bookmarkParams);
                DateTime startTime = startBookmark.TimeBegin;
                // For example, a bookmark starting at 12:00 with StartTime 11:00 and EndTime 10:30
                // gives a limit of 10:30 and a span of −1.5 h. That is −5,400,000 ms, passed as
                // −5,400,000,000.
                TimeSpan diffTime = endTime - startTime;

                const int MircoSecond = 1000;
                // The cast drops any fraction of a millisecond before the value is scaled to
                // microseconds.
                long differenceInTicks = (long)diffTime.TotalMilliseconds * MircoSecond;

                return BookmarkService.Instance.BookmarkSearchFromBookmark(_userContext.UserContext, bookmarkParams.BookmarkId, differenceInTicks,
                    bookmarkParams.Count, mediaDeviceTypes, cameraFQIDs, headers, keyword);
            }

            // Without a bookmark, StartTime sets the later bound and EndTime the earlier one; the
            // defaults are now and DateTime.MinValue.
            DateTime startTimeField = DateTime.MinValue;
            DateTime endTimeField = DateTime.UtcNow;

            if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.StartTime))
            {
                endTimeField = bookmarkParams.StartTime;
            }

            if (bookmarkParams.CheckForMask(BookmarkParamsHelper.ParamMask.EndTime))
            {
                startTimeField = bookmarkParams.EndTime;
            }


            // The server will allow you to search a period with the latest bookmark first
            // and oldest last but then always does the search the other way around
            // so this is a patch to hide the need to know the internal behaviour of the search
            if (endTimeField < startTimeField)
            {
                var tempTime = endTimeField;
                endTimeField = startTimeField;     // latest time field holds the end timepoint of the period
                startTimeField = tempTime;         // oldest time hold the start timepoint of the period
            }

            // After the swap, endTimeField is the later time, so this span is zero or negative.
            // For example, StartTime 10:00 and EndTime 09:00 need no swap and give −3,600,000 ms,
            // sent as −3,600,000,000 counted back from 10:00.
            TimeSpan timeDifSpan = startTimeField - endTimeField;

            long timeDif = (long)timeDifSpan.TotalMilliseconds;

            // With no bounds at all, the span runs from now back to DateTime.MinValue, which is
            // roughly −6.4e16 after scaling and still within the range of long.
            long timeDifInTicks = timeDif * MicroSecond;

            return BookmarkService.Instance.BookmarkSearchTime(
                _userContext.UserContext,
                endTimeField,
                timeDifInTicks,
                bookmarkParams.Count,
                mediaDeviceTypes,
                cameraFQIDs, 
                headers,
                keyword);
        }

        /// <summary>
        /// Copies the bookmark into the portable entry, with Header mapped to Name. RelatedDevice
        /// is set only when the bookmark yields a device item, as its id, name and resolved item
        /// type.
        /// </summary>
        private IBookmarkEntry ConvertToBookmarkEntry(Bookmark bookmark)
        {
            var bookmarkEntry = new BookmarkEntry
                                    {
                                        Id = bookmark.BookmarkFQID.ObjectId,
                                        Description = bookmark.Description,
                                        Name = bookmark.Header,
                                        Reference = bookmark.Reference,
                                        TimeBegin = bookmark.TimeBegin,
                                        TimeEnd = bookmark.TimeEnd,
                                        TimeTrigged = bookmark.TimeTrigged,
                                        User = bookmark.User
                                    };

            Item deviceItem = bookmark.GetDeviceItem();
            if (deviceItem != null)
                bookmarkEntry.RelatedDevice =
                    (deviceItem.FQID.ObjectId, deviceItem.Name, deviceItem.ResolveItemType());
            
            return bookmarkEntry;
        }

        /// <summary>
        /// Copies only the fields whose mask bit is set, mapping Name to Header and Time to
        /// TimeTrigged; fields absent from the command keep their stored values.
        /// </summary>
        private void UpdateBookmarkFromParams(Bookmark to, BookmarkParams from)
        {
            if (from.CheckForMask(BookmarkParamsHelper.ParamMask.Name))
                to.Header = from.Name;
            if (from.CheckForMask(BookmarkParamsHelper.ParamMask.Description))
                to.Description = from.Description;
            if (from.CheckForMask(BookmarkParamsHelper.ParamMask.StartTime))
                to.TimeBegin = from.StartTime;
            if (from.CheckForMask(BookmarkParamsHelper.ParamMask.Time))
                to.TimeTrigged = from.Time;
            if (from.CheckForMask(BookmarkParamsHelper.ParamMask.EndTime))
                to.TimeEnd = from.EndTime;
        }
        #endregion
        /// <summary>
        /// With no check flags set, this returns true. If any rights lookup throws, the error is
        /// logged and false is returned.
        /// </summary>
        public static bool AuthorizedBookmarks(Item item,
            bool checkAdd = false,
            bool checkDelete = false,
            bool checkEdit = false,
            bool checkRead = false)
        {
            // Starts as true and ANDs in each requested right, so every requested right must read
            // exactly "Yes". With no flags set, a null item also passes, because none of its
            // members are read.
            bool result = true;
            try
            {
                if (checkAdd)
                    result &= item.Authorization["BookmarkAdd"] == "Yes";
                if (checkDelete)
                    result &= item.Authorization["BookmarkDelete"] == "Yes";
                if (checkEdit)
                    result &= item.Authorization["BookmarkEdit"] == "Yes";
                if (checkRead)
                    result &= item.Authorization["BookmarkView"] == "Yes";
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "CommChannelBookmark.AuthorizedBookmarks(item, checkAdd, checkDelete, checkEdit, checkRead)");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Looks up the camera in the given user's configuration. A lookup that throws is logged
        /// and gives false, and an unknown camera with any flag set fails inside the item overload.
        /// </summary>
        public static bool AuthorizedBookmarks(Guid cameraId, UserContext userContext,
            bool checkAdd = false,
            bool checkDelete = false,
            bool checkEdit = false,
            bool checkRead = false)
        {
            bool result = false;
            try
            {
                Item cameraItem = userContext.Configuration.GetItem(cameraId, Kind.Camera);
                result = AuthorizedBookmarks(cameraItem, checkAdd, checkDelete, checkEdit, checkRead);
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "CommChannelBookmark.AuthorizedBookmarks(cameraId, userContext, checkAdd, checkDelete, checkEdit, checkRead)");
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as one camera passes every requested check; a null or empty list
        /// gives false.
        /// </summary>
        public static bool AuthorizedBookmarks(IEnumerable<Guid> cameraIds, UserContext userContext,
            bool checkAdd = false,
            bool checkDelete = false,
            bool checkEdit = false,
            bool checkRead = false)
        {
            bool result = false;
            if (cameraIds != null)
            {
                foreach (Guid cameraId in cameraIds)
                {
                    result = AuthorizedBookmarks(cameraId, userContext, checkAdd, checkDelete, checkEdit, checkRead);
                    if (result)
                        break;
                }
            }
            return result;
        }
    }
}
