using System;

namespace VideoOS.Shared.Log
{
    /// <summary>
    /// Defines a Log.  A log consists of a LogType for easy identification,
    /// a name, and a name for the table and database column names.
    /// </summary>
    public class LogDefinition
    {
        #region Private fields

        private LogType _logType;
        private string _name;
        private string _tableName;
        private string _dateTimeColumn;
        /// <summary>
        /// Only this value feeds TimeBetweenDatabaseWrites; the constructor and its setter set it.
        /// </summary>
        private int _millisecondsBetweenDatabaseWrites;
        private TimeSpan _timeToKeepLogEntries;
        private long _maxLogEntries;
        private bool _enabled;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets / sets the type defined by LogType.
        /// </summary>
        public LogType LogType
        {
            get { return _logType; }
            set { _logType = value; }
        }

        /// <summary>
        /// Gets the logging name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the logging database table name.
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// Gets the column name to store the timestamp in.
        /// </summary>
        public string DateTimeColumn
        {
            get { return _dateTimeColumn; }
        }

        /// <summary>
        /// Gets the time to wait between database flushes in milliseconds.
        /// </summary>
        public int MillisecondsBetweenDatabaseWrites
        {
            get { return _millisecondsBetweenDatabaseWrites; }
        }

        /// <summary>
        /// Gets / sets the time to keep log entries before they expire.
        /// </summary>
        public TimeSpan TimeToKeepLogEntries
        {
            get { return _timeToKeepLogEntries; }
            set { _timeToKeepLogEntries = value; }
        }

        /// <summary>
        /// Gets or Sets the maximum number of log entries allowed.
        /// </summary>
        public long MaxLogEntries
        {
            get { return _maxLogEntries; }
            set { _maxLogEntries = value; }
        }

        /// <summary>
        /// Gets or sets the time to wait between database log writes.
        /// </summary>
        public TimeSpan TimeBetweenDatabaseWrites
        {
            // Built from the stored millisecond count, e.g. 1500 gives 1.5 seconds.
            get { return new TimeSpan(0, 0, 0, 0, _millisecondsBetweenDatabaseWrites); }
            set
            {
                // Stored as milliseconds, so the getter and MillisecondsBetweenDatabaseWrites see it.
                _millisecondsBetweenDatabaseWrites = (int)value.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets or Sets whether or not this log is enabled for writing.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set 
            {
                _enabled = value;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Base constructor.  The strings name, tableName, and dateTimeColumn 
        /// must not be null and have a length > 0.  millisecondsBetweenDatabaseWrites 
        /// must be > 0.
        /// </summary>
        /// <param name="logType">Type of the log file.</param>
        /// <param name="name">Name of the log file.</param>
        /// <param name="tableName">Database table name to use for Log persistence.</param>
        /// <param name="dateTimeColumn">Column name in table that stores the timestamp for each entry.</param>
        /// <param name="millisecondsBetweenDatabaseWrites">Number of milliseconds of elapsed time between database flushes.</param>
        /// <param name="enabled">Flag specifying if the log is turned on or off.</param>
        public LogDefinition(LogType logType, string name, string tableName, string dateTimeColumn, int millisecondsBetweenDatabaseWrites, bool enabled)
        {
            // No argument is checked here, so the non-null, non-empty and positive rules in the
            // summary rest on the caller.
            _logType = logType;
            _name = name;
            _tableName = tableName;
            _dateTimeColumn = dateTimeColumn;
            _millisecondsBetweenDatabaseWrites = millisecondsBetweenDatabaseWrites;
            _enabled = enabled;
        }
        #endregion
    }
}
