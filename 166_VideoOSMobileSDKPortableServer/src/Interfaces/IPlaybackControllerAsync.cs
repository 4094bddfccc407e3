using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The async interface.
    /// </summary>
    public interface IPlaybackControllerAsync : IPlaybackBaseAsync
    {
        /// <summary>
        /// Command for requesting playback stream.
        /// </summary>
        /// <param name="videoParams">Video parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="onSuccess">The on success action.</param>
        /// <param name="onFail">The on fail action.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult RequestPlaybackStream(VideoParams videoParams, PlaybackParams playbackParams = null,
            OnResponse<RequestStreamResponsePlayback> onSuccess = null,
            OnResponse<RequestStreamResponsePlayback> onFail = null);
    }
}
