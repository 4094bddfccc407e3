using System;
using System.Globalization;

using VideoOS.Platform;

namespace VideoOS.LPR.Common.Utils
{
    /// <summary>
    ///     Class for formatting date and time (based on client timezone settings)
    /// </summary>
    public static class DateTimeFormatter
    {
        /// <summary>
        ///     Returns a <see cref="string" /> containing <paramref name="dateTime" /> using short date format.<br />
        /// </summary>
        /// <param name="dateTime"> A <see cref="DateTime" /> containing a date and time value. </param>
        /// <param name="culture">
        ///     An object that supplies culture-specific formatting information in order to localize the output format.
        /// </param>
        /// <returns>
        ///     <see cref="string" /> with <paramref name="dateTime" />.
        ///     Example of German culture format: 27.11.2008
        ///     Example of English (US) culture format: 11/27/2008
        /// </returns>
        public static string ToTimezonedShortDate(DateTime dateTime, CultureInfo culture)
        {
            // TimeZoneInfo.ConvertTime reads the Kind of dateTime: Utc and Local values are
            // converted from that zone, Unspecified values are treated as local time. The target
            // is the time zone picked in the client, so the output can differ from the machine's
            // own zone.
            DateTime timezoneDateTime = TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
            // Only the short date pattern is applied, so any time of day is dropped. For 27
            // November 2008, "de-DE" gives 27.11.2008 and "en-US" gives 11/27/2008.
            return timezoneDateTime.ToString(culture.DateTimeFormat.ShortDatePattern, culture);
        }

        /// <summary>
        ///     Returns a <see cref="string" /> containing <paramref name="dateTime" /> using long time format.<br />
        /// </summary>
        /// <param name="dateTime"> A <see cref="DateTime" /> containing a date and time value. </param>
        /// <param name="culture">
        ///     An object that supplies culture-specific formatting information in order to localize the output format.
        /// </param>
        /// <returns>
        ///     <see cref="string" /> with <paramref name="dateTime" />.
        ///     Example of German culture format: 12:44:00
        ///     Example of English (US) culture format: 12:44:00 AM
        /// </returns>
        public static string ToTimezonedLongTime(DateTime dateTime, CultureInfo culture)
        {
            // This converts the same way as ToTimezonedShortDate, so the date and time parts
            // always agree for one input.
            DateTime timezoneDateTime = TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
            // With the long time pattern, seconds are shown and, in cultures that use it, the
            // AM/PM designator too.
            return timezoneDateTime.ToString(culture.DateTimeFormat.LongTimePattern, culture);
        }

        /// <summary>
        ///     Returns a <see cref="string" /> containing <paramref name="dateTime" /> using short date format and long time
        ///     format.<br />
        /// </summary>
        /// <param name="dateTime"> A <see cref="DateTime" /> containing a date and time value. </param>
        /// <param name="culture">
        ///     An object that supplies culture-specific formatting information in order to localize the output format.
        /// </param>
        /// <returns>
        ///     <see cref="string" /> with <paramref name="dateTime" />.
        ///     Example of German culture format: 27.11.2008 12:44:00
        ///     Example of English (US) culture format: 11/27/2008 12:44:00 AM
        /// </returns>
        public static string ToTimezonedShortDateLongTime(DateTime dateTime, CultureInfo culture)
        {
            // Each part converts dateTime on its own. The joining character is a single space,
            // whatever the culture's own combined pattern would be.
            return ToTimezonedShortDate(dateTime, culture) + ' ' + ToTimezonedLongTime(dateTime, culture);
        }

        /// <summary>
        ///     Returns a <see cref="string" /> containing <paramref name="dateTime" /> using full date and time format.<br />
        /// </summary>
        /// <param name="dateTime"> A <see cref="DateTime" /> containing a date and time value. </param>
        /// <param name="culture">
        ///     An object that supplies culture-specific formatting information in order to localize the output format.
        /// </param>
        /// <returns>
        ///     <see cref="string" /> with <paramref name="dateTime" />.
        ///     Example of German culture format: Donnerstag, 27. November 2008 12:44:00
        ///     Example of English (US) culture format: Thursday, November 27, 2008 12:44:00 AM
        /// </returns>
        public static string ToTimezonedFullDateTime(DateTime dateTime, CultureInfo culture)
        {
            // FullDateTimePattern spells out the weekday and month names in the given culture, so
            // the text is only as localized as the culture passed in.
            DateTime timezoneDateTime = TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
            return timezoneDateTime.ToString(culture.DateTimeFormat.FullDateTimePattern, culture);
        }

        /// <summary>
        ///     The short date of <paramref name="dateTime" /> in the client's time zone and the current culture.
        /// </summary>
        public static string ToShortDate(this DateTime dateTime)
        {
            return ToTimezonedShortDate(dateTime, CultureInfo.CurrentCulture);
        }

        /// <summary>
        ///     The long time of <paramref name="dateTime" /> in the client's time zone and the current culture.
        /// </summary>
        public static string ToLongTime(this DateTime dateTime)
        {
            return ToTimezonedLongTime(dateTime, CultureInfo.CurrentCulture);
        }

        /// <summary>
        ///     The long date of <paramref name="dateTime" /> in the client's time zone and the current culture.
        /// </summary>
        public static string ToLongDate(this DateTime dateTime)
        {
            DateTime timezoneDateTime = TimeZoneInfo.ConvertTime(dateTime, ClientControl.Instance.SelectedTimeZoneInfo);
            return timezoneDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern, CultureInfo.CurrentCulture);
        }

        /// <summary>
        ///     The short date and long time of <paramref name="dateTime" /> in the client's time zone and the current
        ///     culture.
        /// </summary>
        public static string ToShortDateLongTime(this DateTime dateTime)
        {
            return ToTimezonedShortDateLongTime(dateTime, CultureInfo.CurrentCulture);
        }
    }
}
