using System;

namespace VideoOS.UI.Common.WPF.Timeline.Events
{
    /// <summary>
    /// Event args for the various marker events of the <see cref="TimelineControl"/>.
    /// </summary>
    public class MarkerEventArgs : EventArgs
    {
        public object MarkerTag { get; set; }

        public MarkerEventArgs(object markerTag)
        {
            MarkerTag = markerTag;
        }
    }
}
