/*
 * A popup picker with a calendar and a time field for each end of a range. FromTime and ToTime
 * return local time, while the calendar and time fields show values in the picker's TimeZone. The
 * setters convert local time into that zone and split it into a date and a time of day. The
 * getters join the two parts and convert back to local time. Clicks on Set and Cancel are passed
 * on as events, so the owner decides what to do with the range.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// Interaction logic for FromToTimePicker.xaml
    /// </summary>
    public partial class FromToTimePicker : UserControl
    {
        internal FromToTimePicker()
        {
            InitializeComponent();
            // Registers the control with the theme controller as soon as it is built.
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            // Defaults to local time, so no conversion happens until an owner assigns a zone.
            TimeZone = TimeZoneInfo.Local;
        }

        public event EventHandler SetButtonClickedEvent;
        public event EventHandler CancelButtonClickedEvent;

        public TimeZoneInfo TimeZone { get; set; }

        public DateTime FromTime
        {
            get
            {
                // With no date selected, MaxValue is passed through unconverted. Owners read it as
                // "no value".
                DateTime fromTime = _fromCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (fromTime != DateTime.MaxValue)
                {
                    fromTime = fromTime.Add(_fromTime.Time);
                }
                // Converts from the picker's zone to local. With the zone at UTC+2 and local time
                // at UTC+0, a picked 10:00 is returned as 08:00.
                DateTime convertedFromTime = fromTime == DateTime.MaxValue ? fromTime : TimeZoneInfo.ConvertTime(fromTime, TimeZone, TimeZoneInfo.Local);
                return convertedFromTime;
            }
            set
            {
                // Converts into the picker's zone, then splits the result: the calendar gets that
                // day's midnight and the time field gets the rest, so 14:30 becomes the day plus
                // 14:30.
                DateTime convertedFromTime = TimeZoneInfo.ConvertTime(value, TimeZone);
                _fromCalendar.SelectedDate = new DateTime(convertedFromTime.Year, convertedFromTime.Month, convertedFromTime.Day);
                _fromTime.Time = convertedFromTime.Subtract(_fromCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        public DateTime ToTime
        {
            get
            {
                DateTime toTime = _toCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (toTime != DateTime.MaxValue)
                {
                    toTime = toTime.Add(_toTime.Time);
                }
                DateTime convertedToTime = toTime == DateTime.MaxValue ? toTime : TimeZoneInfo.ConvertTime(toTime, TimeZone, TimeZoneInfo.Local);
                return convertedToTime;
            }
            set
            {
                DateTime convertedToTime = TimeZoneInfo.ConvertTime(value, TimeZone);
                _toCalendar.SelectedDate = new DateTime(convertedToTime.Year, convertedToTime.Month, convertedToTime.Day);
                // The time of day is the converted value minus the calendar's midnight.
                _toTime.Time = convertedToTime.Subtract(_toCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            if (SetButtonClickedEvent != null)
            {
                SetButtonClickedEvent.Invoke(this, new EventArgs());
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (CancelButtonClickedEvent != null)
            {
                CancelButtonClickedEvent.Invoke(this, new EventArgs());
            }
        }

        private void _fromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Release the mouse capture held by the calendar
            this.CaptureMouse();
            this.ReleaseMouseCapture();
        }

        private void _toCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Release the mouse capture held by the calendar
            this.CaptureMouse();
            this.ReleaseMouseCapture();
        }
    }
}
