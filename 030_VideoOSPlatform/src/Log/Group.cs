namespace VideoOS.Platform.Log
{
    /// <summary>
    /// Log group (<see cref="Entry.Group"/>) values.
    /// </summary>
    public static class Group
    {
        /// <summary>
        /// Messages written to the system log.
        /// </summary>
        public const string System = "System";
        /// <summary>
        /// Messages written to the audit log.
        /// </summary>
        public const string Audit = "Audit";
        /// <summary>
        /// Messages written from events.
        /// </summary>
        public const string Event = "Event";
        /// <summary>
        /// Messages written from rules.
        /// </summary>
        public const string Rules = "Rules";
    }
}
