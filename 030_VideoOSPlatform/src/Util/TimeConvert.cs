using System;
using System.Globalization;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Writes times the way the servers read them: UTC in ISO 8601 form, e.g. "2024-05-01T12:30:00.000Z".
    /// </summary>
    public static class TimeConvert
    {
        /// <summary>
        /// The time in UTC with milliseconds. A time of unspecified kind is taken as local time.
        /// </summary>
        public static string ToGmtString(DateTime dateTime)
        {
            return ToGmtString(dateTime, true);
        }

        /// <summary>
        /// The time in UTC, with or without milliseconds. A time of unspecified kind is taken as local time.
        /// </summary>
        public static string ToGmtString(DateTime dateTime, bool includeMilliseconds)
        {
            return dateTime.ToUniversalTime().ToString(includeMilliseconds ? "yyyy-MM-dd'T'HH:mm:ss.fff'Z'" : "yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
        }
    }
}
