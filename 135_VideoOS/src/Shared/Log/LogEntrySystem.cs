using System;

namespace VideoOS.Shared.Log
{
	/// <summary>
	/// Overrides the basic class to implement a System log entry.
	/// </summary>
	[Serializable()]
	public class LogEntrySystem : LogEntry
	{
		private Guid _eventTypeId;
		private string _eventType;

		/// <summary>
		/// Gets or sets the event type ID.
		/// </summary>
		public Guid EventTypeId
		{
			get {return _eventTypeId;}
			set {_eventTypeId = value;}
		}

		/// <summary>
		/// Gets or sets the event type.
		/// </summary>
		public string EventType
		{
			get {return _eventType;}
			set {_eventType = value;}
		}
		/// <summary>
		/// Initializes a new instance of the LogEntrySystem class.
		/// </summary>
		/// <param name="logEntryId"></param>
		/// <param name="arguments"></param>
		public LogEntrySystem(LogEntryId logEntryId, params string[] arguments): base((int)logEntryId, arguments)
		{
		}

		public LogEntrySystem(LogEntryId logEntryId, Guid sourceId, SourceType sourceType, String sourceName, params string[] arguments): base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			// Entries created without an event type store an empty string and Guid.Empty instead
			// of null.
			_eventType = string.Empty;
			_eventTypeId = Guid.Empty;
		}

		public LogEntrySystem(LogEntryId logEntryId, Guid sourceId, SourceType sourceType, String sourceName, Guid eventTypeId, string eventType, params string[] arguments): base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			_eventType = eventType;
			_eventTypeId = eventTypeId;
		}

	}
}
