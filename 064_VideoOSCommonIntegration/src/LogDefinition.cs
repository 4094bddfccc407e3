namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Log configuration items
    /// </summary>
    public class LogDefinition
    {
        /// <summary>
        /// Only LogType and the settings with setters can change after construction; name, table
        /// and column are fixed by the constructor.
        /// </summary>
        private LogType _logType;
        private string _name;
        private string _tableName;
        private string _dateTimeColumn;
        private int _millisecondsBetweenDatabaseWrites;
        private System.TimeSpan _timeToKeepLogEntries;
        private long _maxLogEntries;
        private bool _enabled;
        private int _auditLogPlaybackFramesBeforeLogging;
        private int _auditLogPlaybackWindowSizeInSec;
        private bool _extendedUserLogging;

        /// <summary>
        /// Gets or sets the type of the log.
        /// </summary>
        /// <value>The type of the log.</value>
        public LogType LogType { get => _logType; set => _logType = value; }

        /// <summary>
        /// Gets the name of the log.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Gets the database table name with log data.
        /// </summary>
        public string TableName => _tableName;

        /// <summary>
        /// Gets the name of the database table column, which stores the date time.
        /// </summary>
        public string DateTimeColumn => _dateTimeColumn;

        /// <summary>
        /// Gets the milliseconds that elapse between this log's database writes.
        /// </summary>
        /// <value>The milliseconds between database writes.</value>
        /// <remarks>After updating this property, call the EMSLog.UpdateLogSettings method in order for the changes to take effect.</remarks>
        public int MillisecondsBetweenDatabaseWrites => _millisecondsBetweenDatabaseWrites;

        /// <summary>
        /// Gets or sets the maximum time before log entries are removed.
        /// </summary>
        /// <remarks>After updating this property, call the EMSLog.UpdateLogSettings method in order for the changes to take effect.</remarks>
        public System.TimeSpan TimeToKeepLogEntries { get => _timeToKeepLogEntries; set => _timeToKeepLogEntries = value; }

        /// <summary>
        /// Gets or sets the maximum number of log entries kept in the table.
        /// </summary>
        /// <remarks>After updating this property, call the EMSLog.UpdateLogSettings method in order for the changes to take effect.</remarks>
        public long MaxLogEntries { get => _maxLogEntries; set => _maxLogEntries = value; }

        /// <summary>
        /// <c>true</c> if log level is enabled.
        /// </summary>
        public bool CanUseLogLevels { get; set; }

        /// <summary>
        /// The current log level set for the log.
        /// </summary>
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Gets or sets the timespan between this log's database writes.
        /// </summary>
        /// <remarks>After updating this property, call the EMSLog.UpdateLogSettings method in order for the changes to take effect.</remarks>
        public System.TimeSpan TimeBetweenDatabaseWrites
        {
            // The getter builds the span from the stored milliseconds, given at construction or
            // last assigned through the setter; 1500 becomes a span of 1.5 seconds.
            get => new System.TimeSpan(0, 0, 0, 0, _millisecondsBetweenDatabaseWrites);
            // The assigned span is stored as milliseconds and also changes
            // MillisecondsBetweenDatabaseWrites.
            set => _millisecondsBetweenDatabaseWrites = (int)value.TotalMilliseconds;
        }

        /// <summary>
        /// Gets or sets whether this log is enabled.
        /// </summary>
        /// <remarks>After updating this property, call the EMSLog.UpdateLogSettings method in order for the changes to take effect.</remarks>
        public bool Enabled { get => _enabled; set => _enabled = value; }

        /// <summary>
        /// Gets or sets the intervals that elapse between entries when logging playback through the Audit Log Service QueryAuditLogPlaybackIntervals.
        /// </summary>
        /// <remarks>After updating this property, call the EMSLog.UpdateLogSettings method in order for the changes to take effect.</remarks>
        public int AuditLogPlaybackFramesBeforeLogging { get => _auditLogPlaybackFramesBeforeLogging; set => _auditLogPlaybackFramesBeforeLogging = value; }

        /// <summary>
        /// Gets or sets the window that will contain frames to be included in the AuditLogPlaybackFramesBeforeLogging count.
        /// </summary>
        public int AuditLogPlaybackWindowSizeInSec { get => _auditLogPlaybackWindowSizeInSec; set => _auditLogPlaybackWindowSizeInSec = value; }

        /// <summary>
        /// Gets or sets who will be enabled for extended user logging.
        /// </summary>
        public bool ExtendedUserLogging { get => _extendedUserLogging; set => _extendedUserLogging = value; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogDefinition(LogType logType, string name, string tableName, string dateTimeColumn, int millisecondsBetweenDatabaseWrites, bool enabled, bool extendedUserLogging, int auditLogPlaybackWindowSizeInSec, int auditLogPlaybackFramesBeforeLogging)
        {
            // TimeToKeepLogEntries, MaxLogEntries, CanUseLogLevels and LogLevel are not set here
            // and keep their defaults until assigned.
            _logType = logType;
            _name = name;
            _tableName = tableName;
            _dateTimeColumn = dateTimeColumn;
            // This value is the one TimeBetweenDatabaseWrites reports, so it must be given in
            // milliseconds.
            _millisecondsBetweenDatabaseWrites = millisecondsBetweenDatabaseWrites;
            _enabled = enabled;
            _extendedUserLogging = extendedUserLogging;
            _auditLogPlaybackWindowSizeInSec = auditLogPlaybackWindowSizeInSec;
            _auditLogPlaybackFramesBeforeLogging = auditLogPlaybackFramesBeforeLogging;
        }
    }
}
