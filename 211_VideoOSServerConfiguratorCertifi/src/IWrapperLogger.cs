namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Generic access to a logger.
    /// </summary>
    public interface IWrapperLogger
    {
        /// <summary>
        /// Get the path to the logfile of this log.
        /// </summary>
        string LogFilePath {
            // Read-only, so callers can locate the log file but cannot redirect where it is
            // written.
            get;
        }

        /// <summary>
        /// Log a debug entry in the log.
        /// </summary>
        /// <param name="entry">Message to log.</param>
        void LogDebug(string entry);

        /// <summary>
        /// Log an error entry in the log.
        /// </summary>
        /// <param name="entry">Message to log.</param>
        void LogError(string entry);

        /// <summary>
        /// Log an info entry in the log.
        /// </summary>
        /// <param name="entry">Message to log.</param>
        void LogInfo(string entry);

        /// <summary>
        /// Log a warning entry in the log.
        /// </summary>
        /// <param name="entry">Message to log.</param>
        void LogWarning(string entry);
    }
}
