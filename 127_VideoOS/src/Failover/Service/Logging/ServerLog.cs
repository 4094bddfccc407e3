using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Log;

namespace VideoOS.Failover.Service.Logging
{
    /// <summary>
    /// Provides a checked system log mechanism for server services, log entry IDs must be registered in the log entry definitions, and
    /// log variables must be provided and match the variables used in the message string.
    /// </summary>
    internal static class ServerLog
    {
        /// <summary>
        /// Application name used for logging to log server.
        /// </summary>
        private const string _ApplicationName = "Corporate";
        /// <summary>
        /// Component name used for logging to log server.
        /// </summary>
        private const string _ComponentName = "ManagementServer";
        /// <summary>
        /// Module name used for logging to log server.
        /// </summary>
        private const string _ModuleName = null;
        private const string _DefaultCultureName = "en-US";

        private static string _unsentLogsFolder;
        private static LogClient _logClient;
        private static string _logServerUrl;

        /// <summary>
        /// Built on first access and then reused. ToDictionary throws if two definitions share a
        /// LogId, and that exception surfaces from the first read of LogEntryDefinitions.
        /// </summary>
        private static readonly Lazy<Dictionary<LogEntryId, LogEntryDefinition>> _logEntryDefinitions = new Lazy<Dictionary<LogEntryId, LogEntryDefinition>>(() => global::VideoOS.Common.Integration.LogEntryDefinitions.AllDefinitions.ToDictionary(d => (LogEntryId)d.LogId));

        /// <summary>
        /// Gets the log entry definitions.
        /// </summary>
        /// <value>The log entry definitions.</value>
        public static Dictionary<LogEntryId, LogEntryDefinition> LogEntryDefinitions
        {
            get
            {
                return _logEntryDefinitions.Value;
            }
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public static ILog Logger { get; set; }        

        /// <summary>
        /// Initializes the log client.
        /// </summary>
        public static void InitLogClient()
        {
            // Sets the file-queue folder that a log client gets when it is created. Call this
            // before the first write, or the client is given a null queue path.
            _unsentLogsFolder = Path.GetFullPath(Path.Combine(OemResources.Instance.FailoverServer.CommonApplicationDataFolder, "LogServiceFileQueue"));
        }

        /// <summary>
        /// Close the log client.
        /// </summary>
        public static void CloseLogClient()
        {
            // Clearing the field makes the next write build a fresh client, so writing after a
            // close still works.
            _logClient?.Dispose();
            _logClient = null;
        }

        /// <summary>
        /// Writes a system log to the log server using the log entry ID provided.
        /// </summary>
        /// <param name="logEntryId">The log entry id.</param>
        /// <param name="variables">The variables.</param>
        public static void WriteSystemLogToLogServer(LogEntryId logEntryId, Hashtable variables)
        {
            try
            {
                string newLogServerUrl = ServerModule.Instance.LogServerAddress;

                if (string.IsNullOrEmpty(newLogServerUrl))
                {
                    UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeHttp, FailoverConfig.Instance.Server.Address, 22337, "/LogServer");
                    newLogServerUrl = uriBuilder.ToString();
                    Logger.LogInfo("Using default log service address. Address : {0}", newLogServerUrl);
                }

                // The client is rebuilt only when there is none yet or the address has changed,
                // compared case-insensitively. Writes to the same server reuse one client and its
                // file queue.
                if (_logClient == null || !string.Equals(newLogServerUrl, _logServerUrl, StringComparison.OrdinalIgnoreCase))
                {
                    _logClient?.Dispose();
                    _logClient = new LogClient();
                    _logClient.TrustCultureFiles();
                    _logClient.SetServer(newLogServerUrl);
                    _logClient.SetFileQueuePath(_unsentLogsFolder);
                    // Stored only after the new client is fully set up. If a setup call throws,
                    // the old address stays and the next write tries again.
                    _logServerUrl = newLogServerUrl;
                }

                var userFields = new List<LogMessageUserField>();
                var logMessageUserField = new LogMessageUserField()
                {
                    FieldName = "SourceType",
                    Type = "enum",
                    Value = "Failover"
                };
                userFields.Add(logMessageUserField);

                // A null set of variables is sent as an empty table.
                if (variables == null)
                {
                    variables = new Hashtable();
                }

                // An ID with no definition throws KeyNotFoundException. Like every other failure
                // here, the catch below turns it into a debug-log entry, so callers never see an
                // exception.
                var logEntryDefinition = LogEntryDefinitions[logEntryId];
                Severity severity = GetSeverityByLogLevel(logEntryDefinition.LogLevel);
                string logGroupName = LogGroupNameByLogType(logEntryDefinition.LogEntryType);

                _logClient.LogWrite(null, null, FailoverConfig.Instance.Failover.Guid.ToString(), FailoverConfig.Instance.Failover.DisplayName, null, null, DateTime.UtcNow,
                    Cultures.Version, _ApplicationName, _ComponentName, null, logGroupName, null, Status.StatusQuo, severity, logEntryId.ToString(), null,
                    _DefaultCultureName, variables, userFields);
            }
            catch (Exception e)
            {
                // some error occurred, just log to debug logger
                Logger.LogError("Not able to add log, ex: " + e.Message);
            }
        }

        /// <summary>
        /// LogLevel values not listed map to Severity.Debug rather than failing.
        /// </summary>
        private static Severity GetSeverityByLogLevel(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Warning:
                    return Severity.Warning;
                case LogLevel.Error:
                    return Severity.Error;
                case LogLevel.Info:
                    return Severity.Info;
                default:
                    return Severity.Debug;
            }
        }

        /// <summary>
        /// An unlisted type throws. Inside WriteSystemLogToLogServer this means the entry is
        /// dropped and only a debug error is logged.
        /// </summary>
        private static string LogGroupNameByLogType(LogType logType)
        {
            switch (logType)
            {
                case LogType.AuditLog:
                    return "audit";
                case LogType.SystemLog:
                    return "system";
                case LogType.RuleLog:
                    return "rule";
                default:
                    throw new ArgumentException("Unknown parameter value.", nameof(logType));
            }
        }

    }


}
