/*
 * Log entry that adds a service name, an event type ID and name, and a Hashtable of metadata to
 * the base entry's fields. Both constructors cast the LogEntryId enum to int to get the base log
 * ID.
 */
using System;
using System.Collections;
using VideoOS.Shared.Log;

namespace VideoOS.Shared.Log
{
    [Serializable]
	public class LogEntryEvent : LogEntry
	{
        public string ServiceName { get { return _serviceName; } set { _serviceName = value; } }
		private string _serviceName;

        public Guid EventTypeId { get { return _eventTypeId; } set { _eventTypeId = value; } }
        private Guid _eventTypeId;
		public string EventType { get { return _eventType; } set { _eventType = value; } }
        private string _eventType;
		/// <summary>
		/// Holds the caller's table itself. It is null when the short constructor is used.
		/// </summary>
		public Hashtable Metadata { get { return _metadata; } set { _metadata = value; } }
        private Hashtable _metadata;
        /// <summary>
		/// Setter for deserialization
        /// </summary>
		public string MetadataAsXml { get { return string.Empty;} set {}  }
        
        /// <summary>
        /// Sets only the log ID and arguments. ServiceName, EventType and Metadata stay null,
        /// EventTypeId stays Guid.Empty, and the source fields take the base defaults.
        /// </summary>
        public LogEntryEvent(LogEntryId logEntryId, params string[] arguments)
            : base((int)logEntryId, arguments)
        {
        }

        public LogEntryEvent(LogEntryId logEntryId, string serviceName, Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType, Hashtable metadata, params string[] arguments)
            : base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			_serviceName = serviceName;
            _eventTypeId = eventTypeId;
            _eventType = eventType;
            _metadata = metadata;
		}

	}
}
