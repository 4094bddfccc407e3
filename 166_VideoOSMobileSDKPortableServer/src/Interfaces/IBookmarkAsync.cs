using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Handle bookmarks
    /// </summary>
    public interface IBookmarkAsync : IBookmarkCreateAsync
    {
        /// <summary>
        /// Update bookmark
        /// </summary>
        /// <param name="bookmarkParams">Parameters for bookmark</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult UpdateBookmark(BookmarkParams bookmarkParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Delete bookmark
        /// </summary>
        /// <param name="bookmarkParams">Parameters for bookmark</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult DeleteBookmark(BookmarkParams bookmarkParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }

    /// <summary>
    /// Handle bookmarks create
    /// </summary>
    public interface IBookmarkCreateAsync
    {
        /// <summary>
        /// Create bookmark
        /// </summary>
        /// <param name="bookmarkParams">Parameters for bookmark</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult CreateBookmark(BookmarkParams bookmarkParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
