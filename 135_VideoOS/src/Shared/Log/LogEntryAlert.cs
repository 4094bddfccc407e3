using System;

namespace VideoOS.Shared.Log{
    /// <summary>
    /// Class of objects containing logging information about events or actions performed by a user.
    /// </summary>
    [Serializable]
    public class LogEntryAlert : LogEntry
    {        
        /// <summary>
        /// These fields stay Guid.Empty or null when the short constructor is used, so readers must
        /// treat empty values as "not supplied".
        /// </summary>
        private Guid _alertId;
        private Guid _alertTypeId;
        private string _alertType;
        private Guid _eventTypeId;
        private string _eventType;

        /// <summary>
        /// The Unique Id of the Alert. Provided by the Management Server.
        /// </summary>
        public Guid AlertId {
            get { return _alertId; }
            set { _alertId = value; }
        }

        /// <summary>
        /// The unique Id of the AlertType
        /// </summary>
        public Guid AlertTypeId {
            get { return _alertTypeId; }
            set { _alertTypeId = value; }
        }

        /// <summary>
        /// The name of the AlertType if the LogEntryId is the event triggering the Alert.
        /// </summary>
        public string AlertType {
            get { return _alertType; }
            set { _alertType = value; }
        }

        /// <summary>
        /// The unique EventTypeId of the event used by the alertType. Will be Guid.Empty if LogEntryId
        /// is the event triggering the alert.
        /// </summary>
        public Guid EventTypeId {
            get { return _eventTypeId; }
            set { _eventTypeId = value; }
        }

        /// <summary>
        /// The name of the event used by the alertType. Will be null if LogEntryId
        /// is the event triggering the alert.
        /// </summary>
        public string EventType {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Constructor used with the minimal number of information. Used for Alert events to indicate the
        /// events success or failure of an action or notification.
        /// </summary>
        /// <param name="logEntryId">The LogEntryId of the event such as LogEntryId.NotifyAlertSmtpSuccess</param>
        /// <param name="arguments">Array of strings that will be inserted into the message</param>
        public LogEntryAlert(LogEntryId logEntryId, params string[] arguments)
            : base((int)logEntryId, arguments)
        {
        }

        /// <summary>
        /// Constructor used when with the extended information.
        /// </summary>
        /// <param name="logEntryId">The LogEntryId of the event</param>
        /// <param name="alertId">Alert Id of the alert</param>
        /// <param name="alertTypeId">Id of the AlertType</param>
        /// <param name="alertType">Name of the AlertType  (Will be null if the same as the event logEntryId)</param>
        /// <param name="description">User Description for the AlertType</param>
        /// <param name="sourceId">Source Id of the source that triggered the event</param>
        /// <param name="sourceType">SourceType</param>
        /// <param name="sourceName">Source name of the source that takes the action</param>
        /// <param name="eventTypeId">Event Type ID for the event that takes the action. (Guid.Empty if the same as the logEntryId.)</param>
        /// <param name="eventType">Localized display name for the event that takes the action. (null if the same as the logEntryId.)</param>
        /// <param name="arguments">An array of strings containing substitutions used when generating
        /// the message for the event. First substitution "%1;" is the endDate.</param>
        public LogEntryAlert(LogEntryId logEntryId, Guid alertId, Guid alertTypeId,string alertType,
            string description,
            Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType,
            params string[] arguments)
            : base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
        {
            // The four alert fields are set here only; the short constructor leaves them at
            // Guid.Empty and null.
            _alertId = alertId;
            _alertTypeId = alertTypeId;
            _alertType = alertType;
            _eventTypeId = eventTypeId;
            _eventType = eventType;
            // Description is assigned after the base constructor has run, so it overrides whatever
            // the base set.
            this.Description = description;
        }
    }
}
