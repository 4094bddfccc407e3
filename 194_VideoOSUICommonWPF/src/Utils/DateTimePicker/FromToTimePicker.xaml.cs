/*
 * Lets the user pick a begin and an end instant, each from a calendar plus a time picker, shown in
 * the chosen TimeZone. Changing TimeIntervalBegin, TimeIntervalEnd or TimeZone pushes the values
 * into the pickers through UpdateFromCalendar and UpdateToCalendar. Each date or time edit reruns
 * UpdateSetButtonEnabledState, which converts the entries back to UTC and decides whether Set is
 * enabled and which tooltip explains why not. Set writes the converted UTC values into the
 * interval properties and sets PickerResult to Set. Cancel sets PickerResult to Cancel, and Reset
 * returns it to None and reloads the pickers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using VideoOS.UI.Common.WPF.Resources;
using VideoOS.UI.Common.WPF.Utils.TimePicker;

namespace VideoOS.UI.Common.WPF.Utils.DateTimePicker
{
    public partial class FromToTimePicker : UserControl
    {
        /// <summary>
        /// Starts at None; the buttons change it to Set or Cancel, which a host can observe.
        /// </summary>
        public static DependencyProperty PickerResultProperty = DependencyProperty.Register("PickerResult", typeof(FromToTimePickerResult), typeof(FromToTimePicker),
                                                                                            new PropertyMetadata(FromToTimePickerResult.None));

        /// <summary>
        /// Change callbacks do not run for default values, so the pickers show nothing from these
        /// defaults until a value is assigned, Reset runs or the time zone changes.
        /// </summary>
        public static DependencyProperty TimeIntervalBeginProperty = DependencyProperty.Register("TimeIntervalBegin", typeof(DateTime), typeof(FromToTimePicker),
                                                                                                 new PropertyMetadata(DateTime.MinValue, TimeIntervalBeginChanged));

        public static DependencyProperty TimeIntervalEndProperty = DependencyProperty.Register("TimeIntervalEnd", typeof(DateTime), typeof(FromToTimePicker),
                                                                                               new PropertyMetadata(DateTime.MaxValue, TimeIntervalEndChanged));

        /// <summary>
        /// With the UTC default the update methods skip zone conversion.
        /// </summary>
        public static DependencyProperty TimeZoneProperty = DependencyProperty.Register("TimeZone", typeof(TimeZoneInfo), typeof(FromToTimePicker),
                                                                                        new PropertyMetadata(TimeZoneInfo.Utc, TimeZoneChanged));

        public static readonly DependencyProperty SecondsEnabledProperty = DependencyProperty.Register("SecondsEnabled", typeof(bool), typeof(FromToTimePicker),
                                                                                                        new PropertyMetadata(false));

        internal static readonly DependencyProperty SetButtonEnabledProperty = DependencyProperty.Register("SetButtonEnabled", typeof(bool), typeof(FromToTimePicker),
                                                                                                           new PropertyMetadata(false));

        internal static readonly DependencyProperty SetButtonToolTipProperty = DependencyProperty.Register("SetButtonToolTip", typeof(string), typeof(FromToTimePicker),
                                                                                                           new PropertyMetadata(null));

        private FromToTimePickerMode _fromToTimePickerMode;

        /// <summary>
        /// When true, the default, Set is enabled whenever both entries convert; when false, the
        /// from instant must be strictly earlier than the to instant.
        /// </summary>
        public bool IsSelectingFromTimeWhichIsBeforeEndTimeAllowed { get; set; } = true;

        /// <summary>
        /// Mode only changes label and tooltip texts; assigning the current value skips the
        /// refresh.
        /// </summary>
        public FromToTimePickerMode Mode
        {
            get => _fromToTimePickerMode;
            set
            {
                if (_fromToTimePickerMode != value)
                {
                    _fromToTimePickerMode = value;
                    UpdateFromToTexts();
                }
            }
        }

        public FromToTimePickerResult PickerResult
        {
            get => (FromToTimePickerResult)GetValue(PickerResultProperty);
            set => SetValue(PickerResultProperty, value);
        }

        public DateTime TimeIntervalBegin
        {
            get => (DateTime)GetValue(TimeIntervalBeginProperty);
            set => SetValue(TimeIntervalBeginProperty, value);
        }

        private static void TimeIntervalBeginChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var fromToTimePicker = dependencyObject as FromToTimePicker;
            fromToTimePicker?.UpdateFromCalendar((DateTime)dependencyPropertyChangedEventArgs.NewValue);
        }

        public DateTime TimeIntervalEnd
        {
            get => (DateTime)GetValue(TimeIntervalEndProperty);
            set => SetValue(TimeIntervalEndProperty, value);
        }

        private static void TimeIntervalEndChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var fromToTimePicker = dependencyObject as FromToTimePicker;
            fromToTimePicker?.UpdateToCalendar((DateTime)dependencyPropertyChangedEventArgs.NewValue);
        }

        public TimeZoneInfo TimeZone
        {
            get => (TimeZoneInfo)GetValue(TimeZoneProperty);
            set => SetValue(TimeZoneProperty, value);
        }

        private static void TimeZoneChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var fromToTimePicker = dependencyObject as FromToTimePicker;

            // Re-displays both stored instants in the new zone; the stored values themselves are
            // not changed.
            fromToTimePicker?.UpdateFromCalendar(fromToTimePicker.TimeIntervalBegin);
            fromToTimePicker?.UpdateToCalendar(fromToTimePicker.TimeIntervalEnd);
        }

        public bool SecondsEnabled
        {
            get => (bool)GetValue(SecondsEnabledProperty);
            set => SetValue(SecondsEnabledProperty, value);
        }

        internal bool SetButtonEnabled
        {
            get => (bool)GetValue(SetButtonEnabledProperty);
            set => SetValue(SetButtonEnabledProperty, value);
        }

        internal string SetButtonToolTip
        {
            get => (string)GetValue(SetButtonToolTipProperty);
            set => SetValue(SetButtonToolTipProperty, value);
        }

        public FromToTimePicker()
        {
            InitializeComponent();
            UpdateFromToTexts();
        }

        public void Reset()
        {
            // SetCurrentValue keeps any binding on PickerResult in place, which SetValue would
            // replace.
            SetCurrentValue(PickerResultProperty, FromToTimePickerResult.None);
            // Called directly because reassigning an unchanged interval would not fire its
            // callback; this discards unsaved edits in the pickers.
            UpdateFromCalendar(TimeIntervalBegin);
            UpdateToCalendar(TimeIntervalEnd);
        }

        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // Set does nothing if a date is missing or a time cannot be converted; the
            // from-before-to rule is enforced only through the button's enabled state.
            if (AreToAndFromTimesValid(out DateTime from, out DateTime to))
            {
                // Writing the interval fires its change callback, which redisplays the value just
                // entered.
                SetCurrentValue(TimeIntervalBeginProperty, from);
                SetCurrentValue(TimeIntervalEndProperty, to);
                SetCurrentValue(PickerResultProperty, FromToTimePickerResult.Set);
            }
        }

        private void UpdateFromCalendar(DateTime fromTime)
        {
            // ToUniversalTime treats a Local or Unspecified value as local time and leaves a Utc
            // value as it is. Example: 10:00 UTC with a zone at UTC+2 displays as 12:00 on the
            // same date.
            DateTime utcTime = fromTime.ToUniversalTime();

            if (!TimeZone.Equals(TimeZoneInfo.Utc))
            {
                utcTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, TimeZone);
            }

            // The calendar's selection and visible month both move to the zone's date; the time
            // picker gets the time of day.
            _fromCalendar.SelectedDate = _fromCalendar.DisplayDate = utcTime.Date;
            _fromTime.Time = utcTime.TimeOfDay;
        }

        private void UpdateToCalendar(DateTime toTime)
        {
            DateTime utcTime = toTime.ToUniversalTime();

            if (!TimeZone.Equals(TimeZoneInfo.Utc))
            {
                utcTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, TimeZone);
            }

            // Same conversion as UpdateFromCalendar, applied to the end pickers.
            _toCalendar.SelectedDate = _toCalendar.DisplayDate = utcTime.Date;
            _toTime.Time = utcTime.TimeOfDay;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SetCurrentValue(PickerResultProperty, FromToTimePickerResult.Cancel);
        }

        private void FromCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Workaround to make sure that default tooltips are hidden. These would otherwise show when hovering over calendar day items if the time picker is displayed where it overlaps the calendar.
            CaptureMouse();
            ReleaseMouseCapture();
            // A new date can change whether the pair converts and is in order.
            UpdateSetButtonEnabledState();
        }

        private void ToCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Workaround to make sure that default tooltips are hidden. These would otherwise show when hovering over calendar day items if the time picker is displayed where it overlaps the calendar.
            CaptureMouse();
            ReleaseMouseCapture();
            UpdateSetButtonEnabledState();
        }

        /// <summary>
        /// Time edits in either time picker refresh the Set button.
        /// </summary>
        private void FromOrToTime_OnTimeChanged(object sender, EventArgs e)
        {
            UpdateSetButtonEnabledState();
        }

        private void UpdateSetButtonEnabledState()
        {
            if (!AreToAndFromTimesValid(out DateTime from, out DateTime to))
            {
                // Reached when a date is missing or a time does not exist in the zone.
                SetButtonEnabled = false;
                SetButtonToolTip = Strings.FromToTimePickerInvalidTimeSetButtonDisabledTooltip;
            }
            else
            {
                // Example: from 12:00 and to 11:00 on the same day with the flag false disables
                // Set; equal times are also rejected because the check is strict.
                SetButtonEnabled = IsSelectingFromTimeWhichIsBeforeEndTimeAllowed || from < to;
                SetButtonToolTip = SetButtonEnabled ? string.Empty : Mode == FromToTimePickerMode.FromTo ? Strings.FromToTimePickerFromToModeSetButtonDisabledTooltip : Strings.FromToTimePickerStartEndModeSetButtonDisabledTooltip;
            }
        }

        private bool AreToAndFromTimesValid(out DateTime from, out DateTime to)
        {
            // Preset so both outputs hold a defined value when the method returns false early.
            from = DateTime.MaxValue;
            to = DateTime.MaxValue;

            if (!_fromCalendar.SelectedDate.HasValue || !_toCalendar.SelectedDate.HasValue)
            {
                return false;
            }

            // Short-circuits: if the from time fails, to stays MaxValue and the to time is not
            // converted.
            return TryGetTimeInUtc(_fromCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue), _fromTime.Time, TimeZone, out from) &&
                   TryGetTimeInUtc(_toCalendar.SelectedDate.GetValueOrDefault(DateTime.MaxValue), _toTime.Time, TimeZone, out to);
        }

        private static bool TryGetTimeInUtc(DateTime sourceDate, TimeSpan sourceTime, TimeZoneInfo timeZone, out DateTime destTime)
        {
            destTime = default;
            // Unspecified kind makes ConvertTimeToUtc read this wall-clock time in the given zone;
            // adding a TimeSpan of 24 hours or more rolls into the following day.
            DateTime sourceLocalTime = new DateTime(sourceDate.Year, sourceDate.Month, sourceDate.Day, 0, 0, 0, DateTimeKind.Unspecified).Add(sourceTime);

            try
            {
                // ConvertTimeToUtc throws ArgumentException for a time that does not exist in the
                // zone, such as one skipped by a daylight-saving jump, and the method then returns
                // false.
                destTime = TimeZoneInfo.ConvertTimeToUtc(sourceLocalTime, timeZone);
                return true;
            }
            catch (ArgumentException)
            {
            }

            return false;
        }

        private void UpdateFromToTexts()
        {
            // Label texts follow Mode; the constructor calls this so the labels are set before
            // Mode is ever assigned.
            _fromTextBlock.Text = Mode == FromToTimePickerMode.FromTo ? Strings.FromToTimePickerFromToModeFromLabelText : Strings.FromToTimePickerStartEndModeFromLabelText;
            _toTextBlock.Text = Mode == FromToTimePickerMode.FromTo ? Strings.FromToTimePickerFromToModeToLabelText : Strings.FromToTimePickerStartEndModeToLabelText;
        }
    }
}
