/*
 * Abstract base for serializable log entries. Each entry records its creation moment in both UTC
 * and local form, a numeric log ID, optional source identity and an internal list of string
 * arguments. Most properties are plain get/set pairs. Description never returns null, and
 * HasDescription tells whether a description was set at all.
 */
using System;

namespace VideoOS.Shared.Log
{
    /// <summary>
	/// An instance of a log entry
	/// </summary>
    [Serializable]
    public abstract class LogEntry
    {
        private string[] _arguments;

        internal string[] Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }

        public DateTime TimeStampLocal { get { return _timeStamp; } set { _timeStamp = value; } }
        private DateTime _timeStamp;
        public DateTime TimeStampUtc { get { return _timeStampUtc; } set { _timeStampUtc = value; } }
        private DateTime _timeStampUtc;
        public int LogId { get { return _logId; } set { _logId = value; } }
        private int _logId;
        public LogLevel LogLevel { get { return _logLevel; } set { _logLevel = value; } }
        private LogLevel _logLevel;
        public Guid SourceId { get { return _sourceId; } set { _sourceId = value; } }
        private Guid _sourceId;
        public SourceType SourceType { get { return _sourceType; } set { _sourceType = value; } }
        private SourceType _sourceType;
        public string SourceName { get { return _sourceName; } set { _sourceName = value; } }
        private string _sourceName;
        public string Description
        {
            get
            {
                // Null and empty both read back as string.Empty, so callers cannot tell them apart
                // through this property.
                if (string.IsNullOrEmpty(_description))
                    return string.Empty;
                else
                    return _description;
            }
            set { _description = value; }
        }
        private string _description;

        public bool HasDescription
        {
            // An explicitly set empty string still counts as present here, because only null means
            // no description.
            get { return _description != null; }
        }

        /// <summary>
        /// Leaves SourceId as Guid.Empty, SourceType at its default value and SourceName null.
        /// Neither constructor sets LogLevel, so it keeps its default until assigned.
        /// </summary>
        public LogEntry(int logId, params string[] arguments)
        {
            // Local time is derived from the same UTC reading, so both timestamps describe one
            // instant.
            _timeStampUtc = DateTime.UtcNow;
            _timeStamp = _timeStampUtc.ToLocalTime();
            _logId = logId;
            // Stores the caller's array itself, so later changes to that array show here. Calling
            // with no extra arguments gives an empty array.
            _arguments = arguments;
        }
        public LogEntry(int logId, Guid sourceId, SourceType sourceType, string sourceName, params string[] arguments)
        {
            _timeStampUtc = DateTime.UtcNow;
            _timeStamp = _timeStampUtc.ToLocalTime();
            _logId = logId;
            _sourceId = sourceId;
            _sourceType = sourceType;
            _sourceName = sourceName;
            _arguments = arguments;
        }
    }
}
