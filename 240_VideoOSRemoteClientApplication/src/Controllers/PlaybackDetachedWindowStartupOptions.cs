using System;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;


namespace VideoOS.RemoteClient.Application.Controllers
{
    public class PlaybackDetachedWindowStartupOptions : DetachedWindowStartupOptions, IPlaybackDetachedWindowStartupOptions
    {
        /// <summary>
        /// Time the panel should start with.
        /// </summary>
        public DateTime? BrowseTime { get; set; }
        
        /// <summary>
        /// Time interval to export
        /// </summary>
        public TimeInterval TimeInterval { get; set; }

        /// <summary>
        /// Defaults to disabled, so options built without setting this request no timeline
        /// selection.
        /// </summary>
        public TimelineSelectionModeType TimelineSelectionMode { get; set; } = TimelineSelectionModeType.TimelineSelectionModeDisabled;
    }
}
