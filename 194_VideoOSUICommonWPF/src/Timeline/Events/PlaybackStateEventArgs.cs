/*
 * Event data carrying a PlaybackState value, which handlers can read or replace after
 * construction.
 */
using System;

namespace VideoOS.UI.Common.WPF.Timeline.Events
{
    public class PlaybackStateEventArgs : EventArgs
    {
        public PlaybackState PlaybackState { get; set; }

        public PlaybackStateEventArgs(PlaybackState playbackState)
        {
            PlaybackState = playbackState;
        }
    }
}
