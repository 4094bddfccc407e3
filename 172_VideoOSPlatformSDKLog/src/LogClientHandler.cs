/*
 * Serves the log-client interface against LogServer by combining two collaborators: a LogClient
 * that handles server setup, writes, column lookups and raw queries, and an ILogReader that runs
 * query sessions for counting and paging. Reads follow a fixed path: the group name becomes a
 * LogType, a QueryFilters with that type and a time range starts a reader session, then one batch
 * of 1000 lines is fetched from a page offset and flattened into rows of strings. The column
 * headers come from BuildColumnNames and line up with those rows after a leading index. Each count
 * or read starts a fresh query session on the one shared reader before using its totals or
 * fetches.
 */
namespace VideoOS.Platform.SDK.Log
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Security;
    using System.Threading.Tasks;

    using VideoOS.Log;
    using VideoOS.LogServer.Communication.LogReaderServiceReference;
    using VideoOS.LogServer.Communication.Readers;

    /// <summary>
    /// Implementation of log client talking to LogServer
    /// </summary>
    internal class LogClientHandler : ILogClientHandler
    {
        /// <summary>
        /// Handles configuration, writes, column-value lookups and raw-query reads, and is the only
        /// object released by Dispose.
        /// </summary>
        private LogClient _logClient;
        /// <summary>
        /// Created once in the constructor and reused by GetCount and both ReadLogs overloads, each
        /// of which opens its own session on it.
        /// </summary>
        private ILogReader _logClientReader;
        /// <summary>
        /// Passed to every reader session as its culture; the LogClient receives it separately at
        /// construction.
        /// </summary>
        private readonly string _culture;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="culture">Culture code (e.g. en-US)</param>
        public LogClientHandler(string culture)
        {
            _culture = culture;
            _logClient = new LogClient(_culture);
            // The reader reports its own diagnostics through Logger, which forwards them to
            // EnvironmentManager.
            _logClientReader = LogReaderFactory.Create(new Logger());
        }

        /// <inheritdoc />
        public void SetServer(string server)
        {
            _logClient.SetServer(server);
        }

        /// <inheritdoc />
        public void SetAuthentication(Authentication basicAuthentication)
        {
            _logClient.SetAuthentication(basicAuthentication);
        }

        /// <inheritdoc />
        public void SetCredentials(string userName, SecureString password)
        {
            _logClient.SetCredentials(userName, string.Empty); // always use integrated security
        }

        /// <inheritdoc />
        public void SetUserId(string userName)
        {
            _logClient.SetUserId(userName);
        }

        /// <inheritdoc />
        public bool UploadCultureFile(string fileName, bool forceupload, bool asynchronous)
        {
            return _logClient.UploadCultureFile(fileName, forceupload, asynchronous);
        }

        /// <inheritdoc />
        public int GetColumnValues(string column, string culture, string table, string filter, int page, int pagesize, out ArrayList result)
        {
            return _logClient.GetColumnValues(column, culture, table, filter, page, pagesize, out result);
        }

        /// <inheritdoc />
        public void GetLogMessages(string query, string culture, int page, int pagesize, out ArrayList result, out ArrayList names)
        {
            _logClient.GetLogMessages(query, culture, page, pagesize, out result, out names);
        }

        /// <inheritdoc />
        public void LogWrite(string token, string objectType, string objectId, string objectName, string objectLocationId, string objectLocationName, DateTime timestamp, string version, string application, string component, string module, string group, string category, string status, string severity, string messageId, string messageText, string messageCulture, Hashtable variables, List<LogMessageUserField> fields)
        {
            // Status and severity arrive as strings and are mapped to enums here; for example
            // severity "Warn" is not an exact match and is written as Debug.
            _logClient.LogWrite(token, objectType, objectId, objectName, objectLocationId, objectLocationName, timestamp, version, application, component, module, group, category, status.ToClientStatus(), severity.ToClientSeverity(), messageId, messageText, messageCulture, variables, fields);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _logClient.Dispose();
        }

        /// <inheritdoc />
        public ArrayList ReadGroups()
        {
            var res = new ArrayList();
            res.Add("System"); // Hard coded since it is the same for all
            res.Add("Audit"); // Hard coded since it is the same for all
            res.Add("Rules"); // Hard coded since it is the same for all
            // The order System, Audit, Rules is fixed and no server call is made, unlike the
            // legacy handler, which queries GroupName values.
            return res;
        }

        /// <inheritdoc />
        public long GetCount(string group, DateTime beginTime, DateTime endTime)
        {
            // The group goes through ToLogReaderLogType, so an unknown or null group counts System
            // lines.
            var filter = new QueryFilters
            {
                LogType = group.ToLogReaderLogType(),
                FromTime = beginTime,
                ToTime = endTime
            };
            // Blocks on the session start so that TotalLoglinesCount is read only once the new
            // session with this filter is in place.
            _logClientReader.StartQuerySessionAsync(filter, _culture).Wait();

            return _logClientReader.TotalLoglinesCount;
        }

        /// <inheritdoc />
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group)
        {
            // With no time range given, the window spans twenty years on either side of the
            // current UTC time; a call made in UTC year Y covers Y-20 to Y+20.
            ReadLogs(page, out result, out names, group, DateTime.UtcNow.AddYears(-20), DateTime.UtcNow.AddYears(20));
        }

        /// <inheritdoc />
        public void ReadLogs(int page, out ArrayList result, out ArrayList names, string group, DateTime beginTime, DateTime endTime)
        {
            var filter = new QueryFilters
            {
                LogType = group.ToLogReaderLogType(),
                FromTime = beginTime,
                ToTime = endTime
            };

            // Column names depend only on the group, not on the rows returned, so names is filled
            // even when the fetched page is empty.
            names = BuildColumnNames(group);

            // Set before the session starts and before the offset is computed, since the offset
            // uses it as the page size.
            _logClientReader.BatchSize = 1000; // Needed by FetchLoglines and old hard coded count
            // The session start runs on a thread-pool task and is waited on synchronously, so the
            // caller blocks until it completes.
            Task.Run(async () => await _logClientReader.StartQuerySessionAsync(filter, _culture)).Wait();

            // Pages are 1-based: page 1 gives offset 0 and page 3 gives offset 2000.
            int offset = ((page - 1) * _logClientReader.BatchSize);
            // Switches on the same group-to-LogType mapping that BuildColumnNames applies, so the
            // rows and the headers always come from the same type.
            switch (filter.LogType)
            {
                // Each case fetches one batch from the offset and builds its rows with the
                // BuildResults overload for that line type.
                case LogType.Audit:
                    var auditLoglines = Task.Run(async () => await _logClientReader.FetchAuditLoglinesAsync(offset)).Result;
                    result = BuildResults(auditLoglines, offset);
                    break;
                case LogType.Rules:
                    var ruleLoglines = Task.Run(async () => await _logClientReader.FetchRuleLoglinesAsync(offset)).Result;
                    result = BuildResults(ruleLoglines, offset);
                    break;
                case LogType.System:
                    var systemLoglines = Task.Run(async () => await _logClientReader.FetchSystemLoglinesAsync(offset)).Result;
                    result = BuildResults(systemLoglines, offset);
                    break;
                // default(LogType) is the enum's zero value; it and any other unmatched value
                // fetch system lines, matching the System headers BuildColumnNames returns for
                // them.
                case default(LogType):
                    var sysLoglines = Task.Run(async () => await _logClientReader.FetchSystemLoglinesAsync(offset)).Result;
                    result = BuildResults(sysLoglines, offset);
                    break;
                default:
                    var defLoglines = Task.Run(async () => await _logClientReader.FetchSystemLoglinesAsync(offset)).Result;
                    result = BuildResults(defLoglines, offset);
                    break;
            }
        }

	    /// <summary>
	    /// Build column names based ons log type
	    /// </summary>
	    /// <param name="group">Group as a string</param>
	    /// <returns>Correct field list</returns>
	    private static ArrayList BuildColumnNames(string group)
	    {
	        // Each list holds the headers for the value columns only; rows from BuildResults carry
	        // an extra leading index string in front of these.
	        switch (group.ToLogReaderLogType())
	        {
	            case LogType.Audit:
	                return new ArrayList
	                {
	                    "Local time",
	                    "Message text",
	                    "Permission",
	                    "Category",
	                    "Source type",
	                    "Source name",
	                    "User",
	                    "User location"
	                };
	            case LogType.Rules:
	                return new ArrayList
	                {
	                    "Local time",
	                    "Message text",
	                    "Category",
	                    "Source type",
	                    "Source name",
	                    "Event type",
	                    "Rule name",
	                    "Service name"
	                };
	            case LogType.System:
	                return new ArrayList
	                {
	                    "Log level",
	                    "Local time",
	                    "Message text",
	                    "Category",
	                    "Source type",
	                    "Source name",
	                    "Event type"
	                };
                // The zero value and any unmatched type use the System headers, in step with the
                // system rows ReadLogs fetches for them.
                case default(LogType):
                    return new ArrayList
                    {
                        "Log level",
                        "Local time",
                        "Message text",
                        "Category",
                        "Source type",
                        "Source name",
                        "Event type"
                    };
	            default:
	                return new ArrayList
	                {
	                    "Log level",
	                    "Local time",
	                    "Message text",
	                    "Category",
	                    "Source type",
	                    "Source name",
	                    "Event type"
	                };
	        }
	    }

	    /// <summary>
	    /// Helper method to build a result for SDK to consume
	    /// </summary>
	    private static ArrayList BuildResults(IEnumerable<AuditLogline> loglines, int offset)
	    {
	        // Prepare the result
	        var result = new ArrayList();
	        int index = offset; // Initial index to produce the same results as legacy code
	        // Each line becomes an ArrayList of strings; the index counts up from offset, so on
	        // page 2 the first row is numbered 1000.
	        foreach (var lineInfo in loglines)
	        {
	            // The timestamp is converted from UTC to local time and formatted with the current
	            // culture's default format; PermissionType is turned into text with ToString.
	            var line = new ArrayList
	            {
	                index.ToString(),
	                lineInfo.ClientTimestampUtc.ToLocalTime().ToString(),
	                lineInfo.MessageText,
	                lineInfo.PermissionType.ToString(),
	                lineInfo.Category,
	                lineInfo.SourceType,
	                lineInfo.SourceName,
	                lineInfo.User,
	                lineInfo.UserLocation
                };

	            result.Add(line);
	            index++;
	        }

	        // Returns an empty list, not null, when the batch has no lines.
	        return result;
	    }

	    /// <summary>
	    /// Helper method to build a result for SDK to consume
	    /// </summary>
	    private static ArrayList BuildResults(IEnumerable<SystemLogline> loglines, int offset)
	    {
	        // Prepare the result
	        var result = new ArrayList();
	        int index = offset; // Initial index to produce the same results as legacy code
	        foreach (var lineInfo in loglines)
	        {
	            // LogLevel comes right after the index, matching the System header order in which
	            // Log level precedes Local time.
	            var line = new ArrayList
	            {
	                index.ToString(),
	                lineInfo.LogLevel.ToString(),
	                lineInfo.ClientTimestampUtc.ToLocalTime().ToString(),
	                lineInfo.MessageText,
	                lineInfo.Category,
	                lineInfo.SourceType,
	                lineInfo.SourceName,
	                lineInfo.EventType
                };

	            result.Add(line);
	            index++;
	        }

	        // Returns an empty list when the batch has no lines.
	        return result;
	    }

	    /// <summary>
	    /// Helper method to build a result for SDK to consume
	    /// </summary>
	    private static ArrayList BuildResults(IEnumerable<RuleLogline> loglines, int offset)
	    {
	        // Prepare the result
	        var result = new ArrayList();
	        int index = offset; // Initial index to produce the same results as legacy code
	        foreach (var lineInfo in loglines)
	        {
	            // Values follow the Rules header order: time, message, category, source type,
	            // source name, event type, rule name, then service name.
	            var line = new ArrayList
	            {
	                index.ToString(),
	                lineInfo.ClientTimestampUtc.ToLocalTime().ToString(),
	                lineInfo.MessageText,
	                lineInfo.Category,
	                lineInfo.SourceType,
	                lineInfo.SourceName,
	                lineInfo.EventType,
	                lineInfo.RuleName,
	                lineInfo.ServiceName
                };

	            result.Add(line);
	            index++;
	        }

	        // Returns an empty list when the batch has no lines.
	        return result;
	    }
    }
}
