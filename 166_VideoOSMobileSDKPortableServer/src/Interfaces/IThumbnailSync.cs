using System;

using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// The sync interface.
    /// </summary>
    public interface IThumbnailSync
    {
        /// <summary>
        /// Command for getting thumbnail.
        /// </summary>
        /// <param name="videoParams">Camera parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetThumbnailResponse.</returns>
        GetThumbnailResponse GetThumbnail(VideoParams videoParams, TimeSpan timeout);

        /// <summary>
        /// Command for getting thumbnail by time.
        /// </summary>
        /// <param name="videoParams">Camera parameters.</param>
        /// <param name="playbackParams">Playback parameters.</param>
        /// <param name="timeout">Break execution after timeout elapse.</param>
        /// <returns>GetThumbnailResponse.</returns>
        GetThumbnailResponse GetThumbnailByTime(VideoParams videoParams, PlaybackParams playbackParams, TimeSpan timeout);
    }
}
