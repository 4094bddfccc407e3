namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Passes the first set state and suppresses every later one until a clear state arrives; only
    /// the clear resets nothing here, so suppression lasts for the life of this instance.
    /// </summary>
    public class LogIgnoreRecurrenceHandler : ILogRecurrence
    {
        private bool _initiated;

        /// <inheritdoc cref="ILogRecurrence.CheckLog"/>
        public LogCheckResult CheckLog(LogEntry logEntry, bool setState)
        {
            if (!setState)
            {
                // Clear states should always be logged and should terminate any other state Log handler.
                return LogCheckResult.LogAndTerminate;
            }

            // A repeated set state after the first is dropped, even if a clear was seen in
            // between, because the flag is never reset.
            if (_initiated)
            {
                return LogCheckResult.Nothing;
            }

            _initiated = true;
            return LogCheckResult.Log;
        }

        /// <inheritdoc cref="ILogRecurrence.Clone"/>
        public ILogRecurrence Clone()
        {
            // Returns a fresh instance so the copy starts unlogged instead of inheriting this
            // suppression state.
            return new LogIgnoreRecurrenceHandler();
        }
    }
}
