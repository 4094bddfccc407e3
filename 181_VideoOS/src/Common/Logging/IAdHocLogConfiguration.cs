namespace VideoOS.Common.Logging
{
    /// <summary>
    /// Collected configuration provided by the calling code like command line arguments, environment variables or else.
    /// </summary>
    public interface IAdHocLogConfiguration
    {
        /// <summary>
        /// Gets the log base folder.
        /// </summary>
        string LogBaseFolder { get; }

        /// <summary>
        /// Gets the name of the file to use for the normal file log.
        /// </summary>
        string FileLogName { get; }

        /// <summary>
        /// Gets the name of the file to use for additional file log.
        /// </summary>
        string AdditionalFileLogName { get; }

        /// <summary>
        /// Gets a value indicating whether to log to a file log.
        /// </summary>
        bool LogToFileLog { get; }

        /// <summary>
        /// Gets a value indicating whether to log to a console log.
        /// </summary>
        bool LogToConsoleLog { get; }


        /// <summary>
        /// Gets a value indicating whether to log to the additional file log.
        /// </summary>
        bool LogToAdditionalFileLog { get; }

        /// <summary>
        /// Gets the name of the file target logger to log to.
        /// </summary>
        string AdditionalFileTargetLoggerName { get; }
    }
}
