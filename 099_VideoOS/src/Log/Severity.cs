namespace VideoOS.Log
{
    /// <summary>
    /// defined a set of possible values for log entry severity
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// define an Error severity
        /// </summary>
        Error,

        /// <summary>
        /// define a Warning severity
        /// </summary>
        Warning,

        /// <summary>
        /// define an Information severity
        /// </summary>
        Info,

        /// <summary>
        /// define a Debug severity
        /// </summary>
        Debug
    }
}
