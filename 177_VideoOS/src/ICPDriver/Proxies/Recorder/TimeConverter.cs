/*
 * Converts a DateTime to UTC, then returns the whole milliseconds elapsed since 1970-01-01 UTC as
 * a double, by dividing the ticks by 10000.
 */
namespace VideoOS.ICPDriver.Proxies.Recorder {
    using System;

    internal static class TimeConverter
    {
        public static double ToDouble(DateTime time)
        {
            time = time.ToUniversalTime();
            return (time - _dt1970).Ticks / 10000L;
            /* = 10.000 = number of ticks per ms since 1/1-1970 */
        }

        static readonly DateTime _dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
}
