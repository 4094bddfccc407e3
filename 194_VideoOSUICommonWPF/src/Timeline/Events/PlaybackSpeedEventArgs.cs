/*
 * Event data carrying a playback speed as a double, which can be set after construction.
 */
using System;

namespace VideoOS.UI.Common.WPF.Timeline.Events
{
    public class PlaybackSpeedEventArgs : EventArgs
    {
        public double PlaybackSpeed { get; set; }

        public PlaybackSpeedEventArgs(double playbackSpeed)
        {
            PlaybackSpeed = playbackSpeed;
        }
    }
}
