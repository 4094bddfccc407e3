using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Playback
    /// </summary>
    public interface ISyncPlayback
    {
        /// <summary>
        /// Change the playback date/Time/Speed/Mode/Sequence
        /// </summary>
        bool ChangePlayback(PlaybackParams tPlaybackParams, System.TimeSpan timeout);
    }
}
