namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Log configuration interface 
    /// </summary>
    public interface IFileTargetConfigurationBase: ITargetConfiguration
    {
        /// <summary>
        /// Get path to write log file to
        /// </summary>
        string LogFilePath { get; }

        /// <summary>
        /// Get archive state - If true the logfile will be archived according to <see cref="ArchiveAboveSize"/> otherwise it will be rolled over when it reaches the <see cref="ArchiveAboveSize"/>
        /// </summary>
        bool Archive { get; }

        /// <summary>
        /// Get the max size of a log file in bytes until its rolled over or archived depending on <see cref="Archive"/> flag
        /// </summary>
        long ArchiveAboveSize { get; }

        /// <summary>
        /// Get a number of days to retain archived logs if <see cref="Archive"/> is true.
        /// </summary>
        int RetentionTimeDays { get; }

    }
    /// <summary>
    /// Log configuration interface 
    /// </summary>
    public interface IDistinctLoggerTarget : ITargetConfiguration
    {
        /// <summary>
        /// Get the logger name
        /// </summary>
        string LoggerName { get; }
    }
}
