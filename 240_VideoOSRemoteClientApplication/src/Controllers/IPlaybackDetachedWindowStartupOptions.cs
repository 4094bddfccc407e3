using System;

using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

// Disable obsolete warnings
#pragma warning disable 612
#pragma warning disable 618

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Settings applied only when a detached playback window is first created.
    /// </summary>
    public interface IPlaybackDetachedWindowStartupOptions
    {
        /// <summary>
        /// When true, the detached window opens maximized.
        /// </summary>
        bool Maximize { get; set; }

        // Properties below are used when a detached window is created.
        // The SetSelected path is not used.
        DateTime? BrowseTime { get; set; }
        /// <summary>
        /// Both the selection mode and the interval describe the initial timeline selection, so set
        /// them together.
        /// </summary>
        TimelineSelectionModeType TimelineSelectionMode { get; set; }
        TimeInterval TimeInterval { get; set; }
    }
}
