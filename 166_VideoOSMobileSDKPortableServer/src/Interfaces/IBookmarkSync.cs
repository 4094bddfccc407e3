using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Handle bookmarks
    /// </summary>
    public interface IBookmarkSync : IBookmarkCreateSync
    {
        /// <summary>
        /// Update bookmark
        /// </summary>
        /// <param name="bookmarkParams">Parameters for bookmark</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status of update bookmark request</returns>
        BaseCommandResponse UpdateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout);

        /// <summary>
        /// Delete bookmark
        /// </summary>
        /// <param name="bookmarkParams">Parameters for bookmark</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for the delete bookmark request</returns>
        BaseCommandResponse DeleteBookmark(BookmarkParams bookmarkParams, TimeSpan timeout);
    }
}
