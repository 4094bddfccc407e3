using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Flags enum. All equals CommandText | Statistics (1 | 2 = 3). A new option needs the next
    /// power of two, 4, and All must then be updated.
    /// </summary>
    [Flags]
    public enum GeminiDatabaseLoggingOptions
    {
        /// <summary>
        /// No logging
        /// </summary>
        None = 0,

        /// <summary>
        /// Show command text (default)
        /// </summary>
        CommandText = 1,

        /// <summary>
        /// Show performance statistics
        /// </summary>
        Statistics = 2,

        /// <summary>
        /// All options set
        /// </summary>
        All = 3
    }
}
