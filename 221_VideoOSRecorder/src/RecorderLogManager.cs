#region Using Directives

using System;
using System.Diagnostics;
using System.Globalization;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

#endregion
namespace VideoOS.Recorder
{
    /// <summary>
    /// Log manager of the recording server.
    /// </summary>
    internal sealed class RecorderLogManager : LogManagerBase, IRecorderLogManager
    {
        /// <summary>
        /// Log entry whose definition state follows the forwarded log time recurrence.
        /// </summary>
        private const LogEntryId ForwardedLogRecurrenceLogEntryId = (LogEntryId)2073;

        //Singleton
        private static RecorderLogManager _recorderLogManager;

        /// <summary>
        /// Guards the lazy creation below; double-checked locking keeps the lock off the path once
        /// the instance exists.
        /// </summary>
        private static object _recorderLogManagerLock = new object();

        /// <summary>
        /// Audit log enabling flags
        /// </summary>
        private static bool _auditLogEnabled = true;

        /// <summary>
        /// Audit log Rule category enabling flags
        /// </summary>
        private static bool _ruleLogEnabled = true;

        /// <summary>
        /// Audit log forward frames for playback tracking
        /// </summary>
        private static int _framesBeforeLogging = 5;

        /// <summary>
        /// Audit log backtrack time for playback trackingt
        /// </summary>
        private static int _windowSizeInSec = 60;

        /// <summary>
        /// Audit log user access logging flags 
        /// </summary>
        private static bool _userAccessLogging = true;

        /// <summary>
        /// System logging minimum level
        /// </summary>
        private static int _systemLogLevel = 3;

        /// <summary>
        /// Gets an instance of the processor. Returns null if called from within a plugin running in a separate process.
        /// </summary>
        public static RecorderLogManager Instance
        {
            get
            {
                if (_recorderLogManager == null)
                {
                    lock (_recorderLogManagerLock)
                    {
                        if (_recorderLogManager == null)
                        {
                            // No instance is created while there is no communication manager, so
                            // the getter keeps returning null until one exists and creation is
                            // retried on later calls.
                            if (Recorder.Instance.CommunicationManager != null)
                            {
                                RecorderLogReceiver recorderLogReceiver = new RecorderLogReceiver();
                                _recorderLogManager = new RecorderLogManager(recorderLogReceiver);
                            }
                        }
                    }
                }
                return _recorderLogManager;
            }
        }

        /// <summary>
        /// Indicates whether the log entry will be logged, except for test log entries which are always logged.
        /// </summary>
        /// <param name="logEntry">Log entry</param>
        /// <returns>True if the log entry will be logged if added to the log, except for test log entries which are always logged; false otherwise</returns>
        public static bool IsLogEntryEnabled(LogEntry logEntry)
        {
            if (logEntry == null)
                return false;
            // LogId is cast straight to LogEntryId, so the enabled check depends on the definition
            // registered for that numeric id.
            return IsLogEntryEnabled((LogEntryId)logEntry.LogId);
        }

        /// <summary>
        /// Indicates whether the log entry will be logged, except for test log entries which are always logged.
        /// </summary>
        /// <param name="logEntryId">Log entry ID</param>
        /// <returns>True if the log entry will be logged if added to the log, except for test log entries which are always logged; false otherwise</returns>
        public static bool IsLogEntryEnabled(LogEntryId logEntryId)
        {            
            LogEntryDefinition da = GetLogEntryDefinition(logEntryId);
            switch (da.LogEntryType)
            {
                case LogType.AuditLog:
                    // Extended audit entries are dropped only when user access logging is off;
                    // other audit entries always pass.
                    if (!_userAccessLogging &&  LogEntryDefinitions.IsExtendedLog(logEntryId))
                        return false;
                    break;
                case LogType.SystemLog:
                    // Entries below the configured level are suppressed; with the default 3, a
                    // definition of level 2 is dropped and level 3 is kept.
                    int logLevel = Convert.ToInt32(da.LogLevel, CultureInfo.InvariantCulture);
                    if (logLevel < _systemLogLevel)
                        return false;
                    break;

            }
            return true;
        }

