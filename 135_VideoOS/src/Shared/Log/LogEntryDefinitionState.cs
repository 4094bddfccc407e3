/*
 * Groups the log definition that marks a state as set with one or more definitions that mark it as
 * cleared, plus an ILogRecurrence handler kept for callers. Three constructors cover the cases:
 * the set definition doubling as its own clear definition, one separate clear definition, or a
 * caller-supplied array. IsClearState and GetLogEntryDefinition then check an incoming log ID
 * against these definitions.
 */
namespace VideoOS.Shared.Log
{
    using ILogEntryDefinition = VideoOS.Common.Integration.ILogEntryDefinition;

	/// <summary>
	/// The definition for Set and Clear state with added functionality to handle released output state.
	/// </summary>
	public class LogEntryDefinitionState : ILogEntryDefinition
	{
		private LogEntryDefinition	_logDefinitionSetState;
		private LogEntryDefinition[]	_logDefinitionsClearState;
		private ILogRecurrence		_recurrenceHandler;			// The recurrence handling used to determine whether the output has recurred

		// Fetch the Set State definition
		/// <summary>
		/// <see cref="VideoOS.Shared.Log.LogEntryDefinition">VideoOS.Shared.Log.LogEntryDefinition</see> that is used for Set State.
		/// </summary>
		public LogEntryDefinition LogDefinitionSetState
		{
			get { return _logDefinitionSetState; }
		}

		// Fetch the Clear State definition
		/// <summary>
		/// LogEntryDefinition[] that is used for Clear States.
		/// </summary>
		public LogEntryDefinition[] LogDefinitionsClearState
		{
			// Returns the internal array itself, so changes to its elements affect later lookups.
			get { return _logDefinitionsClearState; }
		}

		// Fetch the recurrence handling used to determine whether the output has been recurred
		/// <summary>
		/// Collection recurrence handler.
		/// </summary>
		public ILogRecurrence RecurrenceHandler
		{
			get { return _recurrenceHandler; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="logDefinitionSetState"><see cref="VideoOS.Shared.Log.LogEntryDefinition">VideoOS.Shared.Log.LogEntryDefinition</see> that is used for Set State.</param>
		/// <param name="recurrenceHandler">Collection recurrence handler.</param>
		public LogEntryDefinitionState(LogEntryDefinition logDefinitionSetState, ILogRecurrence recurrenceHandler)
		{
			_logDefinitionSetState = logDefinitionSetState;
			// With only a set definition given, the clear array holds that same definition.
			_logDefinitionsClearState	= new LogEntryDefinition[] {logDefinitionSetState};
			_recurrenceHandler	= recurrenceHandler;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="logDefinitionSetState"><see cref="VideoOS.Shared.Log.LogEntryDefinition">VideoOS.Shared.Log.LogEntryDefinition</see> that is used for Set State.</param>
		/// <param name="logDefinitionClearState"><see cref="VideoOS.Shared.Log.LogEntryDefinition">VideoOS.Shared.Log.LogEntryDefinition</see> that is used for Clear State.</param>
		/// <param name="recurrenceHandler">Collection recurrence handler.</param>
		public LogEntryDefinitionState(LogEntryDefinition logDefinitionSetState, LogEntryDefinition logDefinitionClearState, ILogRecurrence recurrenceHandler)
		{
			_logDefinitionSetState = logDefinitionSetState;
			_logDefinitionsClearState	= new LogEntryDefinition[] {logDefinitionClearState};
			_recurrenceHandler	= recurrenceHandler;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="logDefinitionSetState"><see cref="VideoOS.Shared.Log.LogEntryDefinition">VideoOS.Shared.Log.LogEntryDefinition</see> that is used for Set State.</param>
		/// <param name="logDefinitionsClearState"><see cref="VideoOS.Shared.Log.LogEntryDefinition">VideoOS.Shared.Log.LogEntryDefinition</see>[] that are used for Clear States.</param>
		/// <param name="recurrenceHandler">Collection recurrence handler.</param>
		public LogEntryDefinitionState(LogEntryDefinition logDefinitionSetState, LogEntryDefinition[] logDefinitionsClearState, ILogRecurrence recurrenceHandler)
		{
			_logDefinitionSetState		= logDefinitionSetState;
			// Keeps the array reference as passed. It and its elements must be non-null for
			// GetLogEntryDefinition to look up IDs other than the set ID.
			_logDefinitionsClearState	= logDefinitionsClearState;
			_recurrenceHandler			= recurrenceHandler;
		}

		/// <summary>
		/// Determine whether a particular Log ID is defined to be a Clear State.
		/// </summary>
		/// <param name="logId">The Log ID to check.</param>
		/// <returns><c>true</c> if defined to be Clear State.</returns>
		public bool IsClearState(int logId)
		{
			// Any ID other than the set definition's counts as clear, whether or not it appears in
			// the clear array. With set ID 10 and clear IDs {11}, both 11 and 12 return true and
			// 10 returns false, even when the set definition is also the only clear one.
			return  _logDefinitionSetState.LogId != logId;
		}

		/// <summary>
		/// Get the Log Entry Definition for a particular Log ID.
		/// </summary>
		/// <param name="logId">Event Log ID to retrieve the definition for.</param>
		/// <returns>The definition if the Event Log ID is known, otherwise null.</returns>
		public LogEntryDefinition GetLogEntryDefinition(int logId)
		{
			// The set definition is checked first, so when it also sits in the clear array after
			// the one-definition constructor, it is returned from here.
			if (logId == _logDefinitionSetState.LogId)
				return _logDefinitionSetState;

			for (int i = 0; i < _logDefinitionsClearState.Length; i++)
			{
				// A linear search returns the first match, and an ID found nowhere gives null.
				if (logId == _logDefinitionsClearState[i].LogId)
					return _logDefinitionsClearState[i];
			}

			return null;			// Out of range
		}
	}
}
