namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Groups several definitions that share one recurrence handler, looked up by id.
    /// </summary>
    public class LogEntryDefinitionChangeState : ILogEntryDefinition
    {
        /// <summary>
        /// Exposes the array the caller passed in, so changes made through it affect lookups.
        /// </summary>
        public LogEntryDefinition[] LogEntryDefinitions => _logEntryDefinitions;

        /// <summary>
        /// This is where the recurrence handling is specified to state if the Log Entry should be sent to the log (LogServer). Using the handler inside the Logger sets the recurrence handling for all the Clear States as well if any.
        /// </summary>
        public ILogRecurrence RecurrenceHandler { get => _recurrenceHandler; set => _recurrenceHandler = value; }

        private readonly LogEntryDefinition[] _logEntryDefinitions;
        private ILogRecurrence _recurrenceHandler;

        /// <summary>
        /// The array is stored without copying; a null array makes GetLogEntryDefinition throw.
        /// </summary>
        public LogEntryDefinitionChangeState(LogEntryDefinition[] logDefinitions, ILogRecurrence recurrenceHandler)
        {
            _logEntryDefinitions = logDefinitions;
            _recurrenceHandler = recurrenceHandler;
        }

        /// <summary>
        /// Retrieve LogLevel for use with setting the LogLevel in a LogEntry to be logged.
        /// </summary>
        public LogEntryDefinition GetLogEntryDefinition(int logId)
        {
            // Linear scan; with duplicate ids the first match wins.
            foreach (var entryDefinition in _logEntryDefinitions)
            {
                if (entryDefinition.LogId == logId)
                {
                    return entryDefinition;
                }
            }

            // Null means the id is not part of this group, so callers must check before use.
            return null;
        }
    }
}
