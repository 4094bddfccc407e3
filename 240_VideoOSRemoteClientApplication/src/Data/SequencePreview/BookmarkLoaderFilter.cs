/*
 * Holds the fixed criteria for one bookmark query. BookmarkLoader clamps start times and spans
 * into the MinTime..MaxTime window. It passes the device ids, user names and search text on to the
 * server search unchanged.
 */
using System;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class BookmarkLoaderFilter : ISequenceLoaderFilter
    {
        public BookmarkLoaderFilter(DateTime minTime, DateTime maxTime, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            MinTime = minTime;
            MaxTime = maxTime;
            DeviceIds = optDeviceIds;
            Users = optUsers;
            SearchStr = optSearchStr;
        }

        public DateTime MinTime { get; private set; }
        public DateTime MaxTime { get; private set; }
        public Guid[] DeviceIds { get; private set; }
        public string[] Users { get; private set; }
        public string SearchStr { get; private set; }
    }
}
