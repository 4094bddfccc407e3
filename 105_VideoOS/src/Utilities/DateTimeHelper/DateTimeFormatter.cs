using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

namespace VideoOS.Utilities.DateTimeHelper
{
    /// <summary>
    /// Converts date/time values into strings for display.
    /// </summary>
    public class DateTimeFormatter
    {
        /// <summary>
        /// Reads the optional prefix once per process; a missing setting gives an empty prefix.
        /// </summary>
        static DateTimeFormatter()
        {
            TimestampPrefixForTesting = ConfigurationManager.AppSettings["DateTimeFormatter.DisplayFormatPrefix"] ?? "";
        }

        private static string GetFormatPattern(string inputPattern, bool withMilliseconds, bool withOffset)
        {
            // The key covers the pattern and both flags, because the same pattern expands
            // differently with and without injected parts.
            var cacheKey = string.Format(CultureInfo.InvariantCulture, "[{0}][{1}][{2}]", inputPattern, withMilliseconds, withOffset);
            lock (_formatPatternsMap)
            {
                if (!_formatPatternsMap.ContainsKey(cacheKey))
                {
                    // The static dictionary is changed here under a lock, so callers on several
                    // threads share it safely.
                    _formatPatternsMap[cacheKey] = Inject(inputPattern, withMilliseconds, withOffset);
                }
                return _formatPatternsMap[cacheKey];
            }
        }

        /// <summary>
        /// Converts a Utc time into a date/time value that is specific to a time zone (the one you supply in the timeZone
        /// parameter) and then formats that date/time for display to the user.
        /// </summary>
        /// <param name="formatPattern">The string to use to format the date/time. If you supply more than one character in
        /// the string, the format is used literally. If you supply a single character, this method treats that character as
        /// a format specifier. See the remarks.</param>
        /// <param name="timeZone">The time zone that is to be used to calculate the date/time that results from the Utc time.</param>
        /// <param name="input">The Utc time.</param>
        /// <returns>A string with the formatted date</returns>
        public static string ConvertAndFormat(string formatPattern, TimeZoneInfo timeZone, System.DateTime input)
        {
            return ConvertAndFormat(formatPattern, timeZone, input, false, false);
        }

        /// <summary>
        /// Converts a Utc time into a date/time value that is specific to a time zone (the one you supply in the timeZone
        /// parameter) and then formats that date/time for display to the user.
        /// </summary>
        /// <param name="formatPattern">The string to use to format the date/time. If you supply more than one character in
        /// the string, the format is used literally. If you supply a single character, this method treats that character as
        /// a format specifier. See the remarks.</param>
        /// <param name="timeZone">The time zone that is to be used to calculate the date/time that results from the Utc time.</param>
        /// <param name="input">The Utc time.</param>
        /// <param name="injectMilliseconds">Inject millisecond value into the given format.</param>
        /// <param name="injectOffset">Inject UTC offset value into the given format.</param>
        /// <returns>A string with the formatted date</returns>
        public static string ConvertAndFormat(string formatPattern, TimeZoneInfo timeZone, System.DateTime input, bool injectMilliseconds, bool injectOffset)
        {
            // MinValue and MaxValue are treated as "no time" and give an empty string rather than
            // a converted date.
            if (input == System.DateTime.MinValue || input == System.DateTime.MaxValue || input.ToUniversalTime() == System.DateTime.MinValue || input.ToUniversalTime() == System.DateTime.MaxValue)
                return string.Empty;

            var pattern = GetFormatPattern(formatPattern, injectMilliseconds, injectOffset);

            // use the current culture (which can be set by a call to SetThreadCultureFromCurrentUICulture from the UI thread)
            var culture = CultureInfo.CurrentCulture;

            // Converted before formatting so the printed time and the injected offset belong to
            // the given zone.
            var convertedTime = ConvertToTimeZone(timeZone, input);

            var formattedTime = convertedTime.ToString(pattern, culture);

            return string.Format(culture, "{0}{1}", TimestampPrefixForTesting, formattedTime);
        }

