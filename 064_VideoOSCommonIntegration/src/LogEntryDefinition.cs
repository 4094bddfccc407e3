using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Serialized both by WCF data contracts and by binary serialization, so renaming members
    /// breaks stored or remote data.
    /// </summary>
    [DataContract]
    [Serializable]
    public class LogEntryDefinition : ILogEntryDefinition
    {
        /// <summary>
        /// Read-only after construction except through deserialization, which sets private setters.
        /// </summary>
        [DataMember]
        public int LogId { get; private set; }

        /// <summary>
        /// This constructor always leaves the string id empty, so callers must key lookups on
        /// LogId.
        /// </summary>
        [DataMember]
        public string LogIdString { get; private set; }

        [DataMember]
        public LogLevel LogLevel { get; set; }

        [DataMember]
        public LogType LogEntryType { get; set; }

        /// <summary>
        /// Description of the LogEntry. Should support null as this is used for logging Exceptions. Reference ExceptionDictionary class.
        /// </summary>
        [DataMember]
        public string Description { get; private set; }

        /// <summary>
        /// For future use.
        /// </summary>
        [DataMember]
        public int NumberOfParameters { get; private set; }

        /// <summary>
        /// The preferred log entry definition constructor used when no category (LogEntryFormat.LogEntryCategory enum) sorting is to be performed.
        /// </summary>
        /// <param name="logId">Log Id that is written to the log files for the log entry or to the passed LogEntry if used when LogEntry class is initialized.</param>
        /// <param name="logLevel">Log Level that is written to the log files for the log entry or to the passed LogEntry if used when LogEntry class is initialized.</param>
        /// <param name="logEntryType">Log Entry Type that is written to the log files for the log entry or to the passed LogEntry if used when LogEntry class is initialized.</param>
        /// <param name="description">Description of the LogEntry. Should support null as this is used for logging Exceptions. Reference ExceptionDictionary class.</param>
        /// <param name="numberOfParameters">For future use.</param>
        public LogEntryDefinition(
            int logId,
            LogLevel logLevel,
            LogType logEntryType,
            string description,
            int numberOfParameters)
        {
            // No validation is done; a null description is accepted as the comment above requires.
            LogId = logId;
            LogIdString = string.Empty;
            LogLevel = logLevel;
            LogEntryType = logEntryType;
            Description = description;
            NumberOfParameters = numberOfParameters;
        }
    }
}
