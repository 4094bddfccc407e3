using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Which history of a retention time counter to read: SampleCount samples over Days days from
    /// StartDate.
    /// </summary>
    public sealed class RetentionTimeQueryData
    {
        public int CounterInstanceId { get; set; }

        public DateTime StartDate { get; set; }

        public int Days { get; set; }

        public int SampleCount { get; set; }
    }
}
