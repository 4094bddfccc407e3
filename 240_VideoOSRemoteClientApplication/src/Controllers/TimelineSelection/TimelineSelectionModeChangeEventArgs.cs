/*
 * Carries the new mode to ModeChangeEvent handlers, raised only when TimelineSelection's Mode
 * actually changes.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineSelection
{
    public class TimelineSelectionModeChangeEventArgs : EventArgs
    {
        public TimelineSelectionModeChangeEventArgs(TimelineSelectionModeType timelineSelectionMode)
        {
            TimelineSelectionMode = timelineSelectionMode;
        }

        public TimelineSelectionModeType TimelineSelectionMode { get; }
    }
}
