namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Common interface for file targets (normal and additional).
    /// </summary>
    public interface IFileTargetConfigurationBase : ITargetConfiguration
    {
        /// <summary>
        /// Gets the path for the logs.
        /// </summary>
        string LogFilePath { get; }
        /// <summary>
        /// Gets a flag indicating if Archiving is used.
        /// </summary>
        bool Archive { get; }
        /// <summary>
        /// Gets the size above which the log is archived.
        /// </summary>
        long ArchiveAboveSize { get; }

        /// <summary>
        /// Gets the number of days for how long the log is retained;
        /// </summary>
        int RetentionTimeDays { get; }
    }
}
