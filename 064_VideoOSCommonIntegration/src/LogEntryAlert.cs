using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Encapsulates alert related infomation.
    /// </summary>
    [Serializable]
    public class LogEntryAlert : LogEntry
    {
        /// <summary>
        /// Empty GUIDs and null strings mark alert fields that the short constructor never sets.
        /// </summary>
        private Guid _alertId = Guid.Empty;
        private Guid _alertTypeId = Guid.Empty;
        private string _alertType = null;        
        private Guid _eventTypeId = Guid.Empty;
        private string _eventType = null;

        /// <summary>
        /// Alert ID
        /// </summary>
        public Guid AlertId
        {
            get { return _alertId; }
            set { _alertId = value; }
        }

        /// <summary>
        /// Alert Type ID
        /// </summary>
        public Guid AlertTypeId
        {
            get { return _alertTypeId; }
            set { _alertTypeId = value; }
        }

        /// <summary>
        /// Alert Type
        /// </summary>
        public string AlertType
        {
            get { return _alertType; }
            set { _alertType = value; }
        }

        /// <summary>
        /// Event Type ID
        /// </summary>
        public Guid EventTypeId
        {
            get { return _eventTypeId; }
            set { _eventTypeId = value; }
        }

        /// <summary>
        /// Event Type
        /// </summary>
        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        #region Constructors

        /// <summary>
        /// ctor from known log entry ID
        /// </summary>
        /// <param name="logEntryId">Log entry ID</param>
        /// <param name="arguments">arguments beyond those automatically filled in</param>
        public LogEntryAlert(LogEntryId logEntryId, params string[] arguments)
            : base((int)logEntryId, arguments)
        {
        }

        /// <summary>
        /// ctor from log entry ID and arguments
        /// </summary>
        /// <param name="logEntryId">Log entry ID</param>
        /// <param name="alertId">Alert ID</param>
        /// <param name="alertTypeId">Alert type ID</param>
        /// <param name="alertType">Alert type</param>
        /// <param name="description">Description of the alert</param>
        /// <param name="sourceId">Id of the source of the alert</param>
        /// <param name="sourceType">Type of the source of the alert(MS/XP)</param>
        /// <param name="sourceName">Display name of the source of the alert</param>
        /// <param name="eventTypeId">Event type ID</param>
        /// <param name="eventType">Event type</param>
        /// <param name="arguments">user arguments</param>
        public LogEntryAlert(LogEntryId logEntryId, Guid alertId, Guid alertTypeId, string alertType, string description,Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType, params string[] arguments)
            : base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
        {
            _alertId = alertId;
            _alertTypeId = alertTypeId;
            _alertType = alertType;
            _eventTypeId = eventTypeId;
            _eventType = eventType;
            // Description is set after the base constructor runs, so this value replaces anything
            // the base assigned.
            this.Description = description;
        }
        #endregion               
    }
}
