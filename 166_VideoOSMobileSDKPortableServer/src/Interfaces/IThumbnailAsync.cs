using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IThumbnailAsync
    {
        /// <summary>
        /// Command for getting thumbnail.
        /// </summary>
        /// <param name="videoParams">Camera parameters.</param>
        /// <param name="onSuccess">Called when action is completed successfully.</param>
        /// <param name="onFail">Called when action is completed with some error.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetThumbnail(VideoParams videoParams, 
            OnResponse<GetThumbnailResponse> onSuccess = null,
            OnResponse<GetThumbnailResponse> onFail = null);

        /// <summary>
        /// Command for getting thumbnail by time.
        /// </summary>
        /// <param name="videoParams">Camera parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="onSuccess">Called when action is completed successfully.</param>
        /// <param name="onFail">Called when action is completed with some error.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult GetThumbnailByTime(VideoParams videoParams, PlaybackParams playbackParams,
            OnResponse<GetThumbnailResponse> onSuccess = null,
            OnResponse<GetThumbnailResponse> onFail = null);
    }
}
