/*
 * Exposes a playback channel's settable parameters, its playback controller and the UTC time it
 * was created.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IPlaybackChannel
    {
        PlaybackParams PlaybackParams { get; set; }

        IPlaybackController PlaybackController { get; }

        DateTime UtcDateTimeCreated { get; }
    }
}
