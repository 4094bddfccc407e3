namespace VideoOS.Platform.Log

{/// <summary>
 /// Log severity (<see cref="Entry.Severity"/>) values.
 /// </summary>
    public static class Severity
    {
        /// <summary>
        /// Critical severity level.
        /// </summary>
        public const string Error = "Error";
        /// <summary>
        /// Severity level indicating warnings.
        /// </summary>
        public const string Warning = "Warning";
        /// <summary>
        /// Informational severity level.
        /// </summary>
        public const string Info = "Info";
        /// <summary>
        /// Debug log severity level.
        /// </summary>
        public const string Debug = "Debug";
    }
}
