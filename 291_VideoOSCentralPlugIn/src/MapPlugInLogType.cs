namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// Different log types that MapPlugIns can use when logging interesting
    /// events.
    /// </summary>
    public enum MapPlugInLogType
    {
        /// <summary>
        /// Information (EventLogEntryType.Information)
        /// </summary>
        info,

        /// <summary>
        /// Error (EventLogEntryType.Error)
        /// </summary>
        error,

        /// <summary>
        /// Debug = Error (EventLogEntryType.Error)
        /// </summary>
        debug,

        /// <summary>
        /// Audit = SuccessAudit (EventLogEntryType.SuccessAudit)
        /// </summary>
        audit
    }
}
