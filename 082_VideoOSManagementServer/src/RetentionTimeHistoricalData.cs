using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A value that a storage's retention time counter had at a time, which the retention time
    /// forecast is calculated from.
    /// </summary>
    public sealed class RetentionTimeHistoricalData
    {
        public double Value { get; set; }

        public DateTime Time { get; set; }
    }
}
