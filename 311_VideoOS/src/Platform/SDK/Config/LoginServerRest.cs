/*
 * Serves bookmark operations for a REST server by forwarding them to one lazily created
 * BookmarkApiClient. The client's REST data models are converted into the WCF bookmark types that
 * callers receive. The client is built from LoginSettings taken from the user context at
 * construction and is guarded by a lock. LogoutService disposes it, so the first bookmark call
 * after a new login builds a new one. Search methods convert the microsecond time limit to a
 * TimeSpan and device types to resource names before calling the client, and the async variants
 * run the synchronous searches as started tasks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.BookmarkApi;
using VideoOS.Platform.SDK.Config.Shared;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// Takes its login and token handling from LoginServerOauth and overrides LogoutService and the
    /// bookmark operations.
    /// </summary>
    internal class LoginServerRest : LoginServerOauth
    {
        /// <summary>
        /// Created on first use by the BookmarkApiClient property and disposed by LogoutService.
        /// Both create and dispose it under _bookmarkClientLock.
        /// </summary>
        private BookmarkApiClient _bookmarkApiClient;
        private LoginSettings _loginSettings;
        private object _bookmarkClientLock = new object();

        public LoginServerRest(UserContext userContext, ISystemInfo systemInfo) :
            base(userContext, systemInfo)
        {
            // Settings are looked up once by server id, and a client created later reads these
            // same settings.
            _loginSettings = this.UserContext.GetLoginSettings(systemInfo.ServerId);
        }

        private BookmarkApiClient BookmarkApiClient
        {
            get
            {
                // The lock makes concurrent first calls create and initialize a single client
                // rather than two.
                lock (_bookmarkClientLock)
                {
                    if (_bookmarkApiClient == null)
                    {
                        _bookmarkApiClient = new BookmarkApiClient();
                        _bookmarkApiClient.Initialize(_loginSettings, ServerTrace.TraceServerCommunication);
                    }
                }
                return _bookmarkApiClient;
            }
        }

        internal override void LogoutService(Guid instanceGuid, string token)
        {
            // Disposing under the same lock keeps creation and teardown from overlapping. Setting
            // the field to null lets the property build a new client on the next call.
            lock (_bookmarkClientLock)
            {
                if (_bookmarkApiClient != null)
                {
                    _bookmarkApiClient.Dispose();
                    _bookmarkApiClient = null;
                }
            }

            base.LogoutService(instanceGuid, token);
        }

        public override IBookmarkReference BookmarkGetNewReference(Guid deviceId, bool live)
        {
            // The REST reply carries the time as a string, and DateTime.Parse throws
            // FormatException on text it cannot read.
            NewBookmarkReferenceDataModel newBookmarkReferenceDataModel = BookmarkApiClient.BookmarkGetNewReference(deviceId, live);

            return new global::VideoOS.Common.Proxy.Server.WCF.Net.BookmarkReference()
            {
                Reference = newBookmarkReferenceDataModel.reference,
                Time = DateTime.Parse(newBookmarkReferenceDataModel.time)
            };
        }

        public override Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(
            Guid fromBookmarkId,
            ITimeDuration timeLimit,
            int countLimit,
            IMediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr)
        {
            // The task is created cold and then started on the default scheduler, so the search
            // runs on a thread-pool thread. Any exception it throws is stored in the returned
            // task.
            var searchTask = new Task<IBookmark[]>(() => BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr));
            searchTask.Start();

            return searchTask;
        }

        public override Task<IBookmark[]> BookmarkSearchFromBookmarkAsync(
            Guid fromBookmarkId,
            ITimeDuration timeLimit,
            int countLimit,
            IMediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr,
            bool searchHeader,
            bool searchDescription,
            bool searchReference,
            bool searchUser,
            string headerFilter,
            string descriptionFilter)
        {
            // Works like the overload above but passes the caller's field flags and filters
            // through.
            var searchTask = new Task<IBookmark[]>(() => BookmarkSearchFromBookmark(fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter));
            searchTask.Start();

            return searchTask;
        }

        public override Task<IBookmark[]> BookmarkSearchTimeAsync(
            DateTime time,
            ITimeDuration timeLimit,
            int countLimit,
            IMediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr)
        {
            var searchTask = new Task<IBookmark[]>(() => BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr));
            searchTask.Start();

            return searchTask;
        }

        public override Task<IBookmark[]> BookmarkSearchTimeAsync(
            DateTime time,
            ITimeDuration timeLimit,
            int countLimit,
            IMediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr, 
            bool searchHeader, 
            bool searchDescription, 
            bool searchReference, 
            bool searchUser, 
            string headerFilter, 
            string descriptionFilter)
        {
            var searchTask = new Task<IBookmark[]>(() => BookmarkSearchTime(time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter));
            searchTask.Start();

            return searchTask;
        }


        public override void BookmarkDelete(Guid bookmarkId)
        {
            BookmarkApiClient.BookmarkDelete(bookmarkId);
        }

        public override IBookmark BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            return ConvertRestToWcfModel(BookmarkApiClient.BookmarkCreate(deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        public override IBookmark[] BookmarkSearchTime(DateTime time, ITimeDuration timeLimit, int countLimit,
                                                       IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds,
                                                       string[] optUsers,
                                                       string optSearchStr)
        {

            // timeLimit is in microseconds, and integer division by 1000 gives whole milliseconds.
            // For example, 3600000000 microseconds becomes 3600000 ms, one hour. This overload
            // searches header, description, reference and user, and sets no header or description
            // filter.
            BookmarkDataModel[] bookmarkDataModels = 
                BookmarkApiClient.BookmarkSearchTime(time, TimeSpan.FromMilliseconds(timeLimit.MicroSeconds/1000), countLimit, ConvertMediaToResources(deviceTypes), optDeviceIds, optUsers, optSearchStr, true, true, true, true, null, null);

            List<IBookmark> bookmarks = new List<IBookmark>();
            // Each REST model is converted in the order received, and an empty reply gives an
            // empty array.
            foreach (BookmarkDataModel bookmarkDataModel in bookmarkDataModels)
            {
                bookmarks.Add(ConvertRestToWcfModel(bookmarkDataModel));
            }
            return bookmarks.ToArray();
        }

        public override IBookmark[] BookmarkSearchTime(DateTime time, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // Passes the caller's field flags and filters on unchanged.
            BookmarkDataModel[] bookmarkDataModels =
                BookmarkApiClient.BookmarkSearchTime(time, TimeSpan.FromMilliseconds(timeLimit.MicroSeconds / 1000), countLimit, ConvertMediaToResources(deviceTypes), optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

            List<IBookmark> bookmarks = new List<IBookmark>();
            foreach (BookmarkDataModel bookmarkDataModel in bookmarkDataModels)
            {
                bookmarks.Add(ConvertRestToWcfModel(bookmarkDataModel));
            }
            return bookmarks.ToArray();
        }

        public override IBookmark BookmarkGet(Guid bookmarkId)
        {
            var bookmarkDataModel = BookmarkApiClient.BookmarkGet(bookmarkId);
            // A missing bookmark yields null rather than reaching the conversion.
            if (bookmarkDataModel == null)
            {
                return null;
            }

            return ConvertRestToWcfModel(bookmarkDataModel);
        }

        public override IBookmark BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, 
                                                 DateTime timeEnd, string reference, string header, string description)
        {
            // After the update, the bookmark is read back with BookmarkGet. The result therefore
            // reflects what the server stored, or is null if the server no longer finds it.
            BookmarkApiClient.BookmarkUpdate(bookmarkId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            return BookmarkGet(bookmarkId);
        }

        public override IBookmark[] BookmarkSearchFromBookmark(
            Guid fromBookmarkId,
            ITimeDuration timeLimit,
            int countLimit,
            IMediaDeviceType[] deviceTypes,
            Guid[] optDeviceIds,
            string[] optUsers,
            string optSearchStr)
        {

            // The REST client takes the starting bookmark id as a string. Everything else matches
            // the time search, with all four fields searched and no filters.
            BookmarkDataModel[] bookmarkDataModels =
                BookmarkApiClient.BookmarkSearchFromBookmark(fromBookmarkId.ToString(), TimeSpan.FromMilliseconds(timeLimit.MicroSeconds / 1000), countLimit, ConvertMediaToResources(deviceTypes), optDeviceIds, optUsers, optSearchStr, true, true, true, true, null, null);

            List<IBookmark> bookmarks = new List<IBookmark>();
            foreach (BookmarkDataModel bookmarkDataModel in bookmarkDataModels)
            {
                bookmarks.Add(ConvertRestToWcfModel(bookmarkDataModel));
            }
            return bookmarks.ToArray();

        }

        public override IBookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, ITimeDuration timeLimit, int countLimit, IMediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            BookmarkDataModel[] bookmarkDataModels =
                BookmarkApiClient.BookmarkSearchFromBookmark(fromBookmarkId.ToString(), TimeSpan.FromMilliseconds(timeLimit.MicroSeconds / 1000), countLimit, ConvertMediaToResources(deviceTypes), optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

            List<IBookmark> bookmarks = new List<IBookmark>();
            foreach (BookmarkDataModel bookmarkDataModel in bookmarkDataModels)
            {
                bookmarks.Add(ConvertRestToWcfModel(bookmarkDataModel));
            }
            return bookmarks.ToArray();
        }

        private static IBookmark ConvertRestToWcfModel(BookmarkDataModel bookmarkDataModel)
        {
            // The nullable times are unwrapped with .Value, which throws InvalidOperationException
            // if the reply left one out. The bookmark id comes from the model's self relation.
            return new global::VideoOS.Common.Proxy.Server.WCF.Net.Bookmark()
            {
                    DeviceId = bookmarkDataModel.devicePath.id,
                    TimeBegin = bookmarkDataModel.timeBegin.Value,
                    TimeEnd = bookmarkDataModel.timeEnd.Value,
                    Reference = bookmarkDataModel.reference,
                    Header = bookmarkDataModel.header,
                    Description = bookmarkDataModel.description,
                    TimeTrigged = bookmarkDataModel.timeTriggered.Value,
                    Id = bookmarkDataModel.relations.self.id,
                    User = bookmarkDataModel.user
            };
        }

        private static string[] ConvertMediaToResources(IMediaDeviceType[] mediaTypes)
        {
            List<string> resources = new List<string>();
            // Camera, microphone and speaker map to REST resource names, and any other value is
            // skipped. An array holding only other types therefore gives an empty resource list.
            foreach (IMediaDeviceType mediaType in mediaTypes)
            {
                switch (mediaType)
                {
                    case IMediaDeviceType.Camera:
                        resources.Add("cameras");
                        break;
                    case IMediaDeviceType.Microphone:
                        resources.Add("microphones");
                        break;
                    case IMediaDeviceType.Speaker:
                        resources.Add("speakers");
                        break;
                }
            }
            return resources.ToArray();
        }

    }
}
