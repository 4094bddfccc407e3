using System;
using System.Globalization;

namespace VideoOS.Platform.Data.Speaker
{
    /// <summary>
    /// Utility class that converts time to and from different formats
    /// </summary>
    internal class TimeConverter
    {
        /// <summary>
        /// This is the Unix epoch in UTC. All conversions in this class count milliseconds from it.
        /// </summary>
        protected static readonly DateTime _dt1970;

        static TimeConverter()
        {
            _dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }
        
        /// <summary>
        /// Converts milliseconds from Posix time format to DateTime object
        /// </summary>
        /// <param name="milesec">Time in milliseconds from 1970, as used by Posix based systems</param>
        /// <returns>Corresponding Datetime object</returns>
        public static DateTime FromDouble(double milesec)
        {
            // One millisecond is 10,000 ticks. The cast to long drops any fraction of a
            // millisecond before scaling.
            var dt = _dt1970 + new TimeSpan((long)milesec * 10000L);

            // The result is converted to local time. Callers that need UTC must convert it back.
            dt = dt.ToLocalTime();

            return dt;
        }

        /// <summary>
        /// Converts milliseconds stored in a string from Posix time format to DateTime object
        /// </summary>
        /// <param name="milesecString">Time in milliseconds from 1970, as used by Posix based systems,in a string format</param>
        /// <returns>Corresponding Datetime object</returns>
        public static DateTime FromString(string milesecString)
        {
            // Parsing with the invariant culture means the string must hold plain integer digits.
            // Anything else throws FormatException, and an out-of-range value throws
            // OverflowException.
            var dt = _dt1970 + new TimeSpan(long.Parse(milesecString, CultureInfo.InvariantCulture) * 10000L);

            dt = dt.ToLocalTime();

            return dt;
        }

        /// <summary>
        /// Converts DateTime object to Posix format
        /// </summary>
        /// <param name="time">Time as a Datetime object</param>
        /// <returns>Time in Posix time format - milliseconds from 1970 </returns>
        public static double ToDouble(DateTime time)
        {
            // Local and Unspecified kinds are both treated as local time and converted to UTC. Utc
            // values are left as they are.
            time = time.ToUniversalTime();

            // Integer division truncates to whole milliseconds. Times before 1970 give negative
            // values.
            return (time - _dt1970).Ticks / 10000L;
        }
    }
}
