using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.SelectIntervalComboBoxControl
{
    /// <summary>
    /// Interaction logic for FromToTimePicker.xaml
    /// </summary>
    public partial class FromToTimePicker : UserControl
    {
        internal FromToTimePicker()
        {
            InitializeComponent();
            TimeZone = TimeZoneInfo.Local;
        }

        /// <summary>
        /// Occurs after Set button has now been pressed
        /// </summary>
        public event EventHandler SetButtonClickedEvent;

        /// <summary>
        /// Occurs after Cancel button has now been pressed
        /// </summary>
        public event EventHandler CancelButtonClickedEvent;


        /// <summary>
        /// The Timezone, the searchTime DateTimes are considered to be in
        /// SearchTimes are allways in Local timeZone from within control, but timeZone can be changed to fit timeZone of the currently selected item
        /// </summary>
        public TimeZoneInfo TimeZone { get; set; }


        /// <summary>
        /// Get or Set time, converts to and from Local TimeZone
        /// </summary>
        public DateTime FromTime
        {
            get
            {
                // An empty calendar selection falls back to DateTime.MaxValue, and no time of day
                // is added to it, so the Add cannot overflow past the maximum.
                var t = _fromCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (t != DateTime.MaxValue)
                    t = t.Add(_fromTime.Time);
                // Converts the time read from the calendar and picker, taken to be in TimeZone,
                // into local time for callers.
                var converted = TimeZoneInfo.ConvertTime(t, TimeZone, TimeZoneInfo.Local);
                return converted;
            }
            set
            {
                // Converts the incoming value into TimeZone, so the calendar and picker show times
                // in that zone.
                var input = TimeZoneInfo.ConvertTime(value, TimeZone);
                _fromCalendar.SelectedDate = new DateTime(input.Year, input.Month, input.Day);
                // The time of day is the converted value minus its own midnight, e.g. 14:30 on a
                // given day gives a TimeSpan of 14:30:00.
                _fromTime.Time = input.Subtract(_fromCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Get or Set time, converts to and from Local TimeZone
        /// </summary>
        public DateTime ToTime
        {
            get
            {
                var t = _toCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (t != DateTime.MaxValue)
                    t = t.Add(_toTime.Time);
                var converted = TimeZoneInfo.ConvertTime(t, TimeZone, TimeZoneInfo.Local);
                return converted;
            }
            set
            {
                // Converts the incoming value into TimeZone before it is split into a date part
                // and a time-of-day part.
                var input = TimeZoneInfo.ConvertTime(value, TimeZone);
                _toCalendar.SelectedDate = new DateTime(input.Year, input.Month, input.Day);
                _toTime.Time = input.Subtract(_toCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            if (SetButtonClickedEvent != null)
                SetButtonClickedEvent(this, new EventArgs());
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (CancelButtonClickedEvent != null)
                CancelButtonClickedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Capturing and then releasing the mouse right away takes mouse capture away from the
        /// Calendar after a date is picked.
        /// </summary>
        private void _fromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            CaptureMouse();
            ReleaseMouseCapture();
        }

        private void _toCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            CaptureMouse();
            ReleaseMouseCapture();
        }
    }
}
