/*
 * Holds the shared timeline state: the selection interval, the selection mode, the visible span
 * and the playback speed. Each setter raises its matching event synchronously. Mode, Span and
 * PlaybackSpeed ignore assignments of the current value, while Interval fires on every assignment.
 * ApplyDefaultInterval and the two span request methods store nothing and only raise events for
 * subscribers to act on. The Interval getter hides the stored interval unless the selection mode
 * is disabled.
 */
using System;
using VideoOS.RemoteClient.Application.Components;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;

namespace VideoOS.RemoteClient.Application.Controllers.TimelineState
{
    /// <summary>
    /// Carries the newly assigned interval, which may be null.
    /// </summary>
    public class TimelineSelectionIntervalChangeEventArgs : EventArgs
    {
        public TimelineSelectionIntervalChangeEventArgs([CanBeNull] TimeInterval interval)
        {
            Interval = interval;
        }

        [CanBeNull]
        public TimeInterval Interval { get; }
    }

    /// <summary>
    /// Carries the selection mode that was just set.
    /// </summary>
    public class TimelineSelectionModeChangeEventArgs : EventArgs
    {
        public TimelineSelectionModeChangeEventArgs(TimelineSelectionModeType timelineSelectionMode)
        {
            TimelineSelectionMode = timelineSelectionMode;
        }

        public TimelineSelectionModeType TimelineSelectionMode { get; }
    }

    /// <summary>
    /// Carries the new visible span of the timeline.
    /// </summary>
    public class TimelineSpanChangedEventArgs : EventArgs
    {
        public TimelineSpanChangedEventArgs(TimeSpan span)
        {
            Span = span;
        }

        public TimeSpan Span { get; }
    }

    public class TimelineState : ITimelineState
    {
        /// <summary>
        /// Kept even while another selection mode is active, so it reappears through Interval once
        /// the mode returns to disabled.
        /// </summary>
        private TimeInterval _interval;
        private TimelineSelectionModeType _mode = TimelineSelectionModeType.TimelineSelectionModeDisabled;
        /// <summary>
        /// Start values: a two-hour span and a playback speed of 1.0.
        /// </summary>
        private TimeSpan _span = DefaultSpan;
        private double _playbackSpeed = DefaultPlaybackSpeed;

        #region ITimelineState

        public event EventHandler<TimelineSelectionIntervalChangeEventArgs> IntervalChangedEvent;
        public event EventHandler<TimelineSelectionModeChangeEventArgs> ModeChangeEvent;
        public event EventHandler<TimelineSpanChangedEventArgs> SpanChangedEvent;
        public event EventHandler<TimelinePlaybackSpeedChangedEventArgs> PlaybackSpeedChangedEvent;
        public event EventHandler ApplyDefaultIntervalEvent;
        public event EventHandler RequestTimelineSpanIncreaseEvent;
        public event EventHandler RequestTimelineSpanDecreaseEvent;

        [CanBeNull]
        public TimeInterval Interval
        {
            // Returns null whenever Mode is anything other than TimelineSelectionModeDisabled,
            // even if an interval was assigned.
            get => Mode == TimelineSelectionModeType.TimelineSelectionModeDisabled ? _interval : null;
            set
            {
                // No equality check here, so assigning the same interval again still raises
                // IntervalChangedEvent.
                _interval = value;
                FireIntervalChanged(value);
            }
        }

        public TimelineSelectionModeType Mode
        {
            get => _mode;
            set
            {
                // An unchanged mode raises nothing.
                if (value == _mode)
                    return;

                _mode = value;
                FireModeChanged(value);
            }
        }

        public TimeSpan Span
        {
            get => _span;
            set
            {
                // TimeSpan equality is exact. Only a different tick count fires SpanChangedEvent.
                if (value == _span)
                    return;

                _span = value;
                FireSpanChanged(value);
            }
        }

        public double PlaybackSpeed
        {
            get => _playbackSpeed;
            set
            {
                // Exact double comparison. Assigning 1.0 while the speed is 1.0 fires nothing, but
                // any tiny difference fires.
                if (value == _playbackSpeed)
                    return;

                _playbackSpeed = value;
                FirePlaybackSpeedChanged(value);
            }
        }

        /// <summary>
        /// No interval is computed here. Subscribers decide what the default interval is.
        /// </summary>
        public void ApplyDefaultInterval()
        {
            FireApplyDefaultInterval();
        }

        /// <summary>
        /// Only a request. Span is not changed here, and a subscriber has to set it.
        /// </summary>
        public void RequestTimelineSpanIncrease()
        {
            FireRequestTimelineSpanIncrease();
        }

        public void RequestTimelineSpanDecrease()
        {
            FireRequestTimelineSpanDecrease();
        }

        #endregion ITimelineState

        /// <summary>
        /// Static defaults, also used to initialise the fields. DefaultSpan evaluates to 2 hours on
        /// each read.
        /// </summary>
        public static double DefaultPlaybackSpeed => 1d;

        public static TimeSpan DefaultSpan => TimeSpan.FromHours(2);

        #region Event firing

        /// <summary>
        /// Each Fire method creates its arguments and invokes the event only when it has
        /// subscribers.
        /// </summary>
        private void FireIntervalChanged(TimeInterval interval)
        {
            IntervalChangedEvent?.Invoke(this, new TimelineSelectionIntervalChangeEventArgs(interval));
        }

        private void FireModeChanged(TimelineSelectionModeType mode)
        {
            ModeChangeEvent?.Invoke(this, new TimelineSelectionModeChangeEventArgs(mode));
        }

        private void FireSpanChanged(TimeSpan span)
        {
            SpanChangedEvent?.Invoke(this, new TimelineSpanChangedEventArgs(span));
        }

        private void FirePlaybackSpeedChanged(double playbackSpeed)
        {
            PlaybackSpeedChangedEvent?.Invoke(this, new TimelinePlaybackSpeedChangedEventArgs(playbackSpeed));
        }

        private void FireApplyDefaultInterval()
        {
            ApplyDefaultIntervalEvent?.Invoke(this, EventArgs.Empty);
        }

        private void FireRequestTimelineSpanIncrease()
        {
            RequestTimelineSpanIncreaseEvent?.Invoke(this, EventArgs.Empty);
        }

        private void FireRequestTimelineSpanDecrease()
        {
            RequestTimelineSpanDecreaseEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion Event firing
    }
}
