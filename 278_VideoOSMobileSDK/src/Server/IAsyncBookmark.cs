using System;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Asynchronous message handling for sync bookmark commands. See IAsyncModeCallback for information about
    /// how to processes commands that is sent asyncronously.
    /// </summary>
    public interface IAsyncBookmark
    {
        /// <summary>
        /// Create a bookmark.
        /// </summary>
        /// <param name="bookmarkParams">Bookmark parameters.</param>
        /// <returns>IAsyncResult, can process with ProcessIAsyncResult.</returns>
        IAsyncResult CreateBookmark(BookmarkParams bookmarkParams);
    }
}
