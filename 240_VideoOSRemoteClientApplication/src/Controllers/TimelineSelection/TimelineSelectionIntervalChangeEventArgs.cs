/*
 * Carries the interval from TimelineSelection's Interval setter to IntervalChangedEvent handlers;
 * it may be null, since the setter forwards whatever value it receives.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineSelection
{
    public class TimelineSelectionIntervalChangeEventArgs : EventArgs
    {
        public TimelineSelectionIntervalChangeEventArgs(TimeInterval interval)
        {
            Interval = interval;
        }

        [CanBeNull]
        public TimeInterval Interval { get; }
    }
}
