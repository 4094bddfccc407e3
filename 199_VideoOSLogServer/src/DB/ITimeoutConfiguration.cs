namespace VideoOS.LogServer.DB
{
    /// <summary>
    ///     Timeouts used for the database operations.
    /// </summary>
    public interface ITimeoutConfiguration
    {
        /// <summary>
        ///     Timeout for reading filter values.
        /// </summary>
        int? FilterValuesReadTimeout { get; }

        /// <summary>
        ///     Timeout for reading logs.
        /// </summary>
        int? LogsReadTimeout { get; }

        /// <summary>
        ///     Timeout for writing logs.
        /// </summary>
        int? LogsWriteTimeout { get; }

        /// <summary>
        ///     Timeout for log configuration operations.
        /// </summary>
        int? LogConfigurationTimeout { get; }
    }
}
