using System;

namespace VideoOS.Shared.Log
{
    #region LogEntryRule
    /// <summary>
    /// Class for a log entry concerning the rule engine or rule actions
    /// </summary>
    [Serializable]
    public class LogEntryRule : LogEntry
    {
        #region Private Data(s)
        /// <summary>
        /// Extra rule context on top of the base LogEntry; with the short constructor all of these
        /// stay null or empty Guid until set.
        /// </summary>
        private string _serviceName;
        private string _ruleName;
        private Guid _eventTypeId;
        private string _eventType;
        private Guid _generatorId;
        private EventGeneratorType _generatorType;
        private string _generatorName;
        #endregion

        #region Public Properties
        /// <summary>
        /// Name of the service where the rule is defined
        /// </summary>
        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }

        /// <summary>
        /// Name of the rule that triggered the event
        /// </summary>
        public string RuleName
        {
            get { return _ruleName; }
            set { _ruleName = value; }
        }

        /// <summary>
        /// Identifies the event type responsible for the rule being triggered
        /// </summary>
        public Guid EventTypeId
        {
            get { return _eventTypeId; }
            set { _eventTypeId = value; }
        }

        /// <summary>
        /// Name of the event type that triggered the event
        /// </summary>
        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Entity that produced the event responsible for the rule being triggered
        /// </summary>
        public Guid GeneratorId
        {
            get { return _generatorId; }
            set { _generatorId = value; }
        }

        /// <summary>
        /// The type of the entity that produced the event responsible for the rule being triggered
        /// </summary>
        public EventGeneratorType GeneratorType
        {
            get { return _generatorType; }
            set { _generatorType = value; }
        }

        /// <summary>
        /// The name of the entity that produced the event responsible for the rule being triggered
        /// </summary>
        public string GeneratorName
        {
            get { return _generatorName; }
            set { _generatorName = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Create a rule log entry with only the log entry id and its arguments
        /// </summary>
        public LogEntryRule(LogEntryId logEntryId, params string[] arguments)
            : base((int)logEntryId, arguments)
        {
        }

        /// <summary>
        /// Create a rule log entry with full information
        /// </summary>
        public LogEntryRule(LogEntryId logEntryId, string serviceName, 
            Guid sourceId, SourceType sourceType, string sourceName, 
            Guid eventTypeId, string eventType, string ruleName, 
            Guid generatorId, EventGeneratorType generatorType, string generatorName, 
            params string[] arguments)
            : base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
        {
            // ServiceName, rule and generator details are kept here; source id, type and name go
            // to the base LogEntry.
            _serviceName = serviceName;
            _eventTypeId = eventTypeId;
            _eventType = eventType;
            _ruleName = ruleName;
            _generatorId = generatorId;
            _generatorType = generatorType;
            _generatorName = generatorName;
        }
        #endregion
    }
    #endregion
}
