/*
 * Converts between DateTime and the number of whole milliseconds since Dt1970, held as a long, a
 * double or a decimal string. Dt1970 has the Unspecified kind and no time zone conversion is done;
 * only FromStringUtc marks its result as Utc.
 */
using System;
using System.Globalization;
// @tag Implementation;time converter;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class TimeConverter
    {
        /// <summary>
        /// Value 1 January 1970
        /// </summary>
        public static readonly DateTime Dt1970 = new DateTime(1970, 01, 01);

        public static double ToDouble(this DateTime time)
        {
            // The double holds a whole number of milliseconds because ToLong has already dropped
            // the sub-millisecond ticks.
            return ToLong(time);
        }

        public static DateTime FromDouble(double millisec)
        {
            // The cast truncates toward zero, so 1500.9 becomes 1500 ms.
            return FromLong((long)millisec);
        }

        public static long ToLong(this DateTime time)
        {
            TimeSpan delta = time - Dt1970;
            // Integer division truncates toward zero, so times before Dt1970 round toward it:
            // -15000 ticks gives -1 ms.
            return delta.Ticks / TimeSpan.TicksPerMillisecond;
        }

        public static string ToMilisecString(this DateTime time)
        {
            return ToLong(time).ToString();
        }

        public static DateTime FromLong(long millisec)
        {
            return Dt1970 + new TimeSpan(millisec * TimeSpan.TicksPerMillisecond);
        }

        public static DateTime FromString(string millisec)
        {
            // NumberStyles.Integer allows a sign and surrounding whitespace. Parse throws
            // FormatException for non-numeric text and OverflowException for values outside the
            // long range.
            return FromLong(Int64.Parse(millisec, NumberStyles.Integer));
        }


        public static DateTime FromStringUtc(string millisec)
        {
            return DateTime.SpecifyKind(FromLong(Int64.Parse(millisec, NumberStyles.Integer)), DateTimeKind.Utc);
        }
    }
}
