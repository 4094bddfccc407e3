using System;

namespace VideoOS.Platform.SDK.UI.DirectX
{
    [Flags]
    internal enum HeaderOptions
    {
        /// <summary>
        /// The values are single bits that can be combined; no value 1 and no None are defined, so
        /// an empty set is just 0.
        /// </summary>
        ShowCameraName = 2,
        ShowPlaybackImageTimestamp = 4,
        ShowLiveEventOccurredSignal = 8,
        ShowLiveMotionOccurredSignal = 16,
        ShowImageIndicator = 32,
        ShowNewImageSignal = 64,
        ShowLiveIndicator = 128,
        // The image viewers' names for the header's frame timestamp, which the header text shows as the playback image timestamp.
        ShowTime = ShowPlaybackImageTimestamp,
        ShowVisibleTimeStamp = ShowPlaybackImageTimestamp
    }
}
