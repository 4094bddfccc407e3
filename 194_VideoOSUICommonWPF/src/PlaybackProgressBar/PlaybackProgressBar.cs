/*
 * A slider that maps a DateTime range onto its numeric range, in milliseconds from MinTime.
 * Maximum is MaxTime minus MinTime and Value is Time minus MinTime. For example, MinTime 10:00:00
 * and MaxTime 10:01:00 give Maximum 60000, Time 10:00:15 gives Value 15000, and moving the knob to
 * 30000 sets Time to 10:00:30. Changes to the time properties push into the slider, user moves
 * push back into Time, and the _updating flag keeps the two directions from feeding each other.
 * Markers are only stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VideoOS.UI.Common.WPF.PlaybackProgressBar
{
    /// <summary>
    /// A slider over the time span from MinTime to MaxTime: Time is the position of its knob, and Markers are the
    /// points of interest in the span. Dragging the knob raises TimeChangeByUserInitiated, then TimeChangeByUserCompleted.
    /// </summary>
    public class PlaybackProgressBar : Slider
    {
        public static readonly DependencyProperty MinTimeProperty = DependencyProperty.Register(
            nameof(MinTime), typeof(DateTime), typeof(PlaybackProgressBar), new PropertyMetadata(default(DateTime), (d, e) => ((PlaybackProgressBar)d).UpdateRange()));

        public static readonly DependencyProperty MaxTimeProperty = DependencyProperty.Register(
            nameof(MaxTime), typeof(DateTime), typeof(PlaybackProgressBar), new PropertyMetadata(default(DateTime), (d, e) => ((PlaybackProgressBar)d).UpdateRange()));

        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(
            nameof(Time), typeof(DateTime), typeof(PlaybackProgressBar), new FrameworkPropertyMetadata(default(DateTime), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PlaybackProgressBar)d).UpdateValue()));

        /// <summary>
        /// The default is a shared empty sequence, so Markers starts empty rather than null.
        /// </summary>
        public static readonly DependencyProperty MarkersProperty = DependencyProperty.Register(
            nameof(Markers), typeof(IEnumerable<PlaybackProgressBarMarker>), typeof(PlaybackProgressBar), new PropertyMetadata(Enumerable.Empty<PlaybackProgressBarMarker>()));

        /// <summary>
        /// True only while UpdateValue writes Value. Without it, a clamped Value would write a
        /// changed Time back: a Time before MinTime gives Value 0, which would reset Time to
        /// MinTime.
        /// </summary>
        private bool _updating;

        public event EventHandler TimeChangeByUserInitiated;

        public event EventHandler TimeChangeByUserCompleted;

        public PlaybackProgressBar()
        {
            // Zero matches an offset of zero milliseconds from MinTime.
            Minimum = 0;
        }

        public DateTime MinTime
        {
            get => (DateTime)GetValue(MinTimeProperty);
            set => SetValue(MinTimeProperty, value);
        }

        public DateTime MaxTime
        {
            get => (DateTime)GetValue(MaxTimeProperty);
            set => SetValue(MaxTimeProperty, value);
        }

        public DateTime Time
        {
            get => (DateTime)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public IEnumerable<PlaybackProgressBarMarker> Markers
        {
            // A null set through binding is read back as an empty sequence, so callers never see
            // null.
            get => (IEnumerable<PlaybackProgressBarMarker>)GetValue(MarkersProperty) ?? Enumerable.Empty<PlaybackProgressBarMarker>();
            set => SetValue(MarkersProperty, value);
        }

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            base.OnThumbDragStarted(e);
            // Raised only for knob drags. Clicks on the track or keyboard moves change Time
            // without these two events.
            TimeChangeByUserInitiated?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            base.OnThumbDragCompleted(e);
            TimeChangeByUserCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            if (!_updating)
            {
                // Any change of Value not made by UpdateValue becomes a Time, whatever caused it.
                Time = MinTime.AddMilliseconds(newValue);
            }
        }

        private void UpdateRange()
        {
            // A MaxTime earlier than MinTime gives a range of zero rather than a negative Maximum.
            Maximum = Math.Max(0, (MaxTime - MinTime).TotalMilliseconds);
            // Value must be recomputed because the offset of Time shifts whenever MinTime changes.
            UpdateValue();
        }

        private void UpdateValue()
        {
            _updating = true;
            // A Time before MinTime gives 0. A Time after MaxTime is left to the slider's own
            // limit on Value, and the guard keeps Time from being rewritten either way.
            Value = Math.Max(0, (Time - MinTime).TotalMilliseconds);
            _updating = false;
        }
    }
}
