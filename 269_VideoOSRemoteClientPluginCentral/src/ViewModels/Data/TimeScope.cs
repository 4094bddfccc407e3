/*
 * Holds a From–To time range and shows its length as localized text built from day, hour and
 * minute parts joined by spaces. Seconds are dropped, so 5 minutes 40 seconds shows only the
 * minutes part.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    public class TimeScope : ITimeScope
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string Duration
        {
            get { return GetDuration(); }
        }

        public TimeScope(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// If either end is unset (DateTime.MinValue) the result is an empty string. Exactly 24
        /// hours shows as 24 hours, not 1 day, because the condition Days == 1 with TotalDays &gt;
        /// 1 excludes it and the third branch prints TotalHours.
        /// </summary>
        private string GetDuration()
        {
            if (To == DateTime.MinValue || From == DateTime.MinValue)
                return string.Empty;

            var durationSpan = To.Subtract(From);

            var sb = new System.Text.StringBuilder();
            if (durationSpan.Days > 1)
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", durationSpan.Days, Properties.Strings.ScopeDurationDays));
            }
            else if (durationSpan.Days == 1 && durationSpan.TotalDays > 1)
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", durationSpan.Days, Properties.Strings.ScopeDurationDay));
            }
            else if (1.0.Equals(durationSpan.TotalDays))
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", (int)durationSpan.TotalHours, Properties.Strings.ScopeDurationHours));
            }

            // Hours and minutes are the remainders of the span, so 26 hours shows as the 1-day
            // text followed by the 2-hours text.
            if (durationSpan.Hours > 1)
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", durationSpan.Hours, Properties.Strings.ScopeDurationHours));
            }
            else if (durationSpan.Hours == 1)
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", durationSpan.Hours, Properties.Strings.ScopeDurationHour));
            }

            if (durationSpan.Minutes > 1)
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", durationSpan.Minutes, Properties.Strings.ScopeDurationMinutes));
            }
            else if (durationSpan.Minutes == 1)
            {
                sb.AppendWithPrefix(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", durationSpan.Minutes, Properties.Strings.ScopeDurationMinute));
            }

            // Spans under one minute, negative spans included, pass none of the checks above, so
            // the builder is still empty and only the less-than-one-minute text is appended.
            if (durationSpan.TotalMinutes < 1)
            {
                sb.Append(Properties.Strings.ScopeDurationLessThanOneMinute);
            }

            return sb.ToString();
        }
    }
}
