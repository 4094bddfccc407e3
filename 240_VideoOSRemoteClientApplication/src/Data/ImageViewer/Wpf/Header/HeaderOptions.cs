using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    /// <summary>
    /// What the header of a video player shows; the values are single bits that combine.
    /// </summary>
    [Flags]
    public enum HeaderOptions
    {
        ShowCameraName = 2,
        ShowPlaybackImageTimestamp = 4,
        ShowLiveEventOccurredSignal = 8,
        ShowLiveMotionOccurredSignal = 16,
        ShowNewImageSignal = 32,
        ShowLiveIndicator = 64,
        // The image viewer's name for the frame timestamp, which the header text shows as the playback image timestamp.
        ShowFrameTimestamp = ShowPlaybackImageTimestamp
    }
}