        /// <summary>
        /// Indicates whether the log type is enabled.
        /// </summary>
        /// <param name="logType">Log Type</param>
        /// <returns>True if the log type is enabled.</returns>
        public static bool IsLogEnabled(LogType logType)
        {           
            switch (logType)
            {
                case LogType.AuditLog:
                    return _auditLogEnabled;
                
                case LogType.SystemLog:
                    return true;

                case LogType.RuleLog:
                    return _ruleLogEnabled;

               default:
                    // Unknown log types throw instead of defaulting, so a new LogType value has to
                    // be added to this switch.
                    throw new ArgumentOutOfRangeException("logType", "LogType does not exists");
            }
        }

        private RecorderLogManager(RecorderLogReceiver recorderLogReceiver)
            : base(recorderLogReceiver)
        {
        }

        /// <summary>
        /// Audit Log setting for camera playback stream.
        /// </summary>
        public static int AuditLogPlaybackFramesBeforeLogging
        {
            get { return _framesBeforeLogging; }
        }

        /// <summary>
        /// Audit Log settings for camera playback stream.
        /// </summary>
        public static int AuditLogPlaybackWindowSizeInSec
        {
            get { return _windowSizeInSec; }
        }

        /// <summary>
        /// Audit Log setting for streaming log extensions.
        /// </summary>
        public static bool AuditLogUserAccessLogging
        {
            get { return _userAccessLogging; }
        }

        public static void UpdateSystemSettings(ConfigurationDataSet.SystemSettingsDataTable table, ILogManagerConfig logManagerConfig)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            if (logManagerConfig == null)
                throw new ArgumentNullException("logManagerConfig");

            // Settings are static and shared by every caller; a missing row keeps the previous or
            // default value, and a malformed value throws FormatException and stops the loop
            // partway.
            foreach (ConfigurationDataSet.SystemSettingsRow type in table.Rows)
            {
                // Reading a column of a deleted DataRow throws, so deleted rows must be skipped
                // before Name is touched.
                if (type.RowState == System.Data.DataRowState.Deleted)
                    continue;

                if (type.Name.Equals("LogAuditEnabled"))
                {
                    _auditLogEnabled = Convert.ToBoolean(type.Setting, CultureInfo.InvariantCulture);
                }
                if (type.Name.Equals("LogRuleEnabled"))
                {
                    _ruleLogEnabled = Convert.ToBoolean(type.Setting, CultureInfo.InvariantCulture);
                }

                if (type.Name.Equals("LogAuditPlaybackFramesBeforeLogging"))
                {
                    _framesBeforeLogging = Int32.Parse(type.Setting, CultureInfo.InvariantCulture);
                }

                if (type.Name.Equals("LogAuditPlaybackWindowSizeInSec"))
                {
                    _windowSizeInSec = Int32.Parse(type.Setting, CultureInfo.InvariantCulture);
                }

                if (type.Name.Equals("LogAuditEnableUserAccessLogging"))
                {
                    _userAccessLogging = Convert.ToBoolean(type.Setting, CultureInfo.InvariantCulture);
                }

                if (type.Name.Equals("LogSystemLevel"))
                {
                    _systemLogLevel = Int32.Parse(type.Setting, CultureInfo.InvariantCulture);                        
                }

                // This runs once per non-deleted row, not once per call, and the same handler is
                // set each time; an empty table never sets it.
                SetLogDefinitionState(ForwardedLogRecurrenceLogEntryId, new LogTimeRecurrenceHandler(logManagerConfig.TimeRecurrenceSpan));
            }
        }

        /// <summary>
        /// Add a log entry to the log.
        /// </summary>
        /// <param name="logEntryId">Log entry ID.</param>
        /// <param name="arguments">Arguments</param>
        public override void AddLogEntry(LogEntryId logEntryId, params string[] arguments)
        {
            if (!IsLogEntryEnabled(logEntryId))
                return;
            var entry = GetLogEntry(logEntryId, arguments);
            // Entries built from an id are stamped with this recorder as the source; entries
            // passed in ready-made keep whatever source they already have.
            entry.SourceId = Recorder.Instance.LogRecorderId;
            entry.SourceTypeValue = SourceType.Recorder.ToString();
            entry.SourceName = Recorder.Instance.LogRecorderName;

            base.AddLogEntry(entry);
        }

