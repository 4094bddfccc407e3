using System;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Utils.TimePicker;

namespace VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup
{
    /// <summary>
    /// Interaction logic for SelectTimeUserControl.xaml
    /// </summary>
    public partial class SelectTimeUserControl : UserControl
    {
        /// <summary>
        /// Defaults to the machine's zone until a caller assigns another; the Time property
        /// interprets calendar and picker values in this zone.
        /// </summary>
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;

        public SelectTimeUserControl()
        {
            InitializeComponent();
        }

        public string Header
        {
            get
            {
                return _headerTextBlock.Text;
            }
            set
            {
                _headerTextBlock.Text = value;
            }
        }

        public TimeZoneInfo TimeZone
        {
            get => _timeZone;
            set => _timeZone = value;
        }

        /// <summary>
        /// Reads and writes UTC, while the calendar and time picker hold the same instant expressed
        /// in TimeZone.
        /// </summary>
        public DateTime Time
        {
            get
            {
                // Only the date part of the calendar selection is taken, so a stale time of day on
                // SelectedDate cannot leak in. Throws if nothing is selected, which the
                // SelectedDatesChanged handler tries to prevent.
                DateTime localTime = new DateTime(_calendar.SelectedDate.Value.Year,_calendar.SelectedDate.Value.Month,_calendar.SelectedDate.Value.Day);
                localTime = localTime.Add(_timePickerTime.Time);
                // localTime contains either local time or server time (depending on property TimeZone) 
                // we need to convert it to utc using correct timezone info (there can arise some problems with non standard winter/summer time)
                DateTime utcTime;
                try
                {
                    utcTime = TimeZoneInfo.ConvertTime(localTime, TimeZone, TimeZoneInfo.Utc);
                }
                catch (ArgumentException)
                {
                    // the time does not exist in this time zone (daylight saving transition), so shift it by one hour
                    utcTime = TimeZoneInfo.ConvertTime(localTime.AddHours(1), TimeZone, TimeZoneInfo.Utc);
                }

                return utcTime;
            }
            set
            {
                // value is Utc
                // convert to timezonetime
                DateTime zoneTime = TimeZoneInfo.ConvertTime(value, TimeZoneInfo.Utc, TimeZone);

                _calendar.SelectedDate = zoneTime;
                _calendar.DisplayDate = zoneTime;
                // Day component is zero so the picker only carries the time of day; the date lives
                // in the calendar.
                _timePickerTime.Time = new TimeSpan(0, zoneTime.Hour, zoneTime.Minute, zoneTime.Second, zoneTime.Millisecond);
                
            }
        }

        public void FocusOnHours()
        {
            _timePickerTime.FocusOnHours();
        }

        private void _calendar_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Clicking the already selected date clears the selection; restoring the previous date
            // keeps SelectedDate non-null for the Time getter.
            if (!_calendar.SelectedDate.HasValue && e.RemovedItems.Count > 0)
            {
                _calendar.SelectedDate = (DateTime) e.RemovedItems[0];
            }
            
            //Releasing mouse capture, so that user can move calender window.
            CaptureMouse();
            ReleaseMouseCapture();
        }
    }
}
