using System;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Helper class used to convert Epoch Time (1970) to .Net Framework time-span.
    /// </summary>
    public static class ConvertEpochTime
    {
        /// <summary>
        /// The number of ticks in .NET time stamps counted up to 00:00:00 January 1st 1970
        /// </summary>
        private static long TICKS_TO_EPOCH_1970 = 621355968000000000;

        /// <summary>
        /// Helper function to convert Unix epoch time (January 1st, 1970)
        /// to .NET DateTime. To convert, the devices epoch time in milliseconds counted since
        /// January 1st 1970 is provided as the method parameter.
        /// </summary>
        /// <param name="msSinceEpochUtc">Milliseconds since January 1st 1970 at UTC.</param>
        /// <returns>Corresponping DateTime specified in UTC.</returns>
        public static DateTime EpochTime2DateTime(long msSinceEpochUtc)
        {
            if (msSinceEpochUtc < 0)
            {
                // Times before 1970 are clamped to the epoch, not represented as earlier dates.
                msSinceEpochUtc = 0;
            }
            // One millisecond is 10,000 ticks; e.g. 1,000 ms gives 10,000,000 ticks after the 1970
            // tick count. Very large inputs can overflow or exceed DateTime's range.
            return new DateTime((msSinceEpochUtc * 10000) + TICKS_TO_EPOCH_1970, DateTimeKind.Utc);
        }

        /// <summary>
        /// Convert DateTime to epoch time
        /// </summary>
        /// <param name="utcTime">DateTime to convert</param>
        /// <returns>Epoch time</returns>
        public static long DateTime2EpochTime(DateTime utcTime)
        {
            // Kind is not checked; the ticks are taken as UTC. Times at or before the epoch return
            // 0.
            if (utcTime.Ticks <= TICKS_TO_EPOCH_1970)
                return 0;
            // Integer division truncates sub-millisecond ticks; e.g. 15,000 ticks past the epoch
            // gives 1 ms.
            return (utcTime.Ticks - TICKS_TO_EPOCH_1970) / 10000;
        }
    }
}
