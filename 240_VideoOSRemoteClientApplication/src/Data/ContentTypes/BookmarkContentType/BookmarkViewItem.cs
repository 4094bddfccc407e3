using System;
using System.Globalization;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.BookmarkContentType
{
    /// <summary>
    /// A camera view item that shows one bookmark (the bookmark edit sends one to a smart wall monitor): the bookmark's
    /// server and id, and whether only its still image is shown, are view item properties, so they travel with the
    /// serialized item. The content grid gives it no camera title bar settings of its own.
    /// </summary>
    public class BookmarkViewItem : CameraViewItem
    {
        private const string PROPERTY_BOOKMARK_SERVER_ID = "bookmarkserverid";
        private const string PROPERTY_BOOKMARK_ID = "bookmarkid";
        private const string PROPERTY_SHOW_STILL_IMAGE_ONLY = "showstillimageonly";

        public BookmarkViewItem(Guid serverId, Guid bookmarkId, bool showStillImageOnly)
            : base(Guid.NewGuid(), "Bookmark ViewItem")
        {
            SetProperty(PROPERTY_BOOKMARK_SERVER_ID, serverId.ToString(), false);
            SetProperty(PROPERTY_BOOKMARK_ID, bookmarkId.ToString(), false);
            SetProperty(PROPERTY_SHOW_STILL_IMAGE_ONLY, showStillImageOnly.ToString(CultureInfo.InvariantCulture), false);
        }
    }
}
