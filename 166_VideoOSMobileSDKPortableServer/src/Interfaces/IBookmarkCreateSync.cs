using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Handle bookmarks create
    /// </summary>
    public interface IBookmarkCreateSync
    {
        /// <summary>
        /// Create bookmark
        /// </summary>
        /// <param name="bookmarkParams">Parameters for bookmark</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for the create bookmark request</returns>
        BaseCommandResponse CreateBookmark(BookmarkParams bookmarkParams, TimeSpan timeout);
    }
}
