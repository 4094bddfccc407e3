using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IPlaybackControllerSync : IPlaybackBaseSync
    {
        /// <summary>
        /// Command for requesting playback stream.
        /// </summary>
        /// <param name="videoParams">Video parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>RequestStreamResponsePlayback.</returns>
        RequestStreamResponsePlayback RequestPlaybackStream(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout);
    }
}
