namespace VideoOS.Recorder
{
    /// <summary>
    /// Failover database storage configuration
    /// </summary>
    public interface IFailoverStorageConfig
    {
        /// <summary>
        /// Gets the maximum database storage retention in minutes in failover database banks
        /// </summary>
        int MaxRetentionMinutes { get; }
        /// <summary>
        /// Gets the maximum database storage size in mb in failover database banks
        /// </summary>
        int MaxSizeMB { get; }
    }
}
