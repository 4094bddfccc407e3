using System;
using System.Windows.Controls;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.BookmarkContentType.UI {
    /// <summary>
    /// Interaction logic for BookmarkTimelineControl.xaml
    /// </summary>
    public partial class BookmarkTimelineControl : UserControl {
        /// <summary>
        /// Stays DateTime.MinValue until SetTimeEndPoints is called. With both ends equal,
        /// SetCurrentTime always fills the whole bar.
        /// </summary>
        private System.DateTime _startTime; // the starting time in the timeline scope, or the earliest timestamp in the current video.
        private System.DateTime _endTime; // the ending time in the timeline scope, or the latest timestamp in the current video.
        private System.TimeZoneInfo _timeZoneInfo = System.TimeZoneInfo.Local;

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkTimelineControl"/> class.
        /// </summary>
        public BookmarkTimelineControl() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the timeline endpoints.
        /// </summary>
        /// <param name="startTime">Start time.</param>
        /// <param name="endTime">End time.</param>
        public void SetTimeEndPoints(System.DateTime startTime, System.DateTime endTime) {
            // Equal endpoints are accepted. They make a zero-length scope, which SetCurrentTime
            // draws as a full bar.
            if (endTime < startTime) {
                throw new System.ArgumentException("End time cannot be earlier than start time.");
            }

            _startTime = startTime;
            _endTime = endTime;
        }

        /// <summary>
        /// Sets the current time which is displayed on the timeline.
        /// </summary>
        /// <param name="time">Time.</param>
        public void SetCurrentTime(System.DateTime time) {
            // The label is updated even when the bar cannot be scaled.
            this.TimeTextBlock.Text = DateTimeFormatter.ConvertAndFormat("T", this.TimeZone, time, true, false);
            // A zero-length scope would divide by zero, so it is drawn as complete instead.
            if (_endTime.Ticks - _startTime.Ticks > 0) {
                long timeLength = time.Ticks - _startTime.Ticks;
                long scopeLength = _endTime.Ticks - _startTime.Ticks;
                // Example: start 10:00, end 10:10, time 10:05 and a 200 px background give 0.5 *
                // 200 = 100 px. A time past the end gives more than the full width.
                double progress = (double)timeLength / (double)scopeLength;
                // ActualWidth is 0 before layout, so calls made before the control is arranged
                // leave the bar empty.
                progress *= this.ProgressBackgroundRectangle.ActualWidth;
                // Truncated to whole pixels. A time before the start gives negative progress,
                // which is clamped to 0.
                this.ProgressCompletedRectangle.Width = Math.Max((int)progress, 0);
            } else {
                this.ProgressCompletedRectangle.Width = this.ProgressBackgroundRectangle.ActualWidth;
            }
        }

        /// <summary>
        /// TimeZoneInfo for the device.
        /// </summary>
        public TimeZoneInfo TimeZone {
            get {
                return _timeZoneInfo;
            }
            set {
                // Only text formatted by later SetCurrentTime calls uses the new zone. The current
                // label is not refreshed.
                _timeZoneInfo = value;
            }
        }

        /// <summary>
        /// Hides the timeline.
        /// </summary>
        public void HideTimeline() {
            // Only the bar is collapsed; the time text stays visible.
            this.ProgressBackgroundRectangle.Visibility = System.Windows.Visibility.Collapsed;
            this.ProgressCompletedRectangle.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Unhides the timeline.
        /// </summary>
        public void UnhideTimeline() {
            this.ProgressBackgroundRectangle.Visibility = System.Windows.Visibility.Visible;
            this.ProgressCompletedRectangle.Visibility = System.Windows.Visibility.Visible;
        }
    }
}
