using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IMulticameraPlaybackSync
    {
        /// <summary>
        /// Command for creating playback controller.
        /// </summary>
        /// <param name="videoParams">Camera parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>RequestPlaybackControllerResponse.</returns>
        RequestPlaybackControllerResponse CreatePlaybackController(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout);

        /// <summary>
        /// Command for changing multiple streams.
        /// </summary>
        /// <param name="playbackParams">Playback params.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ChangeMultipleStreams(PlaybackParams playbackParams, TimeSpan timeout);
    }
}
