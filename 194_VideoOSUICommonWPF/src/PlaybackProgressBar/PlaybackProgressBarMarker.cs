using System;

namespace VideoOS.UI.Common.WPF.PlaybackProgressBar
{
    /// <summary>
    /// A point in time marked on a playback progress bar, with the text its tooltip shows.
    /// </summary>
    public class PlaybackProgressBarMarker
    {
        public PlaybackProgressBarMarker(DateTime timestamp, string toolTip)
        {
            Timestamp = timestamp;
            ToolTip = toolTip;
        }

        public DateTime Timestamp { get; }

        public string ToolTip { get; }
    }
}
