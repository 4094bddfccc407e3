/*
 * Serves bookmark reference, create, update, delete, get and search requests for the server
 * command service by turning each into a MarkedData call limited to the Bookmark marked-data type.
 * Device and bookmark ids travel to MarkedData as strings, and records come back as
 * MarkedDataDataContract objects that ConvertVmo2ScsBookmark maps into the service's Bookmark
 * type. Every public method shares one error path: the exception goes to a new
 * WcfWebServiceManagerExceptionHandler and is then rethrown, so callers still receive the original
 * exception.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Bookmark functions
    /// </summary>
    internal static class ServerCommandServiceBookmarkHandling
    {
        #region Bookmark

        /// <summary>
        /// Start a bookmark event.  Will initate creation of a database record insuring unique handling.
        /// </summary>
        public static BookmarkReference BookmarkGetNewReference(IGeminiRequestContext requestContext, Guid deviceId, bool live)
        {
            try
            {
                // Requests a reference for a single device, passed as a one-element array. Only
                // the Reference and Time of the result reach the caller.
                var markedData = MarkedData.QueryMarkedDataReference(requestContext, new[] { deviceId.ToString() }, live, MarkedDataDefinitions.MarkedDataTypes.Bookmark);
                var bookmarkReference = new BookmarkReference { Reference = markedData.Reference, Time = markedData.Time };
                return bookmarkReference;
            }
            catch (Exception e)
            {
                // throw; rethrows the original exception with its stack trace after the handler
                // has seen it. The same pattern repeats in every method here.
                WcfWebServiceManagerExceptionHandler exceptionManager = new WcfWebServiceManagerExceptionHandler();
                exceptionManager.HandleException(e);
                throw;
            }
        }
        /// <summary>
        /// Create a new Bookmark
        /// </summary>
        public static Bookmark BookmarkCreate(IGeminiRequestContext requestContext, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            try
            {
                // A fresh Guid becomes the bookmark id on every call, so repeating the same
                // request creates a second bookmark. The single device is passed as a one-element
                // array.
                var markedData = MarkedData.CreateMarkedData(
                    requestContext,
                    Guid.NewGuid().ToString(),
                    new[] { deviceId.ToString() },
                    reference,
                    header,
                    description,
                    (int)MarkedDataDefinitions.MarkedDataTypes.Bookmark,
                    timeBegin, timeTrigged, timeEnd, false, 0, 0, DateTime.MaxValue);
                return ConvertVmo2ScsBookmark(markedData);
            }
            catch (Exception e)
            {
                WcfWebServiceManagerExceptionHandler exceptionManager = new WcfWebServiceManagerExceptionHandler();
                exceptionManager.HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// Update a Bookmark
        /// </summary>
        public static Bookmark BookmarkUpdate(IGeminiRequestContext requestContext, Guid bookmarkId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            try
            {
                // Unlike create, the last argument here is DateTime.UtcNow rather than
                // DateTime.MaxValue. A null record from the update maps to a null bookmark.
                return ConvertVmo2ScsBookmark(MarkedData.UpdateMarkedData(requestContext, bookmarkId.ToString(), (int)MarkedDataDefinitions.MarkedDataTypes.Bookmark, null, reference, header, description, timeBegin, timeTrigged, timeEnd, false, 0, 0, DateTime.UtcNow));
            }
            catch (Exception e)
            {
                WcfWebServiceManagerExceptionHandler exceptionManager = new WcfWebServiceManagerExceptionHandler();
                exceptionManager.HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// Delete a Bookmark
        /// </summary>
        public static void BookmarkDelete(IGeminiRequestContext requestContext, Guid bookmarkId)
        {
            try
            {
                // Deletes by bookmark id, limited to the Bookmark type; nothing is returned.
                MarkedData.DeleteMarkedData(requestContext, bookmarkId.ToString(), MarkedDataDefinitions.MarkedDataTypes.Bookmark);
            }
            catch (Exception e)
            {
                WcfWebServiceManagerExceptionHandler exceptionManager = new WcfWebServiceManagerExceptionHandler();
                exceptionManager.HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// Get the Bookmark with the specified ID
        /// </summary>
        public static Bookmark BookmarkGet(IGeminiRequestContext requestContext, Guid bookmarkId)
        {
            try
            {
                // If the query yields null, the caller receives null rather than an exception from
                // the conversion.
                var mDataObj = MarkedData.QueryMarkedDataItem(requestContext, bookmarkId.ToString(), (int)MarkedDataDefinitions.MarkedDataTypes.Bookmark);
                return ConvertVmo2ScsBookmark(mDataObj);
            }
            catch (Exception e)
            {
                WcfWebServiceManagerExceptionHandler exceptionManager = new WcfWebServiceManagerExceptionHandler();
                exceptionManager.HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// See the documentation for <see cref="MarkedData.QueryBookmarksSearch(IGeminiRequestContext,DateTime,TimeSpan,int,Management.Common.DeviceType[],string[],string[],string,bool,bool,bool,bool,string,string,string)"/>
        /// </summary>
        public static Bookmark[] BookmarkSearch(IGeminiRequestContext requestContext, DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearch, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string optFromBookmarkId)
        {
            try
            {
                // Maps the service's device types onto the management device types. Values other
                // than camera, microphone and speaker are dropped, and a null array becomes an
                // empty one.
                var deviceTypes2 = new System.Collections.Generic.List<DeviceType>();
                if (deviceTypes != null)
                {
                    foreach (var deviceType in deviceTypes)
                    {
                        switch (deviceType)
                        {
                            case MediaDeviceType.Camera: deviceTypes2.Add(DeviceType.Camera); break;
                            case MediaDeviceType.Microphone: deviceTypes2.Add(DeviceType.Microphone); break;
                            case MediaDeviceType.Speaker: deviceTypes2.Add(DeviceType.Speaker); break;
                        }
                    }
                }
                // A null id list stays null rather than becoming an empty array.
                var optDeviceIdsString = optDeviceIds == null ? null : Array.ConvertAll(optDeviceIds, id => id.ToString());

                // timeLimit is in microseconds and one tick is 100 ns, so multiplying by 10 gives
                // ticks. For example, 5,000,000 µs becomes 50,000,000 ticks, which is five
                // seconds; a negative limit stays negative.
                var markedDatas = MarkedData.QueryBookmarksSearch(requestContext, time, TimeSpan.FromTicks(timeLimit.MicroSeconds * 10L), countLimit, deviceTypes2.ToArray(), optDeviceIdsString, optUsers, optSearch, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, optFromBookmarkId);

                var bookmarks = new System.Collections.Generic.List<Bookmark>();
                foreach (var markedData in markedDatas)
                    bookmarks.Add(ConvertVmo2ScsBookmark(markedData));

                // For a negative time limit, the order returned by the query is reversed before it
                // reaches the caller.
                if (timeLimit.MicroSeconds < 0)
                    bookmarks.Reverse();

                return bookmarks.ToArray();
            }
            catch (Exception e)
            {
                WcfWebServiceManagerExceptionHandler exceptionManager = new WcfWebServiceManagerExceptionHandler();
                exceptionManager.HandleException(e);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Maps one marked-data record to a Bookmark, and null maps to null. Id and the first
        /// device id must be valid Guid strings, and DeviceIds must hold at least one entry or
        /// First throws. Any further device ids are dropped.
        /// </summary>
        private static Bookmark ConvertVmo2ScsBookmark(MarkedDataDataContract markedData)
        {
            if (markedData == null)
                return null;
            return new Bookmark
            {
                Id = new Guid(markedData.Id),
                DeviceId = new Guid(System.Linq.Enumerable.First(markedData.DeviceIds)),
                User = markedData.UserName,
                Reference = markedData.Reference,
                Header = markedData.Header,
                Description = markedData.Description,
                TimeBegin = markedData.StartTime,
                TimeTrigged = markedData.TagTime,
                TimeEnd = markedData.EndTime
            };
        }
    }
}
