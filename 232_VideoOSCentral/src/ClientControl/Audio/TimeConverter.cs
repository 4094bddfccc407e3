/*
 * Converts between local DateTime values and millisecond counts since 1970-01-01 UTC. The
 * arithmetic is done in UTC, and results come back as local time. Fractions of a millisecond are
 * dropped in both directions.
 */
using System;

namespace VideoOS.Central.ClientControl.Audio
{
    /// <summary>
    /// Summary description for TimeConverter.
    /// </summary>
    public class TimeConverter
    {
        protected static readonly DateTime _dt1970;

        static TimeConverter()
        {
            _dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); 
        }

        public static DateTime FromDouble(double milesec)
        {
            DateTime r = (_dt1970 + new TimeSpan(((long)milesec) * 10000)); // r is UTC
            r = r.ToLocalTime();
            return r;
        }

        public static DateTime FromString(string milesecString)
        {
            DateTime r = (_dt1970 + new TimeSpan(long.Parse(milesecString)*10000)); // r is UTC
            r = r.ToLocalTime();
            return r;
        }

        public static double ToDouble(DateTime time)
        {
            // Convert into universal time format before calculation
            time = time.ToUniversalTime();
            // Integer division truncates the ticks to whole milliseconds, so 15,009,999 ticks give
            // 1500.
            return (double)((time - _dt1970).Ticks / 10000);
        }
    }
}
