namespace VideoOS.Management.Server {
    using System;

    /// <summary>
    /// Converts between database timestamps in milliseconds since 1970 UTC and DateTime values; 0
    /// stands for "no date" in both directions.
    /// </summary>
    internal static class DbDateTimeUtilities {

        private static long TICKS_TO_EPOCH_1970 = 621355968000000000L; // The number of ticks between 1/1/0001 12:00am and 1/1/1970 12:00am

        /// <summary>
        /// Convert database date and time format (nr of milliseconds since Epoch) to DateTime object.
        /// </summary>
        /// <param name="msSinceEpochUtc">Milliseconds since EPOCH - January 1, 1970</param>
        /// <returns>DateTime object</returns>
        public static DateTime Db2DateTime(long msSinceEpochUtc) {
            // Zero maps to DateTime.MinValue with unspecified kind, not to 1970, so an unset
            // database value reads back as MinValue.
            if (msSinceEpochUtc == 0) return new DateTime(0);
            // One millisecond is 10000 ticks, e.g. 1500 ms gives 15000000 ticks plus the epoch
            // offset.
            return new DateTime((long)(msSinceEpochUtc) * 10000 + TICKS_TO_EPOCH_1970, DateTimeKind.Utc);
        }

        /// <summary>
        /// Convert DateTime to database date and time format (nr of milliseconds since Epoch)
        /// </summary>
        /// <param name="utcTime">The UTC time as DateTime object</param>
        /// <returns>Milliseconds</returns>
        public static long DateTime2Db(DateTime utcTime) {
            // Times before 1970, including DateTime.MinValue, are stored as 0; the input kind is
            // not checked, so the caller must pass UTC.
            if (utcTime.Ticks < TICKS_TO_EPOCH_1970) return 0;
            // Integer division drops sub-millisecond ticks, so a round trip loses precision below
            // one millisecond.
            return (utcTime.Ticks - TICKS_TO_EPOCH_1970) / 10000;
        }
    }
}
