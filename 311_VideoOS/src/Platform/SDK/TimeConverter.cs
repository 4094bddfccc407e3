using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Converts between DateTime and millisecond counts since 1970-01-01 UTC, and builds
    /// per-time-zone display strings from culture format patterns.
    /// </summary>
    internal static class TimeConverter
    {
        private static readonly DateTime Dt1970Utc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        static Dictionary<string, string> _formatPatternsMap = new Dictionary<string, string>();

        private static readonly string[] _fractionOfSecondSearchPatterns = new[]
        {
            "s", // Seconds
        };

        private static readonly string _fractionOfSecondInjectPattern = ".fff";

        private static readonly string[] _utcOffsetSearchPatterns = new[]
        {
            "tt", // AM / PM
            "f",  // AM / PM
            "s",  // Seconds 
            "m",  // Minutes
        };

        private static readonly string _utcOffsetInjectPattern = " ('UTC'zzz)";

        public static string TimestampPrefixForTesting { get; set; } = "";

        public static DateTime FromDouble(double millisec)
        {
            // The cast binds to millisec before the multiply, so any fraction of a millisecond is
            // dropped: 1500.9 becomes 1500 ms, that is 15,000,000 ticks (10,000 ticks per ms).
            return (Dt1970Utc + new TimeSpan((long)millisec * 10000)).ToLocalTime();
        }

        public static DateTime FromInt(int millisec)
        {
            // Widening to long before multiplying by 10000 keeps int.MaxValue ms (about 24.8 days)
            // from overflowing the tick count.
            return (Dt1970Utc + new TimeSpan(((long)millisec) * 10000)).ToLocalTime();
        }

        public static DateTime FromString(string millisec)
        {
            // An integer string is read as milliseconds since 1970 and returned as local time. Any
            // other string is parsed as a date and returned unchanged in Kind and zone.
            if (long.TryParse(millisec, out _))
            {
                var result = Dt1970Utc + new TimeSpan(long.Parse(millisec, NumberStyles.Integer) * 10000);
                return result.ToLocalTime();
            }

            if (DateTime.TryParse(millisec, out var date))
            {
                return date;
            }

            // MaxValue marks a string that is neither a number nor a date; callers must test for
            // it, since no exception is thrown.
            return DateTime.MaxValue;
        }

        public static double ToDouble(DateTime time)
        {
            DateTime utcTime = time;

            if (time.Kind != DateTimeKind.Utc)
            {
                // UTC is not the time already so convert...
                utcTime = time.ToUniversalTime();
            }

            // Integer division truncates sub-millisecond ticks, so converting back with FromDouble
            // gives a time up to 0.9999 ms earlier.
            return (utcTime - Dt1970Utc).Ticks / 10000;
        }
        /// <summary>
        /// No longer supported by server, loosing significant value...
        /// Will return legacy timestamp and log.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int ToInt(DateTime time)
        {
            DateTime utcTime = time;

            if (time.Kind != DateTimeKind.Utc)
            {
                // UTC is not the time already so convert...
                utcTime = time.ToUniversalTime();
            }

            // Current times are about 1.7e12 ms, far above Int32.MaxValue (2,147,483,647), so this
            // cast wraps for any date after roughly 1970-01-25.
            var tmp = (utcTime - Dt1970Utc).Ticks / 10000;
            if (tmp > Int32.MaxValue)
            {
                EnvironmentManager.Instance.Log(true, "TimeConverter", "ToInt() loosing significant value: Consider to use ToLong()");
            }
            return (int)tmp;
        }
        /// <summary>
        /// Legacy timestamp but stored in a long to avoid significant value loss, QA 
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static long ToLong(DateTime time)
        {
            DateTime utcTime = time;

            if (time.Kind != DateTimeKind.Utc)
            {
                // UTC is not the time already so convert...
                utcTime = time.ToUniversalTime();
            }

            return (utcTime - Dt1970Utc).Ticks / 10000;
        }

        /// <summary>
        /// Legacy method returning .ToString(); Do the same as ToMilisecString();
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string ToMillisecString(DateTime time)
        {
            DateTime utcTime = time;

            if (time.Kind != DateTimeKind.Utc)
            {
                utcTime = time.ToUniversalTime();
            }

            // utcTime is already UTC here, so ToLong does no second conversion.
            return ToLong(utcTime).ToString();
        }

        public static string ToMilisecString(DateTime time)
        {
            return ToMillisecString(time);
        }

        public static string ToStringWithTandZ(DateTime datetime)
        {
            string format = "yyyy-MM-ddTHH:mm:ss.fffZ"; // format with milliseconds

            // The Z suffix is written as a literal character and datetime is not converted, so the
            // caller must pass a UTC value for the string to be correct.
            return datetime.ToString(format, CultureInfo.InvariantCulture);
        }

        public static string ConvertAndFormat(string formatPattern, TimeZoneInfo timeZone, DateTime input)
        {
            return ConvertAndFormat(formatPattern, timeZone, input, false, false);
        }

        public static string ConvertAndFormat(string formatPattern, TimeZoneInfo timeZone, DateTime input, bool injectMilliseconds, bool injectOffset)
        {
            var format = GetFormatPattern(formatPattern, injectMilliseconds, injectOffset);
            CultureInfo culture = CultureInfo.CurrentCulture;
            var convertedDate = ConvertToTimeZone(timeZone, input);
            // Formatting a DateTimeOffset lets the zzz specifier print the offset of the target
            // zone rather than that of the machine.
            var s = convertedDate.ToString(format, culture);
            // TimestampPrefixForTesting defaults to empty, so normally only the formatted date is
            // returned.
            return string.Format(culture, "{0}{1}", TimestampPrefixForTesting, s);
        }

        public static DateTimeOffset ConvertToTimeZone(TimeZoneInfo timeZone, DateTime input)
        {
            // .NET Framework doesn't handle all time zone scenarios well, so as a fallback, use this method instead
            // of simply calling the framework-provided TimeZoneInfo.ConvertTimeFromUtc.
            var converted = TimeZoneInfo.ConvertTime(input, timeZone);

            // For all other cases than DateTimeOffset.ArgumentException exception situation, the same result could be had by 
            // constructing a DateTimeOffset directly with DateTimeOffset(DateTime dateTime, TimeSpan offset). 
            // However, it does not throw an exception for the case where dateTime is DateTimeKind.Local, so we cannot do that.
            var offset = timeZone.GetUtcOffset(input.ToUniversalTime());
            try
            {
                // This throws when the Kind of converted does not agree with offset.
                return new DateTimeOffset(converted, offset);
            }
            catch (ArgumentException)
            {
                // For DateTimeOffset.ArgumentException exception, for instance when date skips to "the next day",
                // just show the time in UTC in ISO-8601 format.
                return new DateTimeOffset(input.ToUniversalTime(), new TimeSpan(0));
            }
        }

        private static string GetFormatPattern(string inputPattern, bool withMilliseconds, bool withOffset)
        {
            // The key holds all three inputs, so each combination of pattern and flags gets its
            // own entry. Example: "[G][True][False]".
            var key = string.Format(CultureInfo.InvariantCulture, "[{0}][{1}][{2}]", inputPattern, withMilliseconds, withOffset);

            // The plain Dictionary is read and written under a lock, so concurrent first calls
            // do not race on the same static map.
            lock (_formatPatternsMap)
            {
                if (!_formatPatternsMap.ContainsKey(key))
                {
                    _formatPatternsMap[key] = Inject(inputPattern, withMilliseconds, withOffset);
                }

                return _formatPatternsMap[key];
            }
        }

        private static string Inject(string inputFormatPattern, bool injectMilliseconds, bool injectTimeZoneOffset)
        {
            if (!injectMilliseconds && !injectTimeZoneOffset)
            {
                // If nothing will be inserted, leave early
                return inputFormatPattern;
            }

            // Expansion must come first: searching for "s" or "m" inside a single-letter standard
            // pattern such as "G" would find the letter itself rather than a specifier.
            var expanded = ExpandPattern(inputFormatPattern);

            if (injectMilliseconds)
            {
                // Milliseconds are inserted before the offset so the offset can land after ".fff"
                // when it searches on "s".
                expanded = InjectFractionOfSeconds(expanded);
            }

            if (injectTimeZoneOffset)
            {
                expanded = InjectTimeZoneOffset(expanded);
            }

            return expanded;
        }

        private static string ExpandPattern(string inputPattern)
        {
            // Not expanding "normal" multi char patterns, standard ones and custom ones
            if (inputPattern.Length != 1)
            {
                return inputPattern;
            }

            // https://msdn.microsoft.com/en-us/library/8kb3ddd4.aspx
            // All single char patterns have been standard ones, so let's convert them into multichar custom patterns
            var patterns = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(inputPattern[0]);
            // An unknown format letter yields no culture patterns, so it is passed through
            // unchanged.
            if (patterns.Length == 0)
            {
                return inputPattern;
            }

            // Only the culture's first pattern for that letter is used.
            return patterns[0].ToString();
        }

        private static string InjectFractionOfSeconds(string inputFormat)
        {
            return Inject(inputFormat, _fractionOfSecondSearchPatterns, _fractionOfSecondInjectPattern);
        }

        private static string InjectTimeZoneOffset(string inputFormat)
        {
            return Inject(inputFormat, _utcOffsetSearchPatterns, _utcOffsetInjectPattern);
        }

        private static string Inject(string input, string[] searchPatterns, string inject)
        {
            foreach (var searchPattern in searchPatterns)
            {
                // LastIndexOf with a string argument finds the rightmost match of the whole search
                // pattern, which can be a character inside a literal. The array order sets
                // priority: the first pattern found wins, even if a later one appears further
                // right.
                var index = input.LastIndexOf(searchPattern, StringComparison.Ordinal);
                if (index >= 0)
                {
                    // Example: "HH:mm:ss" with ".fff" becomes "HH:mm:ss.fff", since the last "s"
                    // sits at index 7 and the insert goes at index 8.
                    return input.Insert(index + searchPattern.Length, inject);
                }
            }

            return input;
        }
    }
}
