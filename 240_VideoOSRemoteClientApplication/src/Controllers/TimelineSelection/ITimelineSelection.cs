/*
 * Contract for a timeline selection: a nullable interval, an on/off mode, and three events raised
 * when the interval or mode changes or a default interval is requested.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineSelection
{
    public interface ITimelineSelection
    {
        event EventHandler<TimelineSelectionIntervalChangeEventArgs> IntervalChangedEvent;
        event EventHandler<TimelineSelectionModeChangeEventArgs> ModeChangeEvent;
        event EventHandler ApplyDefaultIntervalEvent;

        [CanBeNull]
        TimeInterval Interval { get; set; }

        TimelineSelectionModeType Mode { get; set; }

        void ApplyDefaultInterval();
    }
}
