/*
 * Answers bookmark searches for offline devices by reading each device's Bookmarks.xml from its
 * offline source bank into one in-memory list sorted by trigger time, then scanning that list
 * forward or backward from a start time or from a given bookmark. Both public search methods lead
 * into QueryBookmarks. Under _accessLock, it loads any device not yet cached (FillCache,
 * LoadBookmarks, ReadBookmark), re-sorts with BookmarkComparer when bookmarks were added, and
 * tests each entry with a BookmarkFilter. The DeviceRemoved handler takes the same lock to drop a
 * device's bookmarks and its loaded mark, so a later search that includes the device reads its
 * file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Shared.ServerAPI;
using Bookmark = VideoOS.Common.Proxy.Server.WCF.Bookmark;
using MediaDeviceType = VideoOS.Shared.ServerAPI.MediaDeviceType;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class BookmarkExportReader
    {
        /// <summary>
        /// Supplies the server configuration used to list cameras and resolve offline devices, and
        /// the OfflineManager whose DeviceRemoved event this reader subscribes to.
        /// </summary>
        private readonly IControllerManager _controllerManager;

        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        // A lock object to protect access to _cache and _loadedDevices.
        private readonly object _accessLock = new object();

        // The cache of bookmarks sorted by time. The last bookmark has the latest time.
        private readonly List<Bookmark> _cache = new List<Bookmark>();

        // The set of devices already loaded into the cache\_cache.
        private readonly HashSet<Guid> _loadedDevices = new HashSet<Guid>();

        public BookmarkExportReader(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            // Subscribing here means a removed device's bookmarks are purged from the cache even
            // between searches.
            _controllerManager.ApplicationController.OfflineManager.DeviceRemoved += OfflineManager_DeviceRemoved;
        }

        /// <summary>
        /// Searches relative to an existing bookmark. QueryBookmarks finds fromBookmarkId in the
        /// cache, takes its TimeTrigged as the window anchor and skips the anchor itself. If the id
        /// is not cached, the anchor stays DateTime.MinValue.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return QueryBookmarks(optDeviceIds, fromBookmarkId, DateTime.MinValue, timeLimit, countLimit, optUsers,
                optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }

        /// <summary>
        /// Searches relative to a point in time. Passing Guid.Empty makes QueryBookmarks skip the
        /// bookmark lookup, so the window is anchored on time.
        /// </summary>
        public Bookmark[] BookmarkSearchTime(DateTime time, TimeSpan timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr,
            bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return QueryBookmarks(optDeviceIds, Guid.Empty, time, timeLimit, countLimit, optUsers,
                optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);
        }

        /// <summary>
        /// A non-negative timeLimit scans forward from the anchor and keeps up to countLimit of the
        /// earliest matches. A negative one scans backward and keeps up to countLimit of the latest
        /// matches. Either way the returned array is ordered oldest first.
        /// </summary>
        private Bookmark[] QueryBookmarks(Guid[] optDeviceIds, Guid fromBookmarkId, DateTime time,
            TimeSpan timeLimit, int countLimit, string[] optUsers, string optSearchStr, bool searchHeader,
            bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            lock (_accessLock)
            {
                // Loading, sorting and scanning all happen under the lock, so the cache cannot be
                // re-sorted or purged while indexes into it are in use.
                var deviceIds = GetDeviceIds(optDeviceIds);
                FillCache(deviceIds);

                int startIndexFromFromBookmarkId = -1;

                // Adjust timeTrigged start and end time with timeLimit
                if (fromBookmarkId != Guid.Empty)
                {
                    // The index is looked up after FillCache has sorted the cache, so it stays
                    // valid for both scans below.
                    var index = _cache.FindIndex(0, x => x.Id == fromBookmarkId);
                    if (index != -1)
                    {
                        time = _cache[index].TimeTrigged;
                        startIndexFromFromBookmarkId = index;
                    }
                }

                DateTime escapeTime, newerTime;
                // Example: time 10:00 UTC with timeLimit +2h gives a window of 10:00 to 12:00, and
                // with -1h gives 09:00 to 10:00. IsCandidate treats both ends as inclusive.
                if (timeLimit >= TimeSpan.Zero)
                {
                    escapeTime = time.ToUniversalTime();
                    newerTime = escapeTime + timeLimit;
                }
                else
                {
                    escapeTime = time.ToUniversalTime() + timeLimit;
                    // The end of the window is the time converted to UTC, like the start.
                    newerTime = time.ToUniversalTime();
                }

                // Prepare filter
                var bookmarkFilter = new BookmarkFilter(optDeviceIds, escapeTime, newerTime, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter);

                // The filter gets the caller's optDeviceIds as passed, not the list from
                // GetDeviceIds, so a null or empty list leaves the device test in IsCandidate
                // open.
                var results = new List<Bookmark>();
                if (timeLimit >= TimeSpan.Zero)
                {
                    // Search forward in time.
                    int startIndex = 0;

                    // Start on the first newer bookmark
                    if (startIndexFromFromBookmarkId != -1)
                    {
                        // Starting one past the anchor excludes it. Bookmarks with the same
                        // TimeTrigged but an Id that sorts lower sit before it and are skipped
                        // too, while those sorting higher are included.
                        startIndex = startIndexFromFromBookmarkId + 1;
                    }

                    // The scan does not stop once past the window end. IsCandidate rejects those
                    // entries, and only countLimit ends the loop early.
                    for (int i = startIndex; i < _cache.Count; i++)
                    {
                        var bookmark = _cache[i];
                        if (bookmarkFilter.IsCandidate(bookmark))
                        {
                            results.Add(bookmark);
                        }

                        if (results.Count >= countLimit)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Search backward in time.
                    int startIndex = _cache.Count - 1;

                    // Stop (and start searching) before the newest one we had already found
                    if (startIndexFromFromBookmarkId != -1)
                    {
                        // Starting one before the anchor excludes it, mirroring the forward case.
                        startIndex = startIndexFromFromBookmarkId - 1;
                    }

                    for (int i = startIndex; i >= 0; i--)
                    {
                        var bookmark = _cache[i];
                        if (bookmarkFilter.IsCandidate(bookmark))
                        {
                            // Inserting at the front keeps the result oldest first even though
                            // this scan runs newest first.
                            results.Insert(0, bookmark);
                        }

                        if (results.Count >= countLimit)
                        {
                            break;
                        }
                    }
                }

                return results.ToArray();
            }
        }

        /// <summary>
        /// A null or empty list expands to the DeviceId of every camera in the server
        /// configuration; otherwise the caller's ids are used unchanged.
        /// </summary>
        private IEnumerable<Guid> GetDeviceIds(Guid[] optDeviceIds)
        {
            if (optDeviceIds == null || optDeviceIds.Count() == 0) // search every device, ie every camera
            {
                var deviceIds = new List<Guid>(); // ignore offline device id, should not have offline bookmarks from these
                var allCameras = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras;
                foreach (VideoOS.Shared.ServerAPI.Camera camera in allCameras)
                {
                    deviceIds.Add(camera.DeviceId);
                }
                return deviceIds;
            }
            else
            {
                return optDeviceIds;
            }
        }

        /// <summary>
        /// Loads each device at most once until a DeviceRemoved event clears its mark. A device is
        /// marked loaded even when LoadBookmarks throws, so a file that fails to parse is not
        /// reread on every search.
        /// </summary>
        private void FillCache(IEnumerable<Guid> deviceIds)
        {
            int nBeforeLoadBookmarks = _cache.Count;
            foreach (Guid deviceId in deviceIds)
            {
                if (_loadedDevices.Contains(deviceId))
                {
                    continue;
                }
                try
                {
                    // An exception partway through a file leaves the bookmarks read before it in
                    // the cache.
                    LoadBookmarks(deviceId);
                }
                catch (Exception ex)
                {
                    _logger.LogError("BookmarkExportReader.FillCache load error, deviceId={DeviceId} exception={Exception}",
                        deviceId, ex);
                }
                _loadedDevices.Add(deviceId); // we might not have managed to load the bookmarks successfully, but we'll try not again either way.
            }

            // Sort bookmarks by time only if bookmarks have been added since last sorting.
            if (nBeforeLoadBookmarks != _cache.Count)
            {
                // Comparing counts is enough because this method only adds entries. The sort
                // restores the time order that the index-based scans in QueryBookmarks rely on.
                _cache.Sort(new BookmarkComparer());
            }
        }

        /// <summary>
        /// Only a device that resolves to IOfflineDevice with a known offline source contributes
        /// bookmarks, read from Bookmarks.xml in the source's BankPath. A missing device, source or
        /// file adds nothing and raises no error. XML or value parse errors throw to FillCache.
        /// </summary>
        private void LoadBookmarks(Guid deviceId)
        {
            var offlineDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId) as IOfflineDevice;
            if (offlineDevice != null)
            {
                OfflineSourceInfo source = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                if (source != null)
                {
                    string filePath = "";
                    try
                    {
                        // Path.Combine throws on a null BankPath or invalid path characters; that
                        // case is treated as having no bookmarks.
                        filePath = Path.Combine(source.BankPath, "Bookmarks.xml");
                    }
                    catch
                    {
                        return;
                    }
                    if (!File.Exists(filePath))
                    {
                        return;
                    }

                    XmlReader reader = null;
                    try
                    {
                        reader = CreateXmlReader(filePath);
                        reader.MoveToContent();
                        reader.ReadToDescendant("Bookmarks");
                        // ReadToFollowing moves to the next Bookmark element wherever it lies. So
                        // when ReadBookmark returns null for an element missing an attribute, the
                        // loop resumes at the following one.
                        while (reader.ReadToFollowing("Bookmark"))
                        {
                            var bookmark = ReadBookmark(reader);
                            if (bookmark != null)
                            {
                                bookmark.DeviceId = deviceId; // in case the deviceId in the bookmark file is missing or not matching device directory
                                _cache.Add(bookmark);
                            }
                        }
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires the attributes id, deviceid, timebegin, timetrigged and timeend, each read with
        /// MoveToAttribute then ReadAttributeValue; any one missing gives null. A present but
        /// malformed Guid or date makes XmlConvert throw instead. All three times are read as UTC.
        /// </summary>
        private static Bookmark ReadBookmark(XmlReader reader)
        {
            var bookmark = new Bookmark();
            if (!reader.MoveToAttribute("id"))
            {
                return null;
            }

            if (!reader.ReadAttributeValue())
            {
                return null;
            }

            bookmark.Id = XmlConvert.ToGuid(reader.Value);

            if (!reader.MoveToAttribute("deviceid"))
            {
                return null;
            }

            if (!reader.ReadAttributeValue())
            {
                return null;
            }

            bookmark.DeviceId = XmlConvert.ToGuid(reader.Value);

            if (!reader.MoveToAttribute("timebegin"))
            {
                return null;
            }

            if (!reader.ReadAttributeValue())
            {
                return null;
            }

            bookmark.TimeBegin = XmlConvert.ToDateTime(reader.Value, XmlDateTimeSerializationMode.Utc);

            if (!reader.MoveToAttribute("timetrigged"))
            {
                return null;
            }

            if (!reader.ReadAttributeValue())
            {
                return null;
            }

            bookmark.TimeTrigged = XmlConvert.ToDateTime(reader.Value, XmlDateTimeSerializationMode.Utc);

            if (!reader.MoveToAttribute("timeend"))
            {
                return null;
            }

            if (!reader.ReadAttributeValue())
            {
                return null;
            }

            bookmark.TimeEnd = XmlConvert.ToDateTime(reader.Value, XmlDateTimeSerializationMode.Utc);

            // no more attributes now. remaining content in the element
            do
            {
                // The first pass sees the attribute's value node and matches nothing; Read then
                // steps into the element's content. Header, Description, Reference and User are
                // taken with ReadString, and other child elements are ignored.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Header":
                                bookmark.Header = reader.ReadString();
                                break;

                            case "Description":
                                bookmark.Description = reader.ReadString();
                                break;

                            case "Reference":
                                bookmark.Reference = reader.ReadString();
                                break;

                            case "User":
                                bookmark.User = reader.ReadString();
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals("Bookmark"))
                        {
                            return bookmark; // reached end of Bookmark element. So done
                        }
                        break;
                }
            } while (reader.Read());

            return null; // never here if well formed xml
        }

        /// <summary>
        /// Skipping whitespace, comments and processing instructions leaves mainly elements and
        /// text for ReadBookmark's node switch.
        /// </summary>
        private static XmlReader CreateXmlReader(string filePath)
        {
            var readerSettings = new XmlReaderSettings();
            readerSettings.IgnoreWhitespace = true;
            readerSettings.IgnoreComments = true;
            readerSettings.IgnoreProcessingInstructions = true;

            return XmlReader.Create(filePath, readerSettings);
        }

        private class BookmarkComparer : IComparer<Bookmark>
        {
            public int Compare(Bookmark x, Bookmark y) // x less than y gives negative values
            {
                // Orders by TimeTrigged, then by the ordinal order of the Id strings. This gives
                // distinct bookmarks a fixed order, so the sort is repeatable and the position of
                // a fromBookmarkId is stable between searches.
                int compTimes = DateTime.Compare(x.TimeTrigged, y.TimeTrigged);
                if (compTimes == 0)
                {
                    // last resort to always make unique order
                    return string.Compare(x.Id.ToString(), y.Id.ToString(), StringComparison.Ordinal);
                }

                return compTimes;
            }
        }

        private class BookmarkFilter
        {
            private readonly IEnumerable<Guid> _deviceIds;
            private readonly DateTime _startTime;
            private readonly DateTime _endTime;
            private readonly string[] _optUsers;
            private readonly string _optSearchStr;
            private readonly bool _searchHeader;
            private readonly bool _searchDescription;
            private readonly bool _searchReference;
            private readonly bool _searchUser;
            private readonly string _headerFilter;
            private readonly string _descriptionFilter;

            public BookmarkFilter(IEnumerable<Guid> deviceIds, DateTime startTime, DateTime endTime,
                string[] optUsers, string optSearchStr, bool searchHeader,
                bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
            {
                _deviceIds = deviceIds;
                _startTime = startTime;
                _endTime = endTime;
                _optUsers = optUsers;
                _optSearchStr = optSearchStr;
                _searchHeader = searchHeader;
                _searchDescription = searchDescription;
                _searchReference = searchReference;
                _searchUser = searchUser;
                _headerFilter = headerFilter;
                _descriptionFilter = descriptionFilter;
            }

            /// <summary>
            /// Every test must pass. TimeTrigged must lie inside the inclusive window. DeviceId
            /// must be in the device list and User in the user list, each test skipped when its
            /// list is null or empty. Then the header filter, description filter and search text
            /// must all match.
            /// </summary>
            public bool IsCandidate(Bookmark bookmark)
            {
                if (bookmark.TimeTrigged < _startTime)
                {
                    return false;
                }

                if (bookmark.TimeTrigged > _endTime)
                {
                    return false;
                }

                if (_deviceIds != null && (_deviceIds.Count() > 0) && !_deviceIds.Contains(bookmark.DeviceId))
                {
                    return false;
                }
                if (_optUsers != null && (_optUsers.Count() > 0) && !_optUsers.Contains(bookmark.User))
                {
                    return false;
                }

                // A missing Header or Description does not match its filter or search text.
                bool matchHeaderFilter = string.IsNullOrEmpty(_headerFilter) || (bookmark.Header != null && bookmark.Header.IndexOf(_headerFilter, StringComparison.OrdinalIgnoreCase) >= 0);
                bool matchDescriptionFilter = string.IsNullOrEmpty(_descriptionFilter) || (bookmark.Description != null && bookmark.Description.IndexOf(_descriptionFilter, StringComparison.OrdinalIgnoreCase) >= 0);
                // Search text matches when it is empty, or when any enabled field matches it.
                // Reference and User must equal it exactly, including case, while Header and
                // Description need only contain it, ignoring case. Example: "door" matches Header
                // "Front Door" when searchHeader is set, but matches User only if the user is
                // exactly "door".
                bool matchText = string.IsNullOrEmpty(_optSearchStr)
                    || (_searchReference && string.Equals(_optSearchStr, bookmark.Reference, StringComparison.Ordinal))
                    || (_searchUser && string.Equals(_optSearchStr, bookmark.User, StringComparison.Ordinal))
                    || (_searchHeader && bookmark.Header != null && (bookmark.Header.IndexOf(_optSearchStr, StringComparison.OrdinalIgnoreCase) >= 0))
                    || (_searchDescription && bookmark.Description != null && (bookmark.Description.IndexOf(_optSearchStr, StringComparison.OrdinalIgnoreCase) >= 0));

                return (matchHeaderFilter && matchDescriptionFilter && matchText);
            }
        }

        /// <summary>
        /// Takes _accessLock, so it does not overlap with a search that is running.
        /// </summary>
        private void OfflineManager_DeviceRemoved(object sender, DeviceEventArgs e)
        {
            // Clearing the loaded mark lets a later search reload the device. Removing entries one
            // at a time keeps the rest of the cache in sorted order, so no re-sort is needed.
            lock (_accessLock)
            {
                _loadedDevices.Remove(e.DeviceId);
                var bookmarksRemove = new List<Bookmark>();
                foreach (var bookmark in _cache)
                {
                    if (bookmark.DeviceId.Equals(e.DeviceId))
                    {
                        bookmarksRemove.Add(bookmark);
                    }
                }
                if (bookmarksRemove.Count > 0)
                {
                    foreach (var bookmark in bookmarksRemove)
                    {
                        _cache.Remove(bookmark);
                    }
                }
            }
        }
    }
}
