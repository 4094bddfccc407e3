namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Used when defining a set and clear state for a log entry definitions.
    /// All clear states are specified as an array and all clear states without an individual one specified will be terminated when the set state is encountered.
    /// </summary>
    public class LogEntryDefinitionState : ILogEntryDefinition
    {
        public LogEntryDefinition LogDefinitionSetState => _logDefinitionSetState;

        public LogEntryDefinition[] LogDefinitionsClearStates => _logDefinitionsClearStates;

        /// <summary>
        /// This is where the recurrence handling is specified to state if the Log Entry should be sent to the log (LogServer). 
        /// Using the handler inside the Logger sets the recurrence handling for all the Clear States as well if any.
        /// </summary>
        public ILogRecurrence RecurrenceHandler { get => _recurrenceHandler; set => _recurrenceHandler = value; }

        private readonly LogEntryDefinition _logDefinitionSetState;
        private readonly LogEntryDefinition[] _logDefinitionsClearStates;
        private ILogRecurrence _recurrenceHandler;

        /// <summary>
        /// This constructor expects the set and clear state to have the same number of parameters and will use the same LogLevel and LogEntryType unless the inputs differ.
        /// </summary>
        /// <param name="logDefinitionSetState">LogEntry definition for the event logged broadcast.</param>
        /// <param name="recurrenceHandler">Recurrence Log Handler used for all the states.</param>
        public LogEntryDefinitionState(LogEntryDefinition logDefinitionSetState, ILogRecurrence recurrenceHandler)
        {
            _logDefinitionSetState = logDefinitionSetState;
            // An empty array keeps clear-state lookups working without a null check.
            _logDefinitionsClearStates = new LogEntryDefinition[0];
            _recurrenceHandler = recurrenceHandler;
        }

        /// <summary>
        /// This constructor expects the set and clear state to have the same number of parameters and will use the same LogLevel and LogEntryType unless the inputs differ.
        /// </summary>
        /// <param name="logDefinitionSetState">LogEntry definition for the event logged broadcast.</param>
        /// <param name="logDefinitionClearState">LogEntry definition for the event logged clear broadcast.</param>
        /// <param name="recurrenceHandler">Recurrence Log Handler used for all the states.</param>
        public LogEntryDefinitionState(LogEntryDefinition logDefinitionSetState, LogEntryDefinition logDefinitionClearState, ILogRecurrence recurrenceHandler)
        {
            _logDefinitionSetState = logDefinitionSetState;
            // A null clear definition here makes GetLogEntryDefinition throw when reached in the
            // loop.
            _logDefinitionsClearStates = new[] { logDefinitionClearState };
            _recurrenceHandler = recurrenceHandler;
        }
        /// <summary>
        /// This constructor expects the set and clear state to have the same number of parameters and will use the same LogLevel and LogEntryType unless the inputs differ.
        /// </summary>
        /// <param name="logDefinitionSetState">LogEntry definition for the event logged broadcast.</param>
        /// <param name="logDefinitionsClearState">Number of LogEntry definition for the event logged clear broadcasts.</param>
        /// <param name="recurrenceHandler">Recurrence Log Handler used for all the states.</param>
        public LogEntryDefinitionState(LogEntryDefinition logDefinitionSetState, LogEntryDefinition[] logDefinitionsClearState, ILogRecurrence recurrenceHandler)
        {
            _logDefinitionSetState = logDefinitionSetState;
            // Stored as given; the caller must pass a non-null array with non-null elements.
            _logDefinitionsClearStates = logDefinitionsClearState;
            _recurrenceHandler = recurrenceHandler;
        }


        /// <summary>
        /// Indicates if the <paramref name="logId"/> is the clear state (not the set state).
        /// </summary>
        /// <param name="logId">LogId</param>
        /// <returns>Returns true if <paramref name="logId"/> is the clear state (not the set state)</returns>
        public bool IsClearState(int logId)
        {
            // Any id other than the set state counts as clear, including ids not in this group, so
            // check GetLogEntryDefinition first when the id may be foreign.
            if (_logDefinitionSetState.LogId == logId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the corresponding LogEntryDefinition with <paramref name="logId"/>
        /// </summary>
        /// <param name="logId">id of the wanted LogEntryDefinition</param>
        /// <returns>returns the LogEntryDefinition if found else null</returns>
        public LogEntryDefinition GetLogEntryDefinition(int logId)
        {
            // The set state is checked first, so a clear definition sharing its id can never be
            // returned.
            if (logId == _logDefinitionSetState.LogId)
            {
                return _logDefinitionSetState;
            }

            // With duplicate clear ids the earliest one in the array wins.
            for (int i = 0; i < _logDefinitionsClearStates.Length; i++)
            {
                if (logId == _logDefinitionsClearStates[i].LogId)
                {
                    return _logDefinitionsClearStates[i];
                }
            }

            // Null means the id belongs to neither the set nor any clear state.
            return null;
        }
    }
}
