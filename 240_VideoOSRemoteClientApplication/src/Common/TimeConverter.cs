using System;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Provides methods for conversion between different formats of time.
    /// </summary>
    public class TimeConverter
    {
        /// <summary>
        /// Shared epoch anchor; it is a UTC value, so every conversion in this class measures
        /// against UTC midnight 1970-01-01.
        /// </summary>
        protected static readonly DateTime _dt1970;

        /// <summary>
        /// Returns the minimum time supported in VAX compatibility
        /// </summary>
        public static DateTime MinCompatibilityTime
        {
            get { return _dt1970; }
        }

        /// <summary>
        /// Gets the Unix epoch time.
        /// </summary>
        /// <value>The Unix epoch time.</value>
        public static DateTime UnixEpochTime
        {
            get { return _dt1970; }
        }

        static TimeConverter()
        {
            // Set with DateTimeKind.Utc so that subtracting it from a ToUniversalTime() result
            // gives a true elapsed span.
            _dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// Returns time corresponding to the given milliseconds expressed as double.
        /// </summary>
        /// <param name="milesec">Milliseconds expressed as double.</param>
        /// <returns>Returns time corresponding to the given milliseconds expressed as double.</returns>
        public static DateTime FromDouble(double milesec)
        {
            // The double is cut to whole milliseconds before scaling; one millisecond is 10000
            // ticks. For example 1500.9 becomes 1500 ms, which is 15000000 ticks, giving
            // 1970-01-01 00:00:01.500 UTC.
            DateTime dt = _dt1970 + new TimeSpan((long)milesec * 10000);
            return dt;
        }

        /// <summary>
        /// Returns time corresponding to the given milliseconds expressed as string.
        /// </summary>
        /// <param name="milesecString">Milliseconds expressed as string.</param>
        /// <returns>Returns time corresponding to the given milliseconds expressed as string.</returns>
        public static DateTime FromString(string milesecString)
        {
            long i;
            // Input that cannot be parsed, including null or empty, returns DateTime.MaxValue
            // rather than throwing, so callers must treat MaxValue as "no time".
            if (Int64.TryParse(milesecString, out i))
            {
                // Parses a second time with the invariant culture. Values above about 9.2e14 ms
                // overflow when multiplied by 10000 and throw instead of falling back to MaxValue.
                DateTime dt = _dt1970 + new TimeSpan(Int64.Parse(milesecString, CultureInfo.InvariantCulture) * 10000);
                return dt;
            }
            else
            {
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Converts to Unix epoch time.
        /// </summary>
        /// <param name="time">The local time</param>
        /// <returns>Unix epoch time. Number of ms since 1970 - 01 - 01 UTC</returns>
        public static double ToDouble(DateTime time)
        {
            // Unspecified or local times are converted to UTC here, so a local input is shifted by
            // the machine's UTC offset.
            time = time.ToUniversalTime();

            // Integer division by 10000 drops any sub-millisecond part before the result is
            // widened to double. For example 1 s plus 5 ticks returns 1000.
            return (time - _dt1970).Ticks / 10000;
        }

        /// <summary>
        /// Converts to Unix epoch time expressed as string.
        /// </summary>
        /// <param name="time">Time.</param>
        /// <returns>Time in EPOCH.</returns>
        public static string ToString(DateTime time)
        {
            // The invariant culture keeps the output free of locale-specific formatting, so
            // FromString can parse it back.
            return ToDouble(time).ToString(CultureInfo.InvariantCulture);
        }
    }
}
