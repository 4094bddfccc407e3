/*
 * Event data naming one playback navigation step: first, last, next, previous, or a jump to the
 * next or previous sequence.
 */
using System;

namespace VideoOS.UI.Common.WPF.Timeline.Events
{
    public class PlaybackNavigationEventArgs : EventArgs
    {
        public enum PlaybackNavigationType { First, PreviousSequence, Previous, Next, NextSequence, Last };

        public PlaybackNavigationType PlaybackNavigation { get; set; }

        public PlaybackNavigationEventArgs(PlaybackNavigationType playbackNavigation)
        {
            PlaybackNavigation = playbackNavigation;
        }
    }
}
