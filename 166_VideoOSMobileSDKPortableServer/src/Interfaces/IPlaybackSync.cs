using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IPlaybackSync
    {
        /// <summary>
        /// Command for changing playback.
        /// </summary>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>BaseCommandResponse.</returns>
        BaseCommandResponse ChangePlayback(PlaybackParams playbackParams, TimeSpan timeout);
    }
}
