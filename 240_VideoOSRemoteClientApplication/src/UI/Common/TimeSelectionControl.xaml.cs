using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils.TimePicker;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Interaction logic for TimeSelectionControl.xaml
    /// </summary>
    public partial class TimeSelectionControl : System.Windows.Controls.UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Read once per instance; a later change of the selected time zone does not reach an
        /// existing control.
        /// </summary>
        private System.TimeZoneInfo _timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
        private DateTime _displayedDateTime;
        private bool _updatingFromCode;
        private bool _useSimpleModeStyle = false;

        /// <summary>
        /// Time property is stored as UTC to be be able to translate to the correct time of day to the user based on his/hers time location settings
        /// </summary>
        public static readonly DependencyProperty TimeProperty =
            DependencyProperty.Register("Time", typeof(DateTime), typeof(TimeSelectionControl), new FrameworkPropertyMetadata(DateTime.Now,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, TimePropertyChanged));

        private static void TimePropertyChanged(DependencyObject instance, DependencyPropertyChangedEventArgs e)
        {
            TimeSelectionControl tsc = instance as TimeSelectionControl;
            System.DateTime dt = (System.DateTime)e.NewValue;
            // ConvertTimeFromUtc throws for Local kind; SpecifyKind keeps the clock value and only
            // relabels it as UTC.
            if (dt.Kind == System.DateTimeKind.Local)
                dt = dt.ToUniversalTime();
            else if (dt.Kind != System.DateTimeKind.Utc)
                dt = System.DateTime.SpecifyKind(dt, System.DateTimeKind.Utc);
            System.DateTime vs = System.TimeZoneInfo.ConvertTimeFromUtc(dt, tsc._timeZone);
            // Skips the notifications when the converted value is unchanged.
            if (tsc.DisplayedDateTime != vs)
                tsc.DisplayedDateTime = vs;
        }
        /// <summary>
        /// The time is stored as UTC to be able to translate to the correct time of day based on user time location settings
        /// </summary>
        public DateTime Time
        {
            get { return (DateTime)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        /// <summary>
        /// Gets and sets displayedDateTime, which contains the time presented in the UI,
        /// thar is the result of translating Time(UTC) to the Time Location presentation.
        /// </summary>
        public DateTime DisplayedDateTime
        {
            get { return _displayedDateTime; }
            set
            {
                if (_displayedDateTime != value)
                {
                    _displayedDateTime = value;
                    FirePropertyChanged();

                    // This will force binding to fire changes.
                    FirePropertyChanged(nameof(DateTimeString));
                }
            }
        }

        /// <summary>
        ///  When set to true TimeSelectircontrol could use simple mode style
        /// </summary>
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

        /// <summary>
        /// Gets the DisplayedTime as a string.
        /// </summary>
        public string DateTimeString
        {
            get
            {
                // ConvertTimeToUtc needs a kind that matches _timeZone, hence Unspecified; the
                // formatter takes UTC plus the zone and converts back for display.
                System.DateTime dt = System.TimeZoneInfo.ConvertTimeToUtc(System.DateTime.SpecifyKind(_displayedDateTime, DateTimeKind.Unspecified), _timeZone);
                return VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat("G", _timeZone, dt, false, false);
            }
        }

        private void UpdateDisplayedDateTime()
        {
            // With no date selected, the date part of the current displayed value is kept.
            DateTime calendarDateTime = (calendar.SelectedDate != null) ? (DateTime)calendar.SelectedDate : DisplayedDateTime;
            TimeSpan timeSpan = timePicker.Time;
            // Milliseconds and any day count in the picker's TimeSpan are dropped; the kind stays
            // Unspecified because the value is in _timeZone, not UTC.
            DisplayedDateTime = new DateTime(calendarDateTime.Year, calendarDateTime.Month, calendarDateTime.Day,
                timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, DateTimeKind.Unspecified);
        }

        private void Calendar_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Popup_Opened sets the picker and the calendar; without this guard their change
            // events would rebuild DisplayedDateTime from a half-updated pair.
            if (_updatingFromCode)
                return;
            UpdateDisplayedDateTime();
            // Remove this if the control should be closed as soon as the mouse is let go!
            calendar.CaptureMouse();
            calendar.ReleaseMouseCapture();
        }

        private void timePicker_TimeChanged(object sender, EventArgs e)
        {
            if (_updatingFromCode)
                return;
            UpdateDisplayedDateTime();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // With StaysOpen false, releasing mouse capture closes the popup, and Popup_Closed
            // then writes Time.
            Mouse.Capture(null);
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            _updatingFromCode = true;
            // Time of day as the span since midnight of the displayed date.
            timePicker.Time = _displayedDateTime.Subtract(new DateTime(_displayedDateTime.Year, _displayedDateTime.Month, _displayedDateTime.Day));
            calendar.SelectedDate = _displayedDateTime;
            calendar.DisplayDate = _displayedDateTime;
            _updatingFromCode = false;
            timePicker.FocusOnHours();
        }
        private void Popup_Closed(object sender, EventArgs e)
        {
            // Time is written only when the popup closes; edits while it is open change only
            // DisplayedDateTime.
            DateTime vs = TimeZoneInfo.ConvertTimeToUtc(System.DateTime.SpecifyKind(_displayedDateTime, System.DateTimeKind.Unspecified), _timeZone);
            SetValue(TimeProperty, vs);
            timeSelectionControl.Focus();
        }

        /// <summary>
        /// Defines the constructor.
        /// </summary>
        public TimeSelectionControl()
        {
            InitializeComponent();
            // Needed by the XAML binding to DateTimeString; it also makes bindings set on this
            // control from outside resolve against the control rather than the parent's data.
            DataContext = this;
        }

        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// To fire a PropertyChanged event.
        /// </summary>
        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        private void Popup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape and Return close the popup like the X button and keep the chosen value.
            if (e.Key == Key.Escape || e.Key == Key.Return)
                Mouse.Capture(null);
        }
    }
}
