namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    public static partial class Logger
    {
        /// <summary>
        /// The debug level of the alarm matrix's log: a debug message is written when its priority
        /// is at most Level (a lower number is more important).
        /// </summary>
        public class LogLevel
        {
            public const int DebugMajor = 2;
            public const int DebugMinor = 3;

            public static LogLevel Instance { get; } = new LogLevel();

            public int Level { get; set; } = DebugMajor;
        }
    }

    /// <summary>
    /// Priorities of log entries below the debug levels: NONE is written at every level.
    /// </summary>
    public static class LogEntryLevel
    {
        public const int NONE = 0;
    }
}
