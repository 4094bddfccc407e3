/*
 * Lets the user pick the timeline's span from a combo box and tells the owner when a span is
 * chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsArea.Controls
{
    /// <summary>
    /// The choice of the timeline's span among the available spans.
    /// </summary>
    public partial class SpanControl : UserControl
    {
        public event EventHandler SelectedSpanChanged;

        public SpanControl()
        {
            InitializeComponent();
        }

        public TimelineSpan SelectedSpan
        {
            // Null when nothing is selected or the item is not a TimelineSpan.
            get { return _spanComboBox.SelectedItem as TimelineSpan; }
            set { _spanComboBox.SelectedItem = value; }
        }

        public void SetTimelineSpans(List<TimelineSpan> timelineSpans, TimelineSpan selectedSpan)
        {
            // The items are set before the selection, so the selected span can be found among
            // them.
            _spanComboBox.ItemsSource = timelineSpans;
            SelectedSpan = selectedSpan;
        }

        private void _spanComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, such as after the items are replaced, raises no event, so handlers
            // may read SelectedSpan without a null check.
            if (SelectedSpan != null)
            {
                SelectedSpanChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
