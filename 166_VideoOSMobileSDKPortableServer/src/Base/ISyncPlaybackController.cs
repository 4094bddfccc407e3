using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for Sync Playback with playback controll client-side
    /// </summary>
    public interface ISyncPlaybackController
    {
        /// <summary>
        /// Request a playback video stream from the server and start playing from that position
        /// </summary>
        PlaybackVideo RequestPlaybackStream(VideoParams videoParams, TimeSpan timeout, PlaybackParams playbackParams = null);

        /// <summary>
        /// Change the speed in playing back the selected frames
        /// </summary>
        bool ChangeSpeed(double speed, TimeSpan timeout);

        /// <summary>
        /// Change the playback position - or start playing back frames from the specified position
        /// </summary>
        bool GoToTime(DateTime utcTime, TimeSpan timeout);
    }

}
