#region using statements

using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Playback stream request, plus speed and position changes for that stream.
    /// </summary>
    public interface IAsyncPlaybackController
    {
        System.IAsyncResult RequestPlaybackStream(VideoParams videoParams, PlaybackParams playbackParams = null, OnResponse onResponse = null);

        System.IAsyncResult ChangeSpeed(double speed, OnResponse onResponse = null);

        /// <param name="utcTime">DateTime.MinValue for going to start of recording; DateTime.MaxValue for going to live</param>
        System.IAsyncResult GoToTime(DateTime utcTime, OnResponse onResponse = null);
    }
}
