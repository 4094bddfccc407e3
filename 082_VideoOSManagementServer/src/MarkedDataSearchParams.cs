using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A bookmark search around a point in time: the text and fields searched, the users, at most
    /// CountLimit bookmarks within TimeLimit of CenterTime, after FromBookmarkId when paging.
    /// </summary>
    internal abstract class BookmarkSearchParameters
    {
        public DateTime CenterTime { get; set; }
        public TimeSpan TimeLimit { get; set; }
        public int CountLimit { get; set; }
        public string[] Users { get; set; }
        public string SearchString { get; set; }
        public bool SearchHeader { get; set; }
        public bool SearchDescription { get; set; }
        public bool SearchReference { get; set; }
        public bool SearchUser { get; set; }
        public string HeaderFilter { get; set; }
        public string DescriptionFilter { get; set; }
        public string FromBookmarkId { get; set; }
    }

    /// <summary>
    /// A bookmark search on the devices given.
    /// </summary>
    internal sealed class BookmarkSearchParametersDeviceFilter : BookmarkSearchParameters
    {
        public string[] DeviceIds { get; set; }
    }

    /// <summary>
    /// A bookmark search on all devices of the given types that the user's roles may read.
    /// </summary>
    internal sealed class BookmarkSearchParametersNoDeviceFilter : BookmarkSearchParameters
    {
        public DeviceType[] DeviceTypes { get; set; }
    }

    /// <summary>
    /// An evidence lock (marked data) search: devices, text and fields, users, time ranges, and a
    /// sorted page.
    /// </summary>
    internal sealed class MarkedDataSearchParams
    {
        public string[] DeviceIds { get; set; }
        public string SearchString { get; set; }
        public bool SearchHeader { get; set; }
        public bool SearchDescription { get; set; }
        public bool SearchReference { get; set; }
        public bool SearchUser { get; set; }
        public string HeaderFilter { get; set; }
        public string DescriptionFilter { get; set; }
        public string[] Users { get; set; }
        public DateTime CreatedFromTime { get; set; }
        public DateTime CreatedToTime { get; set; }
        public DateTime MarkedDataFromTime { get; set; }
        public DateTime MarkedDataToTime { get; set; }
        public DateTime TagTimeFromTime { get; set; }
        public DateTime TagTimeToTime { get; set; }
        public DateTime RetentionExpireFromTime { get; set; }
        public DateTime RetentionExpireToTime { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string SortOrder { get; set; }
        public bool SortAscending { get; set; }
        public MarkedDataDefinitions.MarkedDataTypes MarkedDataType { get; set; }
    }
}
