namespace VideoOS.Common.Integration.Logging
{
    /// <summary>
    /// Type of server log entry
    /// </summary>
    public enum ServerLogType
    {
        /// <summary>
        /// Audit log entry
        /// </summary>
        Audit = 0,

        /// <summary>
        /// System log entry
        /// </summary>
        Server = 1,

        /// <summary>
        /// Rule log entry
        /// </summary>
        Rule = 2,
    }
}
