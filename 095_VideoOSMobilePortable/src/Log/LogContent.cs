namespace VideoOS.Mobile.Portable.Log
{
    /// <summary>
    /// Kind (level) of a log entry. Higher values are more verbose: BaseLogger keeps an entry only
    /// when its level is not above LogLevel, and Disabled, the lowest, always passes.
    /// </summary>
    public enum LogContent
    {
        Disabled = 0,
        Error,
        Warning,
        Info,
        Debug,
        Trace,
        Communication,
        /// <summary>
        /// Kinds the Windows implementer accepts and drops.
        /// </summary>
        Audit,
        Config,
        Other,
    }
}
