/*
 * Lets the user pick a from/to pair of date-times, each entered as a calendar date plus a time of
 * day, and shown in the zone held by TimeZone. The FromTime and ToTime setters convert an incoming
 * value into that zone and split it between the two pickers. The getters join the pickers again
 * and return local time. The Set and Cancel clicks are passed on as events, so a host can read the
 * two values when it is notified.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem.SelectIntervalComboBoxControl
{
    /// <summary>
    /// Interaction logic for FromToTimePicker.xaml
    /// </summary>
    public partial class FromToTimePicker : UserControl
    {
        internal FromToTimePicker()
        {
            InitializeComponent();
            // Until a host assigns TimeZone, every conversion goes from local time to local time.
            TimeZone = TimeZoneInfo.Local;
        }

        public event EventHandler SetButtonClickedEvent;
        public event EventHandler CancelButtonClickedEvent;

        public TimeZoneInfo TimeZone { get; set; }

        public DateTime FromTime
        {
            get
            {
                // MaxValue marks "no date selected", and in that case no time of day is added.
                DateTime selectedDateAndTime = _fromCalendar.SelectedDate ?? DateTime.MaxValue;
                if (selectedDateAndTime != DateTime.MaxValue)
                {
                    selectedDateAndTime = selectedDateAndTime.Add(_fromTime.Time);
                }

                // Picker values are read as times in TimeZone and turned back into local time for
                // callers.
                return TimeZoneInfo.ConvertTime(selectedDateAndTime, TimeZone, TimeZoneInfo.Local);
            }
            set
            {
                // For example, 14:30 on the 5th in TimeZone sets the calendar to the 5th at 00:00
                // and the time picker to 14:30.
                DateTime localTime = TimeZoneInfo.ConvertTime(value, TimeZone);
                _fromCalendar.SelectedDate = new DateTime(localTime.Year, localTime.Month, localTime.Day);
                _fromTime.Time = localTime.Subtract(_fromCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        public DateTime ToTime
        {
            get
            {
                DateTime selectedDateAndTime = _toCalendar.SelectedDate ?? DateTime.MaxValue;
                if (selectedDateAndTime != DateTime.MaxValue)
                {
                    selectedDateAndTime = selectedDateAndTime.Add(_toTime.Time);
                }

                return TimeZoneInfo.ConvertTime(selectedDateAndTime, TimeZone, TimeZoneInfo.Local);
            }
            set
            {
                // Same split as FromTime: the date goes to the calendar and the remaining time of
                // day goes to the time picker.
                DateTime localTime = TimeZoneInfo.ConvertTime(value, TimeZone);
                _toCalendar.SelectedDate = new DateTime(localTime.Year, localTime.Month, localTime.Day);
                _toTime.Time = localTime.Subtract(_toCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            if (SetButtonClickedEvent != null)
            {
                SetButtonClickedEvent(this, new EventArgs());
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (CancelButtonClickedEvent != null)
            {
                CancelButtonClickedEvent(this, new EventArgs());
            }
        }

        private void _fromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Taking and then releasing the mouse capture takes it away from the calendar after a
            // selection, so the next click reaches other controls.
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
