namespace VideoOS.LogServer.Configuration.Data
{
    /// <summary>
    /// Holds the configured retention values.
    /// </summary>
    internal struct LogRetentions
    {
        /// <summary>
        /// The days of retention for the audit log.
        /// </summary>
        public int AuditLogRetention { get; set; }

        /// <summary>
        /// The days of retention for the system log.
        /// </summary>
        public int SystemLogRetention { get; set; }

        /// <summary>
        /// The days of retention for the rule log.
        /// </summary>
        public int RuleLogRetention { get; set; }
    }
}
