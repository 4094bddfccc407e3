namespace VideoOS.Utilities.DateTimeHelper
{
    /// <summary>
    /// Parses strings into date/time values, inferring their time zone from the current user locale.
    /// </summary>
    public class DateTimeParser
    {
        /// <summary>
        /// Parses the string into a date/time value, and converts using a local time zone, output as UTC.
        /// </summary>
        public static System.DateTime ParseAndConvertToUtc(string input, System.TimeZoneInfo sourceTimeZone)
        {
            // The parsed value is read as a time in sourceTimeZone and returned in UTC.
            return ParseAndConvert(input, sourceTimeZone, System.TimeZoneInfo.Utc);
        }

        /// <summary>
        /// Parses the string into a date/time value, and converts using a local time zone, output as local time.
        /// </summary>
        public static System.DateTime ParseAndConvertToLocal(string input, System.TimeZoneInfo sourceTimeZone)
        {
            return ParseAndConvert(input, sourceTimeZone, System.TimeZoneInfo.Local);
        }

        /// <summary>
        /// Parses the string into a date/time value, and converts using a local time zone.
        /// </summary>
        /// <returns>Parsed date/time value.</returns>
        public static System.DateTime ParseAndConvert(string input, System.TimeZoneInfo sourceTimeZone, System.TimeZoneInfo destinationTimeZone)
        {
            // Parse uses the thread's current culture and throws on text it cannot read.
            var dateTime = System.DateTime.Parse(input);
            // ConvertTime throws if the parsed value's Kind does not agree with sourceTimeZone.
            return System.TimeZoneInfo.ConvertTime(dateTime, sourceTimeZone, destinationTimeZone);
        }


        /// <summary>
        /// Attempts to parse the string into a date/time value, and converts using a local time zone, output as UTC.  If the 
        /// parse operation fails, returns false.  Never throws an exception.
        /// </summary>
        public static bool TryParseAndConvertToUtc(string input, System.TimeZoneInfo sourceTimeZone, out System.DateTime utcTime)
        {
            return TryParseAndConvert(input, sourceTimeZone, System.TimeZoneInfo.Utc, out utcTime);
        }

        /// <summary>
        /// Attempts to parse the string into a date/time value, and converts using a local time zone, output as local time.  If the 
        /// parse operation fails, returns false. Never throws an exception.
        /// </summary>
        public static bool TryParseAndConvertToLocal(string input, System.TimeZoneInfo sourceTimeZone, out System.DateTime localTime)
        {
            return TryParseAndConvert(input, sourceTimeZone, System.TimeZoneInfo.Local, out localTime);
        }

        /// <summary>
        /// Attempts to parse the string into a date/time value, and converts it into the destination time zone.  If the 
        /// parse operation fails, returns false.  Never throws an exception.
        /// </summary>
        /// <returns>True on successful parsing.</returns>
        public static bool TryParseAndConvert(string input, System.TimeZoneInfo sourceTimeZone, System.TimeZoneInfo destinationTimeZone, out System.DateTime convertedTime)
        {
            try
            {
                // Parse using the current culture. This may be set by a call to SetThreadCultureFromCurrentUICulture.
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                System.DateTime inputTime;
                // The parse result is kept and returned after conversion; on failure inputTime is
                // MinValue and convertedTime is whatever conversion of it gives.
                var dateTimeParseSuccess = System.DateTime.TryParse(input, out inputTime);
                convertedTime = System.TimeZoneInfo.ConvertTime(inputTime, sourceTimeZone, destinationTimeZone);
                return dateTimeParseSuccess;
            }
            catch (System.OutOfMemoryException)
            {
                // Out-of-memory is rethrown; every other exception becomes a false result.
                throw;
            }
            catch
            {
                // The out value has to be set on every path; MinValue marks the failure.
                convertedTime = System.DateTime.MinValue;
                return false;
            }
        }
    }
}
