/*
 * Lets the user pick a begin and an end moment, each as a calendar date plus a time of day, shown
 * in the client's selected time zone while the two bound properties hold local time. Setting
 * either dependency property, from a binding or from code, runs PropertyChanged, which converts
 * the value into the selected zone and splits it across the matching calendar and time control.
 * Pressing the set button reads both pairs of controls back, converts them to local time and
 * writes them to the properties, which in turn feeds the same moments back into the controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI.SelectIntervalComboBoxControl
{
    /// <summary>
    /// Interaction logic for FromToTimePicker.xaml
    /// </summary>
    public partial class FromToTimePicker : UserControl
    {
        /// <summary>
        /// Two-way by default so a plain binding receives the values pushed by the set button; the
        /// MinValue default does not run PropertyChanged, so the calendar stays unset until a value
        /// arrives.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalBeginProperty =
            DependencyProperty.Register("TimeIntervalBegin", typeof(DateTime), typeof(FromToTimePicker),
                new FrameworkPropertyMetadata(DateTime.MinValue,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));

        /// <summary>
        /// Defaults to MaxValue, an open end; as with the begin property, the default alone leaves
        /// the controls empty.
        /// </summary>
        public static readonly DependencyProperty TimeIntervalEndProperty =
            DependencyProperty.Register("TimeIntervalEnd", typeof(DateTime), typeof(FromToTimePicker),
                new FrameworkPropertyMetadata(DateTime.MaxValue,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));


        public FromToTimePicker()
        {
            InitializeComponent();

            // The zone is read once here, so a later change of the client's selected zone is not
            // picked up by an existing picker.
            TimeZone = ClientControl.Instance.SelectedTimeZoneInfo;
        }

        private TimeZoneInfo TimeZone { get; }

        public DateTime TimeIntervalBegin
        {
            get
            {
                return (DateTime)GetValue(TimeIntervalBeginProperty);
            }

            set
            {
                SetValue(TimeIntervalBeginProperty, value);
            }
        }

        public DateTime TimeIntervalEnd
        {
            get
            {
                return (DateTime)GetValue(TimeIntervalEndProperty);
            }

            set
            {
                SetValue(TimeIntervalEndProperty, value);
            }
        }

        private DateTime FromTime
        {
            get
            {
                // With no date selected the result starts from MaxValue, and the time of day is
                // not added because adding any positive span to MaxValue throws.
                var dt = _fromCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (dt != DateTime.MaxValue)
                {
                    dt = dt.Add(_fromTime.Time);
                }

                //converting to local time zone
                var timeConverted = TimeZoneInfo.ConvertTime(dt, TimeZone, TimeZoneInfo.Local);
                return timeConverted;
            }

            set
            {
                // ConvertTime moves an Unspecified or Local value from local time into the
                // selected zone; a converted value of 14:30 on some day sets the calendar to that
                // day at midnight and the time control to a 14:30 span.
                var timeConverted = TimeZoneInfo.ConvertTime(value, TimeZone);
                _fromCalendar.SelectedDate =
                    new DateTime(timeConverted.Year, timeConverted.Month, timeConverted.Day);
                _fromTime.Time = timeConverted.Subtract(_fromCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        private DateTime ToTime
        {
            get
            {
                // Same rule as the begin side: no selected date yields MaxValue without an added
                // time of day.
                var dt = _toCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue);
                if (dt != DateTime.MaxValue)
                {
                    dt = dt.Add(_toTime.Time);
                }

                //converting to local time zone
                var timeConverted = TimeZoneInfo.ConvertTime(dt, TimeZone, TimeZoneInfo.Local);
                return timeConverted;
            }

            set
            {
                var timeConverted = TimeZoneInfo.ConvertTime(value, TimeZone);
                _toCalendar.SelectedDate =
                    new DateTime(timeConverted.Year, timeConverted.Month, timeConverted.Day);
                _toTime.Time = timeConverted.Subtract(_toCalendar.SelectedDate.GetValueOrDefault());
            }
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Both registrations share this callback, so the changed property decides which pair
            // of controls is rewritten.
            var c = (FromToTimePicker)d;
            if (e.Property == TimeIntervalBeginProperty)
            {
                c.FromTime = (DateTime)e.NewValue;
            }
            else if (e.Property == TimeIntervalEndProperty)
            {
                c.ToTime = (DateTime)e.NewValue;
            }
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue leaves any binding on the properties in place, where SetValue would
            // replace it; each call also runs PropertyChanged, which writes the same moment back
            // into the controls.
            SetCurrentValue(TimeIntervalBeginProperty, FromTime);
            SetCurrentValue(TimeIntervalEndProperty, ToTime);
        }
        
        private void _fromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            //Funny little work around to remove tooltip that is shown after the new date is clicked
            CaptureMouse();
            ReleaseMouseCapture();
        }

        private void _toCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            //Funny little work around to remove tooltip that is shown after the new date is clicked
            CaptureMouse();
            ReleaseMouseCapture();
        }
    }
}
