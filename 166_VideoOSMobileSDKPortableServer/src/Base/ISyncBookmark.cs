namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Bookmark
    /// </summary>
    public interface ISyncBookmark
    {
        /// <summary>
        /// Create a bookmark on the server
        /// </summary>
        bool CreateBookmark(VideoOS.Mobile.Portable.VideoChannel.Params.BookmarkParams bookmarkParams, System.TimeSpan timeout);
    }
}
