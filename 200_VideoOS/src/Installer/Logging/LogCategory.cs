namespace VideoOS.Installer.Logging
{
    /// <summary>
    /// Specifies the severity of the event. Specify 'Warning' to log a warning, 'Information' to log an
    /// information message, 'Critical' to log a critical exception, 'Error' to log an error,
    /// 'ActivityTracing' to write an activity tracing event to help understand the application flow
    /// when debugging an application, and 'Verbose' to log detail that could be useful, even
    /// if not needed.
    /// </summary>
    /// <remarks>
    /// Specify 'ActivityTracing' to log start and end of application tasks like opening and closing of
    /// the wizard.
    /// Specify 'Verbose' to generate very detailed log messages.
    /// </remarks>
    public enum LogCategory
    {
        /// <summary>
        /// Log a warning
        /// </summary>
        Warning,
        /// <summary>
        /// Log an information message
        /// </summary>
        Information,
        /// <summary>
        /// Log a critical exception
        /// </summary>
        Critical,
        /// <summary>
        /// Log an error
        /// </summary>
        Error,
        /// <summary>
        /// Log an activity tracing event
        /// </summary>
        ActivityTracing,
        /// <summary>
        /// Log a verbose event
        /// </summary>
        Verbose
    }
}
