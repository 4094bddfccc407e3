using System;
using System.Globalization;
using VideoOS.Platform;

namespace VideoOS.Transact.ClientPlugin.Utilities
{
    /// <summary>
    /// Formats transaction times in the time zone chosen in the client, with the current culture's
    /// patterns.
    /// </summary>
    internal static class DateTimeFormatter
    {
        public static string ToShortDate(DateTime dateTime)
        {
            return ToClientTime(dateTime).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }

        public static string ToLongTime(DateTime dateTime)
        {
            return ToClientTime(dateTime).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern, CultureInfo.CurrentCulture);
        }

        private static DateTime ToClientTime(DateTime dateTime)
        {
            return TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
        }
    }
}
