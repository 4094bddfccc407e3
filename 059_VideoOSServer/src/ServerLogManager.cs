/*
 * Keeps one process-wide server log manager that filters, stamps and forwards server log entries,
 * plus static helpers for querying the log, exporting it and writing to the Windows event log.
 * Initialize must run first. It stores the per-log-type definitions, builds the set of LogIds
 * allowed at each definition's current level, and creates the single instance that Instance
 * returns. Either UpdateSystemSettings overload copies retention, size, enablement, level and
 * audit playback settings into those shared definitions, locking each definition while it does so,
 * and then rebuilds the allowed set. AddLogEntry checks that set through ShouldEntryBeLogged,
 * stamps the entry as coming from the server and passes it through the base class to the log
 * receiver. Queries go to LogDataAccessor, and QueryLogExport turns a query result into
 * tab-separated lines compressed with GZip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Server.Libraries;
using VideoOS.Server.Libraries.LogServer.DataAccess;
using VideoOS.Vms.Utilities.SystemSettings;
using OemResources = VideoOS.Common.Integration.OemResources;
using VideoOS.Common.ServerLog;
using System.Runtime.CompilerServices;

namespace VideoOS.Server
{
    /// <summary>
    /// Server log manager
    /// </summary>
    internal sealed class ServerLogManager : LogManagerBase, IServerLogManager
    {
        /// <summary>
        /// Set by the first Initialize call and never cleared here; Instance throws until it is
        /// set.
        /// </summary>
        private static ServerLogManager _serverLogManager;

        /// <summary>
        /// Definitions keyed by log type, read by the static allowed-set rebuild and by both
        /// UpdateSystemSettings overloads; the LogDefinition objects are changed in place by those
        /// updates and serve as their own locks.
        /// </summary>
        private static IReadOnlyDictionary<LogType, LogDefinition> _logDefinitions;
        /// <summary>
        /// Assigned in the constructor from this manager and a new ServerInfoCollector, so every
        /// constructed instance has one.
        /// </summary>
        private LogEntryAuditLogger _ServerLogEntryAuditLogger;

        /// <summary>
        /// Replaced on every Initialize call, even when the instance already exists.
        /// </summary>
        private static ILocalizedLogger _auditAndSystemLogger;

        /// <summary>
        /// Gets the instance of the server log manager
        /// </summary>
        public static ServerLogManager Instance
        {
            get
            {
                // Throws InvalidOperationException rather than returning null, so callers that run
                // before Initialize fail at once.
                if (_serverLogManager == null)
                {
                    throw new InvalidOperationException("Log manager not initialized");
                }

                return _serverLogManager;
            }
        }

        /// <summary>
        /// Exposes the audit logger built in the constructor; it throws a plain Exception if the
        /// field is null.
        /// </summary>
        public LogEntryAuditLogger ServerLogEntryAuditLogger
        {
            get
            {
                if (_ServerLogEntryAuditLogger == null)
                {
                    throw new Exception("Log manager not initialized");
                }
                return _ServerLogEntryAuditLogger;
            }
        }

        public IAuditLogger AuditLogger
        {
            get
            {
                // Returns the same object as ServerLogEntryAuditLogger through the IAuditLogger
                // interface, so it throws in the same case.
                return ServerLogEntryAuditLogger;
            }
        }

        /// <summary>
        /// Passes serverLogReceiver to the base class, and Close and AddLogEntries later reach it
        /// there through LogReceiver.
        /// </summary>
        public ServerLogManager(ILogReceiver serverLogReceiver, ILocalizedLogger auditAndSystemLogger) :
            base(serverLogReceiver)
        {
            _ServerLogEntryAuditLogger =
                new LogEntryAuditLogger(this, new ServerInfoCollector());
        }

        /// <summary>
        /// Only the first call stores the definitions, builds the allowed set and creates the
        /// instance; later calls change only the static localized logger.
        /// </summary>
        public static void Initialize(
            ILogReceiver logReceiver,
            IReadOnlyDictionary<LogType, LogDefinition> logDefinitions,
            ILocalizedLogger auditAndSystemLogger
            )
        {
            if (_serverLogManager == null)
            {
                // Must be assigned before SetAllowedLogsForLogLevel, which looks up
                // _logDefinitions for every entry definition.
                _logDefinitions = logDefinitions;
                SetAllowedLogsForLogLevel();
                _serverLogManager = new ServerLogManager(logReceiver, auditAndSystemLogger);
            }

            _auditAndSystemLogger = auditAndSystemLogger;
        }

        /// <summary>
        /// Shared lock that guards _allowedLogsWithCurrentLogLevel for both the rebuild and
        /// ShouldEntryBeLogged.
        /// </summary>
        private static object _serverLogManagerLock = new object();
        /// <summary>
        /// Holds the LogIds that ShouldEntryBeLogged accepts. Readers take the same lock as the
        /// rebuild, so a check never sees a partly filled set.
        /// </summary>
        private static HashSet<int> _allowedLogsWithCurrentLogLevel = new HashSet<int>();
        /// <summary>
        /// Looks up each entry definition from LogEntryDefinitions.AllDefinitions by its
        /// LogEntryType. If a type is missing from _logDefinitions, the indexer throws
        /// KeyNotFoundException and the set keeps only the ids added before that point.
        /// </summary>
        private static void SetAllowedLogsForLogLevel()
        {
            lock (_serverLogManagerLock)
            {
                // Clearing first makes ids allowed at the previous level drop out when a level is
                // raised.
                _allowedLogsWithCurrentLogLevel.Clear();
                foreach (var logEntryDefinition in LogEntryDefinitions.AllDefinitions)
                {
                    var logDefinition = _logDefinitions[logEntryDefinition.LogEntryType];
                    // A log type that does not use levels admits every one of its entry
                    // definitions, whatever its level.
                    if (logDefinition.CanUseLogLevels)
                    {
                        // Compares the enum values as numbers. With the definition at level value
                        // 2, an entry defined at 1 is left out and entries at 2 or 3 are added.
                        if (logDefinition.LogLevel <= logEntryDefinition.LogLevel)
                        {
                            _allowedLogsWithCurrentLogLevel.Add(logEntryDefinition.LogId);
                        }
                    }
                    else
                    {
                        _allowedLogsWithCurrentLogLevel.Add(logEntryDefinition.LogId);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the live ServerConfig log configuration, not _logDefinitions, and scans its values
        /// in order. It returns the Enabled flag of the first definition with a matching LogType
        /// and throws ArgumentException when none matches.
        /// </summary>
        public static bool IsLogEnabled(LogType logType)
        {
            foreach (LogDefinition definition in ServerConfig.Instance.LogConfiguration.Logs.Values)
            {
                if (logType == definition.LogType)
                {
                    return definition.Enabled;
                }
            }

            throw new ArgumentException("LogType does not exists");
        }

        /// <summary>
        /// Close and clean up
        /// </summary>
        public void Close()
        {
            // Closes only the receiver; _serverLogManager stays assigned, so Instance still
            // returns this object afterwards.
            LogReceiver.Close();
        }

        ///<summary>
        ///Update logmanager with a dataset of SystemSettings
        ///</summary>
        ///<param name="table">SystemSettings dataset</param>
        public void UpdateSystemSettings(ConfigurationDataSet.SystemSettingsDataTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }

            // Compares every row against every definition, so R rows and D definitions make R×D
            // name checks; a row whose name fits no pattern is ignored.
            foreach (LogDefinition logDefinition in _logDefinitions.Values)
            {
                foreach (ConfigurationDataSet.SystemSettingsRow row in table.Rows)
                {
                    // Setting names are built from the definition's Name: for a Name of "Audit"
                    // this row must be named "LogAuditTimeToKeepLogEntries".
                    if (row.Name ==
                        string.Format(CultureInfo.InvariantCulture, "Log{0}TimeToKeepLogEntries", logDefinition.Name))
                    {
                        // In seconds and convert to TimeSpan
                        lock (logDefinition)
                        {
                            // The value is in seconds, so "86400" becomes a one-day TimeSpan;
                            // non-numeric text makes Convert.ToInt32 throw FormatException, which
                            // ends the update before the allowed set is rebuilt.
                            int timeToKeepLogEntriesInSeconds = Convert.ToInt32(row.Setting, CultureInfo.InvariantCulture);
                            logDefinition.TimeToKeepLogEntries =
                                TimeSpan.FromSeconds(timeToKeepLogEntriesInSeconds);
                        }
                    }

                    if (row.Name ==
                        string.Format(CultureInfo.InvariantCulture, "Log{0}MaxLogEntries", logDefinition.Name))
                    {
                        lock (logDefinition)
                        {
                            logDefinition.MaxLogEntries = Convert.ToInt32(row.Setting, CultureInfo.InvariantCulture);
                        }
                    }

                    // Convert.ToBoolean accepts "True" or "False" in any letter case; other text
                    // such as "1" throws FormatException.
                    if (row.Name == string.Format(CultureInfo.InvariantCulture, "Log{0}Enabled", logDefinition.Name))
                    {
                        lock (logDefinition)
                        {
                            logDefinition.Enabled = Convert.ToBoolean(row.Setting, CultureInfo.InvariantCulture);
                        }
                    }

                    if (row.Name ==
                        string.Format(CultureInfo.InvariantCulture, "Log{0}CanUseLevels", logDefinition.Name))
                    {
                        lock (logDefinition)
                        {
                            logDefinition.CanUseLogLevels =
                                Convert.ToBoolean(row.Setting, CultureInfo.InvariantCulture);
                        }
                    }

                    // The level row counts only if CanUseLogLevels is already true when that row
                    // is reached, so a CanUseLevels row in the same table has effect only if it
                    // comes earlier in row order.
                    if (logDefinition.CanUseLogLevels &&
                        row.Name == string.Format(CultureInfo.InvariantCulture, "Log{0}Level", logDefinition.Name))
                    {
                        lock (logDefinition)
                        {
                            // This parse is case-sensitive, unlike the one in the
                            // ConfigurationManager overload; a name that is not a LogLevel member
                            // throws ArgumentException.
                            logDefinition.LogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), row.Setting);
                        }
                    }

                    // These three audit settings are matched by a fixed SettingList name, not by
                    // the definition's Name, so every definition gets the same values.
                    if (row.Name == Enum.GetName(typeof(VideoOS.Vms.Utilities.SystemSettings.SettingList),
                                                 VideoOS.Vms.Utilities.SystemSettings.SettingList.LogAuditPlaybackFramesBeforeLogging))
                    {
                        lock (logDefinition)
                        {
                            logDefinition.AuditLogPlaybackFramesBeforeLogging = Int32.Parse(row.Setting, CultureInfo.InvariantCulture);
                        }
                    }

                    if (row.Name == Enum.GetName(typeof(VideoOS.Vms.Utilities.SystemSettings.SettingList),
                                                 VideoOS.Vms.Utilities.SystemSettings.SettingList.LogAuditPlaybackWindowSizeInSec))
                    {
                        lock (logDefinition)
                        {
                            logDefinition.AuditLogPlaybackWindowSizeInSec = Int32.Parse(row.Setting, CultureInfo.InvariantCulture);
                        }
                    }

                    if (row.Name == Enum.GetName(typeof(VideoOS.Vms.Utilities.SystemSettings.SettingList),
                                                 VideoOS.Vms.Utilities.SystemSettings.SettingList.LogAuditEnableUserAccessLogging))
                    {
                        lock (logDefinition)
                        {
                            logDefinition.ExtendedUserLogging = Convert.ToBoolean(row.Setting, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            // Rebuilding after all definitions are updated makes new levels and CanUseLevels flags
            // take effect in ShouldEntryBeLogged.
            SetAllowedLogsForLogLevel();
        }

        ///<summary>
        ///Update logmanager with a config manager
        ///</summary>
        /// <param name="configurationManager">Config manager</param>
        public void UpdateSystemSettings(ConfigurationManager configurationManager)
        {
            if (configurationManager == null)
            {
                throw new ArgumentNullException("configurationManager");
            }

            // Each setting is fetched with TryGetSetting, so a missing setting leaves the
            // definition's current value as it was.
            foreach (LogDefinition logDefinition in _logDefinitions.Values)
            {
                // One lock covers all of a definition's updates, so code that locks the same
                // definition never sees it half updated.
                lock (logDefinition)
                {
                    {
                        string timeToKeepLogEntriesSettingName =
                            string.Format(CultureInfo.InvariantCulture, "Log{0}TimeToKeepLogEntries", logDefinition.Name);
                        SystemSetting timeToKeepLogEntriesSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(timeToKeepLogEntriesSettingName,
                                                                              out timeToKeepLogEntriesSetting))
                        {
                            int timeToKeepLogEntriesInSeconds =
                                Convert.ToInt32(timeToKeepLogEntriesSetting.Value, CultureInfo.InvariantCulture);
                            logDefinition.TimeToKeepLogEntries =
                                TimeSpan.FromSeconds(timeToKeepLogEntriesInSeconds);
                        }
                    }

                    {
                        string maxLogEntriesSettingName =
                            string.Format(CultureInfo.InvariantCulture, "Log{0}MaxLogEntries", logDefinition.Name);
                        SystemSetting maxLogEntriesSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(maxLogEntriesSettingName,
                                                                              out maxLogEntriesSetting))
                        {
                            logDefinition.MaxLogEntries =
                                Convert.ToInt32(maxLogEntriesSetting.Value, CultureInfo.InvariantCulture);
                        }
                    }

                    {
                        string logEnabledSettingName = string.Format(CultureInfo.InvariantCulture, "Log{0}Enabled",
                                                                     logDefinition.Name);
                        SystemSetting logEnabledSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(logEnabledSettingName,
                                                                              out logEnabledSetting))
                        {
                            logDefinition.Enabled =
                                Convert.ToBoolean(logEnabledSetting.Value, CultureInfo.InvariantCulture);
                        }
                    }

                    {
                        // Applied before the level block below, so a CanUseLevels value from the
                        // same configuration decides whether the level setting is read at all.
                        string canUseLogLevelSettingName = string.Format(CultureInfo.InvariantCulture, "Log{0}CanUseLevels",
                                                                         logDefinition.Name);
                        SystemSetting canUserLogLevelSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(canUseLogLevelSettingName,
                                                                              out canUserLogLevelSetting))
                        {
                            logDefinition.CanUseLogLevels =
                                Convert.ToBoolean(canUserLogLevelSetting.Value, CultureInfo.InvariantCulture);
                        }
                    }

                    if (logDefinition.CanUseLogLevels)
                    {
                        string logLevelSettingName = string.Format(CultureInfo.InvariantCulture, "Log{0}Level",
                                                                   logDefinition.Name);
                        SystemSetting logLevelSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(logLevelSettingName, out logLevelSetting))
                        {
                            // The parse ignores case, so a value that differs from a member name
                            // only in letter case is accepted.
                            logDefinition.LogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), logLevelSetting.Value, true);
                        }
                    }

                    {
                        // Unlike the table overload, the playback and user access settings are
                        // looked up per definition under "Log{Name}..." names; Int32.Parse throws
                        // FormatException on non-numeric values.
                        string playbackFramesBeforeLoggingSettingName = string.Format(CultureInfo.InvariantCulture, "Log{0}PlaybackFramesBeforeLogging",
                                                                                      logDefinition.Name);
                        SystemSetting playbackFramesBeforeLoggingSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(playbackFramesBeforeLoggingSettingName,
                                                                              out playbackFramesBeforeLoggingSetting))
                        {
                            logDefinition.AuditLogPlaybackFramesBeforeLogging = Int32.Parse(playbackFramesBeforeLoggingSetting.Value, CultureInfo.InvariantCulture);
                        }
                    }

                    {
                        string playbackWindowSizeInSecLoggingSettingName = string.Format(CultureInfo.InvariantCulture, "Log{0}PlaybackWindowSizeInSec",
                                                                                         logDefinition.Name);
                        SystemSetting playbackWindowSizeInSecLoggingSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(playbackWindowSizeInSecLoggingSettingName,
                                                                              out playbackWindowSizeInSecLoggingSetting))
                        {
                            logDefinition.AuditLogPlaybackWindowSizeInSec = Int32.Parse(playbackWindowSizeInSecLoggingSetting.Value, CultureInfo.InvariantCulture);
                        }
                    }

                    {
                        string extendedUserLoggingSettingName = string.Format(CultureInfo.InvariantCulture, "Log{0}EnableUserAccessLogging",
                                                                              logDefinition.Name);
                        SystemSetting extendedUserLoggingSetting;
                        if (configurationManager.SystemSettings.TryGetSetting(extendedUserLoggingSettingName,
                                                                              out extendedUserLoggingSetting))
                        {
                            logDefinition.ExtendedUserLogging = Convert.ToBoolean(extendedUserLoggingSetting.Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            // Same rebuild as in the table overload, so the updated levels are the ones
            // ShouldEntryBeLogged uses.
            SetAllowedLogsForLogLevel();
        }

        ///<summary>
        ///Query log
        ///</summary>
        ///<param name="logQuery">Log query parameters</param>
        ///<returns>Log query result</returns>
        public static LogQueryResult QueryLog(LogQuery logQuery)
        {
            return LogDataAccessor.QueryLog(logQuery);
        }

        /// <summary>
        /// Query the log and return a gzipped compressed log file.
        /// </summary>
        /// <param name="logQuery">Log query parameters</param>
        /// <param name="codePage">Code page to use when generating the file</param>
        /// <param name="culture">Culture to use when generating the file</param>
        /// <returns>Log file query result</returns>
        public static byte[] QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture)
        {
            // Saves the caller's priority so the finally block can restore it, since the export
            // runs at BelowNormal on the caller's own thread.
            ThreadPriority currentThreadPriority = Thread.CurrentThread.Priority;
            try
            {
                Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

                // create cvs file
                byte[] fileBuffer;
                // Has no using of its own: disposing the StreamWriter closes it, which is why the
                // bytes are copied out inside the writer's using block.
                MemoryStream fileStream = new MemoryStream();
                // With no encoding argument, StreamWriter writes UTF-8.
                using (StreamWriter fileWriter = new StreamWriter(fileStream))
                {
                    LogQueryResult queryResult = QueryLog(logQuery);

                    StringBuilder line = new StringBuilder();
                    // Writes one tab-separated line per entry. The columns depend on
                    // queryResult.LogType, and a log type with no case here writes no lines,
                    // giving a compressed empty file.
                    foreach (LogEntry logEntry in queryResult.LogEntries)
                    {
                        line.Clear();
                        switch (queryResult.LogType)
                        {
                            case LogType.SystemLog:
                                {
                                    // An entry of another runtime type is skipped, so it does not
                                    // stop the export.
                                    LogEntrySystem logEntrySystem = logEntry as LogEntrySystem;
                                    if (logEntrySystem == null)
                                        continue;

                                    line.Append(logEntrySystem.LogLevelValue).Append("\t");
                                    // The "s" pattern gives the sortable yyyy-MM-ddTHH:mm:ss form.
                                    line.Append(logEntrySystem.TimeStampUtc.ToString("s", culture)).Append("\t");
                                    line.Append(logEntrySystem.TimeStampLocal.ToString("s", culture)).Append("\t");
                                    line.Append(logEntrySystem.Description).Append("\t");
                                    // LogId is formatted with the invariant culture so its digits
                                    // never depend on the requested culture.
                                    line.Append(logEntrySystem.LogId.ToString(CultureInfo.InvariantCulture)).Append("\t");
                                    line.Append(logEntrySystem.SourceTypeValue).Append("\t");
                                    line.Append(logEntrySystem.SourceName).Append("\t");
                                    line.Append(logEntrySystem.EventType);
                                    fileWriter.WriteLine(line);
                                    break;
                                }
                            case LogType.AuditLog:
                                {
                                    LogEntryAudit logEntryAudit = logEntry as LogEntryAudit;
                                    if (logEntryAudit == null)
                                        continue;

                                    line.Append(logEntryAudit.LogLevelValue).Append("\t");
                                    line.Append(logEntryAudit.TimeStampUtc.ToString("s", culture)).Append("\t");
                                    line.Append(logEntryAudit.TimeStampLocal.ToString("s", culture)).Append("\t");
                                    line.Append(logEntryAudit.Description).Append("\t");
                                    line.Append(logEntryAudit.AuditTypeValue).Append("\t");
                                    line.Append(logEntryAudit.AccessGrantedValue).Append("\t");
                                    line.Append(logEntryAudit.LogId.ToString(CultureInfo.InvariantCulture)).Append("\t");
                                    line.Append(logEntryAudit.UserCredentials).Append("\t");
                                    line.Append(logEntryAudit.Location).Append("\t");
                                    line.Append(logEntryAudit.ResourceTypeValue).Append("\t");
                                    line.Append(logEntryAudit.ResourceName).Append("\t");
                                    line.Append(logEntryAudit.ResourceLocation);
                                    fileWriter.WriteLine(line);
                                    break;
                                }
                            case LogType.RuleLog:
                                {
                                    LogEntryRule logEntryRule = logEntry as LogEntryRule;
                                    if (logEntryRule == null)
                                        continue;

                                    line.Append(logEntryRule.LogLevelValue).Append("\t");
                                    line.Append(logEntryRule.TimeStampUtc.ToString("s", culture)).Append("\t");
                                    line.Append(logEntryRule.TimeStampLocal.ToString("s", culture)).Append("\t");
                                    line.Append(logEntryRule.LogId.ToString(CultureInfo.InvariantCulture)).Append("\t");
                                    line.Append(logEntryRule.ServiceName).Append("\t");
                                    line.Append(logEntryRule.RuleName).Append("\t");
                                    line.Append(logEntryRule.SourceTypeValue).Append("\t");
                                    line.Append(logEntryRule.SourceName).Append("\t");
                                    line.Append(logEntryRule.EventType).Append("\t");
                                    line.Append(logEntryRule.GeneratorTypeValue).Append("\t");
                                    line.Append(logEntryRule.GeneratorName).Append("\t");
                                    line.Append(logEntryRule.Description);
                                    fileWriter.WriteLine(line);
                                    break;
                                }
                        }
                    }
                    // Flush moves the writer's buffered characters into fileStream; without it
                    // Length would miss the end of the text.
                    fileWriter.Flush();

                    fileBuffer = new byte[fileStream.Length];
                    fileStream.Seek(0, SeekOrigin.Begin);
                    // Rewinds and copies the whole stream in one read; the int cast limits the
                    // text to what fits in a single byte array.
                    fileStream.Read(fileBuffer, 0, (int)fileStream.Length);
                }

                // zip cvs file
                using (MemoryStream compressionStream = new MemoryStream())
                {
                    // The GZipStream must be disposed before ToArray, because disposal writes the
                    // final compressed block and the GZip trailer.
                    using (GZipStream gZipStream = new GZipStream(compressionStream, CompressionMode.Compress))
                    {
                        gZipStream.Write(fileBuffer, 0, fileBuffer.Length);
                    }

                    // MemoryStream.ToArray still works after the GZipStream has closed the
                    // underlying stream.
                    return compressionStream.ToArray();
                }
            }
            finally
            {
                // Restores the priority even when the query, the writing or the compression
                // throws.
                Thread.CurrentThread.Priority = currentThreadPriority;
            }
        }

        ///<summary>
        ///Query valid search filter options
        ///</summary>
        ///<param name="logFilter">Log filter</param>
        ///<returns>Values for search filter options</returns>
        public static LogEntryField[] QueryLogFilter(LogFilter logFilter)
        {
            return LogDataAccessor.QueryLogFilter(logFilter);
        }

        /// <summary>
        /// Create an event log source if it doesn't exists
        /// </summary>
        private static void CreateEventLogSource()
        {
            // Registers the service name as a source in the Application log if it is missing; any
            // exception goes up to the AddEventLogEntry callers.
            if (!EventLog.SourceExists(OemResources.Instance.Server.ServiceName))
            {
                EventLog.CreateEventSource(OemResources.Instance.Server.ServiceName, "Application");
            }
        }

        /// <summary>
        /// Add a Windows Application event log entry.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="logType">Type (Information/Warning/Error/SuccessfulAudit/FailureAudit)</param>
        /// <param name="arguments">Optional arguments</param>
        public static void AddEventLogEntry(string message, EventLogEntryType logType, params string[] arguments)
        {
            // Every exception except OutOfMemoryException is swallowed, so a failure to write to
            // the event log never reaches the caller.
            try
            {
                CreateEventLogSource();

                EventLog.WriteEntry(OemResources.Instance.Server.ServiceName, message, logType);
            }
            catch (OutOfMemoryException)
            {
                throw; // re-throw
            }

#pragma warning disable CS0168 // Variable declared but not used
            catch (Exception ex)
#pragma warning restore CS0168 // Variable declared but not used
            {
                // If there is no permission to write to the Windows Application event log, then swallow it
            }
        }

        /// <summary>
        /// Add a Windows Application event log entry.
        /// </summary>
        /// <param name="logEntryId">Log entry ID to log</param>
        /// <param name="logType">Type (Information/Warning/Error/SuccessfulAudit/FailureAudit)</param>
        /// <param name="arguments">Optional arguments</param>
        public static void AddEventLogEntry(LogEntryId logEntryId, EventLogEntryType logType, params string[] arguments)
        {
            try
            {
                CreateEventLogSource();

                // Builds the text with GetLogDescription from the id and arguments, while the
                // other overload writes message as given.
                string message = GetLogDescription(logEntryId, arguments);
                EventLog.WriteEntry(OemResources.Instance.Server.ServiceName, message, logType);
            }
            catch (OutOfMemoryException)
            {
                throw; // re-throw
            }

#pragma warning disable CS0168 // Variable declared but not used
            catch (Exception ex)
#pragma warning restore CS0168 // Variable declared but not used
            {
                // If there is no permission to write to the Windows Application event log, then swallow it
            }
        }

        public override void AddLogEntry(LogEntryId logEntryId, params string[] arguments)
        {
            // Uses the overload below with skipQueue set to false.
            AddLogEntry(logEntryId, false, arguments);
        }

        /// <summary> The method checks if a log description is within the current log level allowed set. </summary>
        /// <param name="logEntry"> The log entry. </param>
        /// <returns>
        ///     <c>true</c> if the specified log entry can be added to the log. <c>false</c> otherwise.
        /// </returns>
        public static bool ShouldEntryBeLogged(LogEntry logEntry)
        {
            if (logEntry == null)
            {
                throw new ArgumentNullException("logEntry");
            }

            lock (_serverLogManagerLock)
            {
                // Looks up only the LogId, so an id that no entry definition carries is never
                // allowed.
                return _allowedLogsWithCurrentLogLevel.Contains(logEntry.LogId);
            }
        }

        public override void AddLogEntry(LogEntryId logEntryId, bool skipQueue, params string[] arguments)
        {
            // Builds the entry from the id, drops it without notice when its LogId is not in the
            // allowed set, and otherwise stamps it and hands it to the base class's
            // AddLogEntry(LogEntry, bool).
            LogEntry logEntry = GetLogEntry(logEntryId, arguments);

            if (!ShouldEntryBeLogged(logEntry))
            {
                return;
            }

            // An empty Guid as SourceId, together with the Server source type, marks the server
            // itself as the source.
            logEntry.SourceId = Guid.Empty;
            logEntry.SourceTypeValue = SourceType.Server.ToString();
            logEntry.SourceName = Properties.Resources.EventGeneratorSourceServer;

            AddLogEntry(logEntry, skipQueue);
        }

        /// <summary>
        /// Write log entries to log server skipping Log Server queue
        /// </summary>
        /// <param name="logEntries"></param>
        public void AddLogEntries(LogEntry[] logEntries)
        {
            // Passes the entries to the receiver with false as the second argument, without the
            // ShouldEntryBeLogged check or the source stamping that AddLogEntry applies.
            LogReceiver.AddLogEntries(logEntries, false);
        }
    }
}