        /// <summary>
        /// Add an audit log entry to the log.
        /// </summary>
        /// <param name="logEntryAudit">Log entry</param>
        public override void AddAuditLogEntry(LogEntryAudit logEntryAudit)
        {
            if (logEntryAudit == null)
                throw new ArgumentNullException("logEntryAudit");
            // Null is rejected before the check because IsLogEntryEnabled reports null as
            // disabled, which would silently drop it.
            if (!IsLogEntryEnabled(logEntryAudit))
                return;
            base.AddAuditLogEntry(logEntryAudit);
        }

        /// <summary>
        /// Add an audit log entry to the log.
        /// </summary>
        /// <param name="logEntryAudit">Log entry</param>
        /// <param name="skipQueue">True if the log entry can skip the asynchronous queue. Use with care as this may slow down the system.</param>
        public override void AddAuditLogEntry(LogEntryAudit logEntryAudit, bool skipQueue)
        {
            if (logEntryAudit == null)
                throw new ArgumentNullException("logEntryAudit");
            if (!IsLogEntryEnabled(logEntryAudit))
                return;
            base.AddAuditLogEntry(logEntryAudit, skipQueue);
        }

        /// <summary>
        /// Add a log entry to the log.
        /// </summary>
        /// <param name="logEntry">Log entry</param>
        public override void AddLogEntry(LogEntry logEntry)
        {
            if (logEntry == null)
                throw new ArgumentNullException("logEntry");
            if (!IsLogEntryEnabled(logEntry))
                return;
            base.AddLogEntry(logEntry);
        }

        /// <summary>
        /// Add a log entry to the log.
        /// </summary>
        /// <param name="logEntry">Log entry</param>
        /// <param name="skipQueue">True if the log entry can skip the asynchronous queue. Use with care as this may slow down the system.</param>
        public override void AddLogEntry(LogEntry logEntry, bool skipQueue)
        {
            if (logEntry == null)
                throw new ArgumentNullException("logEntry");
            if (!IsLogEntryEnabled(logEntry))
                return;
            base.AddLogEntry(logEntry, skipQueue);
        }
        /// <summary>
        /// Add a log entry to the log.
        /// </summary>
        /// <param name="logEntryId">Log entry ID.</param>
        /// <param name="skipQueue">True if the log entry can skip the asynchronous queue. Use with care as this may slow down the system.</param>
        /// <param name="arguments">Arguments</param>
        public override void AddLogEntry(LogEntryId logEntryId, bool skipQueue, params string[] arguments)
        {
            if (!IsLogEntryEnabled(logEntryId))
                return;
            base.AddLogEntry(logEntryId, skipQueue, arguments);
        }

        private static void CreateEventLogSource()
        {
            // Creating an event source usually needs administrator rights; any failure is
            // swallowed by the callers.
            if (!EventLog.SourceExists(OemResources.Instance.Recorder.ServiceName))
                EventLog.CreateEventSource(OemResources.Instance.Recorder.ServiceName, "Application");
        }

        /// <summary>
        /// Writes a message to the Windows Application Event Log.
        /// </summary>
        /// <param name="message">Message to write to the Windows Application Event Log</param>
        /// <param name="logType">Event log entry type</param>
        /// <param name="arguments">Arguments</param>
        public static void AddEventLogEntry(string message, EventLogEntryType logType, params string[] arguments)
        {
            try
            {
                CreateEventLogSource();
                // The arguments are not used in this overload; the message is written as given.
                EventLog.WriteEntry(OemResources.Instance.Recorder.ServiceName, message, logType);
            }
            catch (OutOfMemoryException) { throw; } // Terminates the process, rethrow is preferred instead of using 'finally'
            catch { } // Do not fail because of exceptions
        }

        /// <summary>
        /// Writes the description of a log entry to the Windows Application Event Log.
        /// </summary>
        /// <param name="logEntryId">Log entry id</param>
        /// <param name="logType">Event log entry type</param>
        /// <param name="arguments">Arguments</param>
        public static void AddEventLogEntry(LogEntryId logEntryId, EventLogEntryType logType, params string[] arguments)
        {
            try
            {            
                CreateEventLogSource();
                // Resolving the description inside the try means a failure to look it up is
                // swallowed too, and nothing is written.
                string logEntry = GetLogDescription(logEntryId, arguments);
                EventLog.WriteEntry(OemResources.Instance.Recorder.ServiceName, logEntry, logType);
            }
            catch (OutOfMemoryException) { throw; } // Terminates the process, rethrow is preferred instead of using 'finally'
            catch { } // Do not fail because of exceptions
        }
    }
}
