/*
 * Bundles a camera id, a bookmark moment and two optional intervals before and after that moment
 * into one value type, and the constructor sets all four fields in one call.
 */
using System;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    public struct AddBrowseBookmarksStruct
    {
        public Guid CameraId;
        public DateTime BookmarkTime;
        public TimeSpan? PreBookmarkInterval;
        public TimeSpan? PostBookmarkInterval;

        public AddBrowseBookmarksStruct(Guid cameraId, DateTime bookmarkTime, TimeSpan? preBookmarkInterval, TimeSpan? postBookmarkInterval)
        {
            CameraId = cameraId;
            BookmarkTime = bookmarkTime;
            PreBookmarkInterval = preBookmarkInterval;
            PostBookmarkInterval = postBookmarkInterval;
        }
    }
}
