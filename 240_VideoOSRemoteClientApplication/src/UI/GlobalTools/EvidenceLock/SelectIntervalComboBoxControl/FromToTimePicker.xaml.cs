/*
 * A from/to date and time picker whose two bindable properties, TimeIntervalBegin and
 * TimeIntervalEnd, are mirrored into a calendar and a time control for each end. Property changes
 * flow in through PropertyChanged and the FromTime and ToTime setters, which convert values to the
 * client's selected time zone for display. The getters convert the edited values back to local
 * time. Edits stay in the controls until the set button writes both values back. When
 * end-before-begin is disallowed, the set button is enabled only while the end lies after the
 * begin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl
{
    public partial class FromToTimePicker
    {
        public FromToTimePicker()
        {
            InitializeComponent();
        }
        
        public DateTime TimeIntervalBegin
        {
            get { return (DateTime)GetValue(TimeIntervalBeginProperty); }
            set { SetValue(TimeIntervalBeginProperty, value); }
        }
        /// <summary>
        /// Defaults to DateTime.MinValue and binds two-way, so a binding without an explicit mode
        /// still receives the chosen start.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalBeginProperty =
            DependencyProperty.Register("TimeIntervalBegin", typeof(DateTime), typeof(FromToTimePicker),
                                        new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));

        public DateTime TimeIntervalEnd
        {
            get { return (DateTime)GetValue(TimeIntervalEndProperty); }
            set { SetValue(TimeIntervalEndProperty, value); }
        }
        /// <summary>
        /// Defaults to DateTime.MaxValue and, like the begin property, binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalEndProperty =
            DependencyProperty.Register("TimeIntervalEnd", typeof(DateTime), typeof(FromToTimePicker),
                                        new FrameworkPropertyMetadata(DateTime.MaxValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));
        
        /// <summary>
        /// While this stays true, UpdateSetButtonEnabled leaves the set button alone. Only false
        /// makes its enabled state depend on the order of the two times.
        /// </summary>
        public bool IsSelectingEndTimeWhichIsBeforeBeginTimeAllowed { get; set; } = true;

        private DateTime FromTime
        {
            get
            {
                // An unselected date gives DateTime.MaxValue, and the time of day is added only
                // when a date other than MaxValue is selected.
                DateTime dateTime = _fromCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);

                if (dateTime != DateTime.MaxValue)
                {
                    dateTime = dateTime.Add(_fromTime.Time);
                }
                
                // We always work in the VMS time zone, so convert
                var localTimeZone = ClientControl.Instance.SelectedTimeZoneInfo;
                // The combined value is read as a time in the selected zone and returned as local
                // time, the reverse of the setter.
                var converted = TimeZoneInfo.ConvertTime(dateTime, localTimeZone, TimeZoneInfo.Local);

                return converted;
            }
            set
            {
                // We always display in the VMS time zone, so convert
                var localTimeZone = ClientControl.Instance.SelectedTimeZoneInfo;
                // Converts the incoming value into the selected zone and splits it. The date part
                // goes to the calendar and the remainder to the time control. For example, 14:30
                // on a given day becomes that day at midnight plus a 14:30 time span.
                var converted = TimeZoneInfo.ConvertTime(value, localTimeZone);

                _fromCalendar.SelectedDate = new DateTime(converted.Year, converted.Month, converted.Day);
                _fromTime.Time = converted.Subtract(_fromCalendar.SelectedDate.GetValueOrDefault());
                UpdateSetButtonEnabled();
            }
        }

        private DateTime ToTime 
        {
            get
            {
                // Same rules as FromTime, applied to the end of the interval.
                DateTime dateTime = _toCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (dateTime != DateTime.MaxValue)
                {
                    dateTime = dateTime.Add(_toTime.Time);
                }

                // We always work in the VMS time zone, so convert
                var localTimeZone = ClientControl.Instance.SelectedTimeZoneInfo;
                var converted = TimeZoneInfo.ConvertTime(dateTime, localTimeZone, TimeZoneInfo.Local);

                return converted;
            }
            set
            {
                // We always display in the VMS time zone, so convert
                var localTimeZone = ClientControl.Instance.SelectedTimeZoneInfo;
                var converted = TimeZoneInfo.ConvertTime(value, localTimeZone);

                // Splits the converted end value into a calendar date and a time of day, the same
                // way as FromTime.
                _toCalendar.SelectedDate = new DateTime(converted.Year, converted.Month, converted.Day);
                _toTime.Time = converted.Subtract(_toCalendar.SelectedDate.GetValueOrDefault());
                UpdateSetButtonEnabled();
            }
        }

        /// <summary>
        /// Handles changes to both dependency properties by pushing the new value into the matching
        /// calendar and time controls. This runs whenever a binding or SetCurrentValue changes
        /// either property.
        /// </summary>
        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FromToTimePicker t = (FromToTimePicker) d;
            if (e.Property == TimeIntervalBeginProperty)
            {
                t.FromTime = (DateTime) e.NewValue;
            }
            else if (e.Property == TimeIntervalEndProperty)
            {
                t.ToTime = (DateTime)e.NewValue;
            }
        }

        private void UpdateSetButtonEnabled()
        {
            if (!IsSelectingEndTimeWhichIsBeforeBeginTimeAllowed)
            {
                // Both getters are read here, so the comparison uses the converted local times.
                _setButton.IsEnabled = ToTime > FromTime;
            }
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue changes the values without replacing any binding on them. Each write
            // also runs PropertyChanged, which feeds the value back into the controls.
            SetCurrentValue(TimeIntervalBeginProperty, FromTime);
            SetCurrentValue(TimeIntervalEndProperty, ToTime);
        }
        
        /// <summary>
        /// After a date is picked, the set button's state is checked again.
        /// </summary>
        private void _fromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            CaptureMouse(); // Kludge to make update happen - the TimeIntervalBegin/End are not updated before you leave the control
            ReleaseMouseCapture();
            UpdateSetButtonEnabled();
        }

        private void _toCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            CaptureMouse(); // Kludge to make update happen - the TimeIntervalBegin/End are not updated before you leave the control
            ReleaseMouseCapture(); 
            UpdateSetButtonEnabled();
        }

        /// <summary>
        /// The time controls only refresh the set button; the new times are read when the set
        /// button is clicked.
        /// </summary>
        private void _fromTime_OnTimeChanged(object sender, EventArgs e)
        {
            UpdateSetButtonEnabled();
        }
        private void _toTime_OnTimeChanged(object sender, EventArgs e)
        {
            UpdateSetButtonEnabled();
        }
    }
}
