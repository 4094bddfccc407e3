using System;
using System.Globalization;

namespace VideoOS.EventServer.Common.Infrastructure
{
    /// <summary>
    /// Conversions of the values that the REST filters (056) and the search conditions (029) read
    /// from text.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// A date and time in ISO 8601 (or another form that the invariant culture reads), as UTC.
        /// </summary>
        /// <exception cref="FormatException">The text is no date and time.</exception>
        public static DateTime ParseDateTimeString(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }
    }
}
