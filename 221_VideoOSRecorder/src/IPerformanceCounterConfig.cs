namespace VideoOS.Recorder
{
    /// <summary>
    /// Configuration used for performance counters
    /// </summary>
    public interface IPerformanceCounterConfig
    {
        /// <summary>
        /// Gets the time between each increment of the device disk usage counter.
        /// </summary>
        int DeviceDiskUsageIncrementIntervalInSeconds { get; }

        /// <summary>
        /// Gets the time between each increment of the media database disk usage counter.
        /// </summary>
        int MediaDBDiskUsageIncrementIntervalInSeconds { get; }

    }
}
