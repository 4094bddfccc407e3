namespace VideoOS.Platform.Transact.Internal.Logging
{
    /// <summary>
    /// Simple logging mechanism for the Connector framework.
    /// </summary>
    public interface IPlatformLog
    {
        /// <summary>
        /// Appends the specified text to the log, with a lower severity level than the default log level.
        /// </summary>
        /// <param name="where">Who is calling the log (typically the calling instance of this.GetType()).</param>
        /// <param name="text">The message to write to the log.</param>
        void Info(string where, string text);

        /// <summary>
        /// Appends the specified text to the log, with an appropriate severity level.
        /// </summary>
        /// <param name="where">Who is calling the log (typically the calling instance of this.GetType()).</param>
        /// <param name="text">The message to write to the log.</param>
        void Error(string where, string text);
    }
}
