/*
 * A date-and-time picker exposing a two-way bindable Time. Its popup edits a local
 * DisplayedDateTime through a calendar and a time picker, and closing the popup writes the value
 * back to Time converted to UTC. Changes to Time flow the other way through TimePropertyChanged,
 * which converts to local time before updating DisplayedDateTime. The displayed text,
 * DateTimeString, is formatted in the time zone selected by the application's time zone manager.
 * The _updatingFromCode flag stops the calendar and time picker handlers from rebuilding
 * DisplayedDateTime while Popup_Opened loads them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using VideoOS.UI.Common.WPF;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    public partial class TimeSelectionControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The DateTime.Now default is evaluated once, when the static field is initialized, so
        /// every instance without a bound value shares that same moment.
        /// </summary>
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register(nameof(Time), typeof(DateTime), typeof(TimeSelectionControl),
                        new FrameworkPropertyMetadata(DateTime.Now,
                            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                            TimePropertyChanged));

        private DateTime _displayedDateTime;
        private bool _updatingFromCode;
        private bool _useSimpleModeStyle;
        /// <summary>
        /// Read once per instance when the control is constructed.
        /// </summary>
        private TimeZoneInfo _timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

        public TimeSelectionControl()
        {
            InitializeComponent();
            // Lets the control's own XAML bind to properties such as DateTimeString and
            // UseSimpleModeStyle.
            DataContext = this;
        }

        private static void TimePropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            if (!(instance is TimeSelectionControl timeSelectionControl))
            {
                return;
            }

            // ToLocalTime treats Utc and Unspecified values as UTC and leaves Local values
            // unchanged.
            var newTime = ((DateTime)e.NewValue).ToLocalTime();
            if (timeSelectionControl.DisplayedDateTime != newTime)
            {
                timeSelectionControl.DisplayedDateTime = newTime;
            }
        }

        public DateTime Time
        {
            get { return (DateTime)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        public DateTime DisplayedDateTime
        {
            get { return _displayedDateTime; }
            set
            {
                if (_displayedDateTime != value)
                {
                    _displayedDateTime = value;
                    FirePropertyChanged();
                    // DateTimeString is derived from DisplayedDateTime, so it needs its own
                    // notification.
                    FirePropertyChanged(nameof(DateTimeString));
                }
            }
        }

        public bool UseSimpleModeStyle
        {
            get { return _useSimpleModeStyle; }
            set
            {
                if (_useSimpleModeStyle != value)
                {
                    _useSimpleModeStyle = value;
                    FirePropertyChanged();
                }
            }

        }
        public string DateTimeString => DateTimeFormatter.ConvertAndFormat("G", _timeZone, DisplayedDateTime, false, false);

        private void UpdateDisplayedDateTime()
        {
            // Falls back to the current displayed date when the calendar has no selection. The
            // time of day comes from the picker, so a picker value of 14:30:05 gives that time on
            // the chosen day, and any fraction of a second is dropped.
            var date = calendar.SelectedDate ?? _displayedDateTime;
            var time = timePicker.Time;

            DisplayedDateTime = new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds, DateTimeKind.Local);
        }

        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updatingFromCode)
            {
                return;
            }

            UpdateDisplayedDateTime();
            calendar.CaptureMouse();
            calendar.ReleaseMouseCapture();
        }

        private void timePicker_TimeChanged(object sender, EventArgs e)
        {
            if (_updatingFromCode)
            {
                return;
            }
            UpdateDisplayedDateTime();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Mouse.Capture(null);
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            _updatingFromCode = true;

            var localDateTime = _displayedDateTime.ToLocalTime();
            // Time of day is found by subtracting local midnight of the same day, so 09:15:00
            // local becomes a TimeSpan of 9 hours 15 minutes.
            timePicker.Time = localDateTime.Subtract(new DateTime(localDateTime.Year, localDateTime.Month, localDateTime.Day));
            calendar.SelectedDate = localDateTime;
            calendar.DisplayDate = localDateTime;

            // Cleared before focus moves, so later user edits in the calendar or time picker
            // update DisplayedDateTime again.
            _updatingFromCode = false;
            timePicker.FocusOnHours();
        }

        private void Popup_Closed(object sender, EventArgs e)
        {
            // Setting Time triggers TimePropertyChanged, which converts the value back to local
            // time. Because DateTime equality compares ticks only, the round trip normally matches
            // and leaves DisplayedDateTime untouched.
            SetValue(TimeProperty, DisplayedDateTime.ToUniversalTime());
            timeSelectionControl.Focus();
        }

        private void Popup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape and Return release mouse capture just as the close button does.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                Mouse.Capture(null);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