        /// <summary>
        /// Converts a Utc time into a date/time value that is specific to a time zone (the one you supply in the timeZone
        /// parameter).
        /// </summary>
        /// <param name="timeZone">The time zone that is to be used to calculate the date/time that results from the Utc time.</param>
        /// <param name="input">The Utc time to convert.</param>
        /// <returns>A DateTimeOffset value that holds the converted time and the offset value.</returns>
        public static System.DateTimeOffset ConvertToTimeZone(TimeZoneInfo timeZone, System.DateTime input)
        {
            // ConvertTime will convert to the  time in the designated time zone, but it will return a DateTime with a Kind property set to DateTimeKind.UTC.  
            //This is misleading, as we have a converted time, not a time that is UTC. Next, we should return a DateTimeOffset (typically with an offset other than 0).
            var utcTranslatedTime = System.TimeZoneInfo.ConvertTime(input, timeZone);
            // The offset is looked up for the UTC instant so that it matches daylight-saving rules
            // at that moment.
            var datetimeOffsetOffset = timeZone.GetUtcOffset(input.ToUniversalTime());
            try
            {
                // Attempt to construct the DateTimeOffset with the appropriate offset
                return new System.DateTimeOffset(utcTranslatedTime, datetimeOffsetOffset);
            }
            catch (System.ArgumentException)
            {
                // if that fails, then use Offset Zero.
                // set offset 0, avoiding ArgumentException: instance has an Offset property value of Zero and a Kind property value of DateTimeKind.Utc
                return new System.DateTimeOffset(input, System.TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Formats the date/time for display to the user using the given string format without converting it to any time zone.
        /// </summary>
        /// <param name="formatPattern">The string to use to format the date/time. If you supply more than one character in
        /// the string, the format is used literally. If you supply a single character, this method treats that character as
        /// a format specifier. See the remarks.</param>
        /// <param name="input">The date/time to format.</param>
        public static string Format(string formatPattern, System.DateTime input)
        {
            return Format(formatPattern, input, false, false);
        }

        /// <summary>
        /// Formats the date/time for display to the user using the given string format without converting it to any time zone.
        /// </summary>
        /// <param name="formatPattern">The string to use to format the date/time. If you supply more than one character in
        /// the string, the format is used literally. If you supply a single character, this method treats that character as
        /// a format specifier. See the remarks.</param>
        /// <param name="input">The date/time to format.</param>
        /// <param name="injectMilliseconds">Inject millisecond value into the given format.</param>
        /// <param name="injectOffset">Inject UTC offset value into the given format.</param>
        public static string Format(string formatPattern, System.DateTime input, bool injectMilliseconds, bool injectOffset)
        {
            var pattern = GetFormatPattern(formatPattern, injectMilliseconds, injectOffset);

            // use the current culture (which can be set by a call to SetThreadCultureFromCurrentUICulture from the UI thread)
            var culture = CultureInfo.CurrentCulture;

            // format in the local timezone
            var text = input.ToString(pattern, culture);

            return string.Format(culture, "{0}{1}", TimestampPrefixForTesting, text);
        }

        /// <summary>
        /// Converts the DateTimeX.FormatString constants into a localized format string which includes the user's timezone
        /// </summary>
        private static string Inject(string inputFormat, bool injectMilliseconds, bool injectTimeZoneOffset)
        {
            // With no injection the input is returned as is, so a single-letter specifier stays a
            // standard format.
            if (!injectMilliseconds && !injectTimeZoneOffset)
            {
                return inputFormat;
            }

            // A one-letter standard format such as "G" has to be expanded to the culture's full
            // pattern, or text could not be inserted after its seconds.
            var pattern = ExpandPattern(inputFormat);
            if (injectMilliseconds)
            {
                pattern = InjectFractionOfSeconds(pattern);
            }
            if (injectTimeZoneOffset)
            {
                pattern = InjectTimeZoneOffset(pattern);
            }
            return pattern;
        }

        /// <summary>
        /// Only single characters are specifiers; longer strings are custom patterns and returned
        /// unchanged.
        /// </summary>
        private static string ExpandPattern(string inputPattern)
        {
            if (inputPattern.Length != 1)
            {
                return inputPattern;
            }
            var dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            string[] formatStrings = dateTimeFormat.GetAllDateTimePatterns(inputPattern[0]);
            if (formatStrings.Length == 0)
            {
                return inputPattern;
            }
            // Only the first of the culture's patterns for the specifier is used.
            return formatStrings[0];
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
                // The last match is used so the insert lands after the final seconds or minutes
                // token of the pattern.
                var index = input.LastIndexOf(searchPattern, System.StringComparison.Ordinal);
                if (index >= 0)
                {
                    // Found the pattern
                    return input.Insert(index + searchPattern.Length, inject);
                }
            }
            // If no token is found, nothing is injected and the pattern is kept.
            return input;
        }

        private static readonly string[] _fractionOfSecondSearchPatterns = new[]
        {
            "s",
        };

        private static readonly string _fractionOfSecondInjectPattern = ".fff";

        /// <summary>
        /// Ordered so the offset goes after AM/PM if present, else after fractions, seconds, then
        /// minutes; "HH:mm:ss.fff" becomes "HH:mm:ss.fff ('UTC'zzz)".
        /// </summary>
        private static readonly string[] _utcOffsetSearchPatterns = new[]
        {
            "tt",
            "f",
            "s",
            "m",
        };

        private static readonly string _utcOffsetInjectPattern = " ('UTC'zzz)";

        /// <summary>
        /// The timestamp pattern to be prefixed before the entire timestamp, defined in app config.
        /// </summary>
        public static string TimestampPrefixForTesting { get; set; }

        private static Dictionary<string, string> _formatPatternsMap = new Dictionary<string, string>();
    }
}
