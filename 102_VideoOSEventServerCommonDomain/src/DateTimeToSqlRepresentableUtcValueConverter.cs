using System;
using System.Data.SqlTypes;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Converts DateTime to SQL representable format.
    /// </summary>
    public static class DateTimeToSQLRepresentableUTCValueConverter
    {
        /// <summary>
        /// Converts the specified date time to SQL representable format.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>DateTime representable with SQL</returns>
        public static DateTime Convert(DateTime dateTime)
        {
            // Converts to UTC first; a value of Unspecified kind is treated as local time.
            DateTime utcDateTime = dateTime.ToUniversalTime();
            // Clamps into SqlDateTime's range, e.g. DateTime.MinValue becomes SqlDateTime.MinValue
            // instead of failing on insert.
            if (utcDateTime < (DateTime)SqlDateTime.MinValue)
            {
                utcDateTime = (DateTime)SqlDateTime.MinValue;
            }

            if (utcDateTime > (DateTime)SqlDateTime.MaxValue)
            {
                utcDateTime = (DateTime)SqlDateTime.MaxValue;
            }

            return utcDateTime;
        }
    }
}
