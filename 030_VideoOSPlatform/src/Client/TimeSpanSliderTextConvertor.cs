/*
 * Gives the display text for a time span in minutes by looking it up in a table built once in the
 * static constructor. The keys are the same 18 steps that Model snaps its value to, from 1 minute
 * up to 4 weeks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Client
{
    class TimeSpanSliderTextConvertor : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int that is one of the table keys. Any other minute count,
            // such as 30, makes the lookup throw KeyNotFoundException.
            return TimeSpanTotalMinutesToText[(int)value];
        }

        /// <summary>
        /// Text is never converted back to minutes.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static TimeSpanSliderTextConvertor()
        {
            // The labels are formatted with the current culture when the type is first used, so a
            // later culture change does not alter them. The single-unit steps (1 minute, hour, day
            // and week) use their own resource strings without a number. Every other step passes
            // its count into the plural pattern for its unit; for example, 2 * 60 minutes uses the
            // hours pattern with 2.
            TimeSpanTotalMinutesToText = new Dictionary<int, String>
            {
                { 1, Resources.Strings.PlaybackUserControlMini_SingleMinute },
                { 2, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiMinutes, 2) },
                { 5, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiMinutes, 5) },
                { 10, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiMinutes, 10) },
                { 20, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiMinutes, 20) },
                { 60, Resources.Strings.PlaybackUserControlMini_SingleHour },
                { 2 * 60, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiHours, 2) },
                { 4 * 60, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiHours, 4) },
                { 8 * 60, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiHours, 8) },
                { 12 * 60, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiHours, 12) },
                { 16 * 60, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiHours, 16) },
                { 20 * 60, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiHours, 20) },
                { 24 * 60, Resources.Strings.PlaybackUserControlMini_SingleDay },
                { 24 * 60 * 2, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiDays, 2) },
                { 24 * 60 * 4, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiDays, 4) },
                { 24 * 60 * 7, Resources.Strings.PlaybackUserControlMini_SingleWeek },
                { 24 * 60 * 7 * 2, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiWeeks, 2) },
                { 24 * 60 * 7 * 4, String.Format(CultureInfo.CurrentCulture, Resources.Strings.PlaybackUserControlMini_MultiWeeks, 4) }
            };
        }
        #endregion

        #region Static Fields

        /// <summary>
        /// The largest key is 24 * 60 * 7 * 4 = 40320 minutes, four weeks.
        /// </summary>
        internal static Dictionary<int, String> TimeSpanTotalMinutesToText;

        #endregion
    }
}
