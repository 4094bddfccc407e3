using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.Views.Controls
{
    /// <summary>
    /// Enum containing the possible values indicating how the FromToTimePicker was ended
    /// </summary>
    public enum FromToTimePickerResult
    {
        /// <summary>
        /// FromToTimePicker has not yet been ended
        /// </summary>
        None,
        /// <summary>
        /// The user left the FromToTimePicker with OK
        /// </summary>
        Set,
        /// <summary>
        /// The user left the FromToTimePicker with Cancel
        /// </summary>
        Cancel,
    }

    /// <summary>
    /// Interaction logic for FromToTimePicker.xaml
    /// </summary>
    public partial class FromToTimePicker : UserControl
    {
        /// <summary>
        /// Identifies the PickerResult dependency property.
        /// </summary>
        public static DependencyProperty PickerResultProperty = DependencyProperty.Register(
            "PickerResult",
            typeof(FromToTimePickerResult),
            typeof(FromToTimePicker),
            new PropertyMetadata(FromToTimePickerResult.None));

        /// <summary>
        /// Gets or sets a value indicating how the FromToTimePicker was finished
        /// </summary>
        public FromToTimePickerResult PickerResult
        {
            get { return (FromToTimePickerResult)GetValue(PickerResultProperty); }
            set { SetValue(PickerResultProperty, value); }
        }

        /// <summary>
        /// Identifies the TimeIntervalBegin dependency property.
        /// </summary>
        public static DependencyProperty TimeIntervalBeginProperty = DependencyProperty.Register(
            "TimeIntervalBegin",
            typeof(DateTime),
            typeof(FromToTimePicker),
            new PropertyMetadata(DateTime.MinValue, TimeIntervalBeginChanged));

        /// <summary>
        /// The picker converts a new value from local time into the selected time zone before
        /// setting its calendar and time fields.
        /// </summary>
        private static void TimeIntervalBeginChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            FromToTimePicker fromToTimePicker = dependencyObject as FromToTimePicker;
            if (fromToTimePicker != null)
            {
                fromToTimePicker.FromTime = (DateTime)dependencyPropertyChangedEventArgs.NewValue;
            }
        }

        /// <summary>
        /// Gets or sets the start time for the time interval for playback
        /// </summary>
        public DateTime TimeIntervalBegin
        {
            get { return (DateTime)GetValue(TimeIntervalBeginProperty); }
            set { SetValue(TimeIntervalBeginProperty, value); }
        }

        /// <summary>
        /// Identifies the TimeIntervalEnd dependency property.
        /// </summary>
        public static DependencyProperty TimeIntervalEndProperty = DependencyProperty.Register(
            "TimeIntervalEnd",
            typeof(DateTime),
            typeof(FromToTimePicker),
            new PropertyMetadata(DateTime.MaxValue, TimeIntervalEndChanged));

        private static void TimeIntervalEndChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            FromToTimePicker fromToTimePicker = dependencyObject as FromToTimePicker;
            if (fromToTimePicker != null)
            {
                fromToTimePicker.ToTime = (DateTime)dependencyPropertyChangedEventArgs.NewValue;
            }
        }

        /// <summary>
        /// Gets or sets the end time for the time interval for playback
        /// </summary>
        public DateTime TimeIntervalEnd
        {
            get { return (DateTime)GetValue(TimeIntervalEndProperty); }
            set { SetValue(TimeIntervalEndProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FromToTimePicker"/> class.
        /// </summary>
        public FromToTimePicker()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            // The time zone is read once at construction, so a later change to the selected zone
            // does not reach this picker unless TimeZone is set again.
            TimeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
        }        

        /// <summary>
        /// Gets or sets the time zone
        /// </summary>
        public TimeZoneInfo TimeZone { get; set; }

        /// <summary>
        /// Gets or sets the start time for the time interval for playback
        /// </summary>
        public DateTime FromTime
        {
            get
            {
                // With no date selected MaxValue is used and no time of day is added, since adding
                // to MaxValue would overflow.
                DateTime startTime = _fromCalendar.SelectedDate ?? DateTime.MaxValue;
                if (startTime != DateTime.MaxValue)
                {
                    startTime = startTime.Add(_fromTime.Time);    
                }

                // Convert from selected timezone to local timezone
                DateTime localStartTime = TimeZoneInfo.ConvertTime(startTime, TimeZone, TimeZoneInfo.Local);
                return localStartTime;
            }
            set
            {
                // Convert from local timezone to selected timezone
                DateTime localStartTime = TimeZoneInfo.ConvertTime(value, TimeZone);

                // The calendar holds only the date and the time picker holds the time of day; for
                // example 14:30 on 3 March is split into 3 March and 14:30:00.
                _fromCalendar.SelectedDate = new DateTime(localStartTime.Year, localStartTime.Month, localStartTime.Day);
                _fromTime.Time = localStartTime.Subtract(_fromCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Gets or sets the end time for the time interval for playback
        /// </summary>
        public DateTime ToTime
        {
            get
            {
                DateTime endTime = _toCalendar.SelectedDate ?? DateTime.MaxValue;
                if (endTime != DateTime.MaxValue)
                {
                    endTime = endTime.Add(_toTime.Time);
                }

                // Convert from selected timezone to local timezone
                DateTime localEndTime = TimeZoneInfo.ConvertTime(endTime, TimeZone, TimeZoneInfo.Local);
                return localEndTime;
            }
            set
            {
                // Convert from local timezone to selected timezone
                DateTime localEndTime = TimeZoneInfo.ConvertTime(value, TimeZone);

                _toCalendar.SelectedDate = new DateTime(localEndTime.Year, localEndTime.Month, localEndTime.Day);
                _toTime.Time = localEndTime.Subtract(_toCalendar.SelectedDate.GetValueOrDefault());
            }
        }  

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue keeps any binding on these properties in place, where a plain set
            // would replace it.
            SetCurrentValue(TimeIntervalBeginProperty, FromTime);
            SetCurrentValue(TimeIntervalEndProperty, ToTime);
            PickerResult = FromToTimePickerResult.Set;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            PickerResult = FromToTimePickerResult.Cancel;
        }

        private void _fromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Capturing and releasing the mouse takes away the capture the Calendar keeps after a
            // date is clicked, so the next click reaches other controls straight away.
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
