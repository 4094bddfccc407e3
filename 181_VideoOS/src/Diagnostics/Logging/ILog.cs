namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// Semantic provider wrapper for logging, this is intended to make the logging semantics more precise
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Debug level logging
        /// </summary>
        bool IsDebugEnabled { get; }

        /// <summary>
        /// Debug level logging
        /// </summary>
        /// <param name="entry"></param>
        void LogDebug(string entry);

        /// <summary>
        /// Debug level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        void LogDebug(string entryFormat, params object[] args);

        /// <summary>
        /// Info level logging
        /// </summary>
        bool IsInfoEnabled { get; }

        /// <summary>
        /// Base level logging
        /// </summary>
        /// <param name="entry"></param>
        void LogInfo(string entry);

        /// <summary>
        /// Base level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        void LogInfo(string entryFormat, params object[] args);

        /// <summary>
        /// Warning level logging
        /// </summary>
        bool IsWarningEnabled { get; }

        /// <summary>
        /// Warning level logging
        /// </summary>
        /// <param name="entry"></param>
        void LogWarning(string entry);

        /// <summary>
        /// Warning level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        void LogWarning(string entryFormat, params object[] args);

        /// <summary>
        /// Error level logging
        /// </summary>
        bool IsErrorEnabled { get; }

        /// <summary>
        /// Error level logging
        /// </summary>
        /// <param name="entry"></param>
        void LogError(string entry);

        /// <summary>
        /// Error level logging
        /// </summary>
        /// <param name="entryFormat"></param>
        /// <param name="args"></param>
        void LogError(string entryFormat, params object[] args);

       /// <summary>
       /// Flushes pending output, including queued async writes, before shutdown.
       /// </summary>
       void Flush();
    }


}
