/*
 * Turns raw counts into short, localized display strings. A byte count is shown in the largest
 * unit it nearly reaches, and a minute count is shown as days, hours or minutes when it divides
 * evenly. Both methods take their text and patterns from FormattingResources and format with the
 * current UI culture. FormatByteSizeString passes the scaled value to GetByteSizeResultString,
 * which picks a pattern by the value's size.
 */
namespace VideoOS.Common.Utilities.Formatting
{
    using System;
    using System.Globalization;

    public static class StringFormatting
    {
        public static string FormatByteSizeString(Int64 bytes)
        {
            // Note that the limits below do not correspond to SI or binary prefixes.
            // Instead they are crafted with pleasant string formatting of probable values in mind.

            if (bytes > 1140536605631578112L)
            {
                const double divisor = 1152921504606846976.0;
                double result = bytes / divisor;
                return GetByteSizeResultString(result, FormattingResources.UnitExabyte);
            }

            // Each threshold is 1013 times the next smaller unit, so the larger unit is used once
            // a value reaches about 0.99 of it. For example, 1,048,000 bytes passes the 1,037,312
            // check and is shown as about 0.9995 megabytes rather than as roughly 1023 kilobytes.
            if (bytes > 1113805278937088L)
            {
                const double divisor = 1125899906842624.0;
                double result = bytes / divisor;
                return GetByteSizeResultString(result, FormattingResources.UnitPetabyte);
            }

            if (bytes > 1087700467712L)
            {
                const double divisor = 1099511627776.0;
                double result = bytes / divisor;
                return GetByteSizeResultString(result, FormattingResources.UnitTerabyte);
            }

            if (bytes > 1062207488L)
            {
                const double divisor = 1073741824.0;
                double result = bytes / divisor;
                return GetByteSizeResultString(result, FormattingResources.UnitGigabyte);
            }

            if (bytes > 1037312L)
            {
                const double divisor = 1048576.0;
                double result = bytes / divisor;
                return GetByteSizeResultString(result, FormattingResources.UnitMegabyte);
            }

            // This is the same rule at the lowest step: 1014 bytes becomes 1014/1024, about 0.99
            // kilobytes.
            if (bytes > 1013L)
            {
                const double divisor = 1024.0;
                double result = bytes / divisor;
                return GetByteSizeResultString(result, FormattingResources.UnitKilobyte);
            }

            // Only exactly one byte gets the singular text. Zero, negative counts and counts from
            // 2 to 1013 all use BytesFormatBytes below.
            if (bytes == 1)
            {
                return FormattingResources.BytesFormatOneByte;
            }

            return string.Format(CultureInfo.CurrentUICulture, FormattingResources.BytesFormatBytes, bytes);
        }

        /// <summary>
        /// Chooses among three format resources by magnitude. For example, 150.3 takes
        /// BytesFormatZeroDigits, 9.5 takes BytesFormatOneDigit, and exactly 9.0 or anything below
        /// it falls through to BytesFormatTwoDigits.
        /// </summary>
        private static string GetByteSizeResultString(double result, string units)
        {
            if (result > 99)
            {
                return string.Format(CultureInfo.CurrentUICulture, FormattingResources.BytesFormatZeroDigits, result, units);
            }

            if (result > 9)
            {
                return string.Format(CultureInfo.CurrentUICulture, FormattingResources.BytesFormatOneDigit, result, units);
            }

            return string.Format(CultureInfo.CurrentUICulture, FormattingResources.BytesFormatTwoDigits, result, units);
        }

        /// <summary>
        /// Only TimeUnit.Minutes is handled; any other unit throws NotSupportedException.
        /// </summary>
        public static string FormatTimeSpanString(Int64 units, TimeUnit inputTimeUnit)
        {
            switch (inputTimeUnit)
            {
                case TimeUnit.Minutes:
                    // Days are tested before hours because every multiple of 1440 is also a
                    // multiple of 60. So 2880 gives 2 days, 120 gives 2 hours, and 90 stays as 90
                    // minutes.
                    if (units > 0 && (units % 1440) == 0)
                    {
                        Int64 days = units / 1440;
                        if (days == 1)
                        {
                            return FormattingResources.TimeFormatOneDay;
                        }

                        return string.Format(CultureInfo.CurrentUICulture, FormattingResources.TimeFormatDays, days);
                    }

                    if (units > 0 && (units % 60) == 0)
                    {
                        Int64 hours = units / 60;
                        if (hours == 1)
                        {
                            return FormattingResources.TimeFormatOneHour;
                        }

                        return string.Format(CultureInfo.CurrentUICulture, FormattingResources.TimeFormatHours, hours);
                    }

                    // Zero and negative counts skip both branches above and reach the plain
                    // minutes format.
                    if (units == 1)
                    {
                        return FormattingResources.TimeFormatOneMinute;
                    }

                    return string.Format(CultureInfo.CurrentUICulture, FormattingResources.TimeFormatMinutes, units);

                default:
                    throw new NotSupportedException("Unsupported TimeUnit value received");
            }
        }
    }
}
