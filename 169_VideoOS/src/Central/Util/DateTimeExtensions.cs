using System;

namespace VideoOS.Central.Util
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Rounds the time down to a whole multiple of the span (counted from DateTime.MinValue),
        /// keeping its kind: an hour gives the start of the hour, a day midnight.
        /// </summary>
        public static DateTime Floor(this DateTime dateTime, TimeSpan span)
        {
            return new DateTime(dateTime.Ticks - dateTime.Ticks % span.Ticks, dateTime.Kind);
        }
    }
}
