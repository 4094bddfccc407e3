using System;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Synchronous message handling for bookmark commands.
    /// </summary>
    public interface ISyncBookmark
    {
        /// <summary>
        /// Create a bookmark on the server.
        /// </summary>
        /// <param name="bookmarkParams">Bookmark parameters.</param>
        /// <param name="timeout">How long operation has to go.</param>
        /// <returns>Was it successful.</returns>
        bool CreateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout);
    }
}
