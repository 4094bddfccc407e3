/*
 * Holds a selection interval and an enabled/disabled mode, and raises an event for each change so
 * listeners can react. The interval is only exposed while the mode is enabled, and
 * ApplyDefaultInterval stores nothing: it only signals listeners to supply their own default.
 */
using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineSelection
{
    public class TimelineSelection : ITimelineSelection
    {
        public event EventHandler<TimelineSelectionIntervalChangeEventArgs> IntervalChangedEvent;
        public event EventHandler<TimelineSelectionModeChangeEventArgs> ModeChangeEvent;
        public event EventHandler ApplyDefaultIntervalEvent;

        private TimeInterval _interval;
        /// <summary>
        /// Starts disabled, so Interval reads null until Mode is set to enabled.
        /// </summary>
        private TimelineSelectionModeType _mode = TimelineSelectionModeType.TimelineSelectionModeDisabled;

        public TimelineSelection()
        {
        }

        [CanBeNull]
        public TimeInterval Interval
        {
            // The stored interval is kept while disabled, so switching back to enabled exposes it
            // again without setting it anew.
            get
            {
                if (Mode == TimelineSelectionModeType.TimelineSelectionModeEnabled)
                {
                    return _interval;
                }
                return null;
            }
            // Every assignment raises IntervalChangedEvent, even when the value is unchanged or
            // the mode is disabled.
            set
            {
                _interval = value;
                FireIntervalChanged(value);
            }
        }

        public TimelineSelectionModeType Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                // Only a real change raises ModeChangeEvent, so setting the same mode twice
                // notifies once.
                if (value != _mode)
                {
                    _mode = value;
                    FireModeChanged(value);
                }
            }
        }

        public void ApplyDefaultInterval()
        {
            FireApplyDefaultInterval();
        }

        private void FireIntervalChanged(TimeInterval interval)
        {
            IntervalChangedEvent?.Invoke(this, new TimelineSelectionIntervalChangeEventArgs(interval));
        }

        private void FireModeChanged(TimelineSelectionModeType mode)
        {
            ModeChangeEvent?.Invoke(this, new TimelineSelectionModeChangeEventArgs(mode));
        }

        private void FireApplyDefaultInterval()
        {
            ApplyDefaultIntervalEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
