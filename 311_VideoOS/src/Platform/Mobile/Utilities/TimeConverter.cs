/*
 * Converts between DateTime and a count of whole milliseconds since 1 January 1970, with double
 * and decimal-string forms built on the long conversions.
 */
using System;

namespace VideoOS.Platform.Mobile.Utilities
{
    /// <summary>
    /// convert DateTime to long
    /// </summary>
    public static class TimeConverter
    {
        /// <summary>
        /// 00:00:00:00 Jan 1 - 1970
        /// </summary>
        public static readonly DateTime Dt1970 = new DateTime(1970, 1, 1);

        public static DateTime FromDouble(double millisec)
        {
            // The cast truncates toward zero, so 1234.9 becomes 1234 ms.
            return FromLong((long)millisec);
        }

        public static DateTime FromLong(long millisec)
        {
            return Dt1970 + new TimeSpan(millisec * TimeSpan.TicksPerMillisecond);
        }

        public static DateTime FromString(string millisec)
        {
            return FromLong(Int64.Parse(millisec, System.Globalization.NumberStyles.Integer));
        }

        public static double ToDouble(DateTime time)
        {
            return ToLong(time);
        }

        public static long ToLong(DateTime time)
        {
            // Integer division drops sub-millisecond ticks, and the subtraction ignores
            // DateTimeKind, so local and UTC values are counted alike.
            return (time - Dt1970).Ticks / TimeSpan.TicksPerMillisecond;
        }

        public static string ToMilisecString(DateTime time)
        {
            return ToLong(time).ToString();
        }
    }
}
