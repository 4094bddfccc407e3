using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IMulticameraPlaybackAsync
    {
        /// <summary>
        /// Command for creating playback controller.
        /// </summary>
        /// <param name="videoParams">Video parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult CreatePlaybackController(VideoParams videoParams, PlaybackParams playbackParams, 
            OnResponse<RequestPlaybackControllerResponse> onSuccess = null,
            OnResponse<RequestPlaybackControllerResponse> onFail = null);

        /// <summary>
        /// Command for changing multiple streams.
        /// </summary>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult ChangeMultipleStreams(PlaybackParams playbackParams,
            OnResponse<BaseCommandResponse> onSuccess = null, 
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
