using System;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Rounding of times.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The time rounded to the nearest whole minute (half a minute rounds up), keeping its kind.
        /// </summary>
        public static DateTime RoundToMinute(this DateTime dateTime)
        {
            return new DateTime((dateTime.Ticks + TimeSpan.TicksPerMinute / 2) / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute, dateTime.Kind);
        }
    }
}
