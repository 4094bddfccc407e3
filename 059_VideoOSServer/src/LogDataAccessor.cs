/*
 * Reads and writes log server entries for the management server, blocking the caller on each
 * asynchronous log service call. The log server's address is looked up once from the registered
 * services and kept, together with one shared writer, until Initialize clears both. CreateLogEntry
 * turns an entry into a legacy log line for that writer. QueryLog and QueryLogFilter instead
 * create a fresh reader for each call. QueryLog runs a start, fetch and end sequence on that
 * reader and maps the lines it gets back onto audit, rule or system entries. One lock guards the
 * cached address and writer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.Common.Integration;
using VideoOS.Common.Services;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogServer.Communication.Writers;
using VideoOS.Server.DataComponents;
using LogType = VideoOS.Common.Integration.LogType;
using LogLevel = VideoOS.Common.Integration.LogLevel;
using ReaderLogLevel = VideoOS.LogServer.Communication.LogReaderServiceReference.LogLevel;
using WriterLogLevel = VideoOS.LogServer.Communication.LogWriterServiceReference.LogLevel;
using WriterPermissionType = VideoOS.LogServer.Communication.LogWriterServiceReference.PermissionType;

namespace VideoOS.Server.Libraries.LogServer.DataAccess
{
    /// <summary>
    /// The management server's access to the log server: entries are written as legacy log lines
    /// (the LogEntryId's name as message id, the arguments as arg0..argN) and queries read through a
    /// reader session, both on the address of the log service registered in the configuration.
    /// </summary>
    internal static class LogDataAccessor
    {
        /// <summary>
        /// Guards both cached fields, so Initialize, LogServerUri and LogWriter see a consistent
        /// pair.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Null until the first lookup and again after Initialize; a failed lookup leaves it null,
        /// so the next call retries.
        /// </summary>
        private static Uri _logServerUri;
        /// <summary>
        /// Created on first use and shared by every writer call; Initialize disposes it.
        /// </summary>
        private static ILogWriter _logWriter;

        /// <summary>
        /// Looks the log server up again (called when it has changed); the next call connects to it.
        /// </summary>
        public static void Initialize()
        {
            // Clearing under the lock means a concurrent LogWriter getter either gets the old
            // writer before disposal or builds a new one afterwards, never a half-cleared pair.
            lock (_lock)
            {
                _logWriter?.Dispose();
                _logWriter = null;
                _logServerUri = null;
            }
        }

        /// <summary>
        /// A new adapter around the server's logger is built on every access and handed to each
        /// writer or reader created here.
        /// </summary>
        private static VideoOS.Diagnostics.Logging.ILog Logger => new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Server.Instance.Logger);

        private static Uri LogServerUri
        {
            get
            {
                lock (_lock)
                {
                    if (_logServerUri == null)
                    {
                        // Takes the first address of the first registered log service that has
                        // any; later servers or addresses are ignored.
                        var address = RegisteredServer.QueryRegisteredServersByType(ServiceTypes.ServiceType_LogService)
                            .SelectMany(server => server.Addresses).FirstOrDefault();
                        if (address == null)
                        {
                            // Thrown on every access while nothing is registered, because the
                            // cache stays null.
                            throw new ServerException("No log server is registered.");
                        }
                        // A malformed URL makes the Uri constructor throw, and the cache again
                        // stays null.
                        _logServerUri = new Uri(address.URL);
                    }
                    return _logServerUri;
                }
            }
        }

        private static ILogWriter LogWriter
        {
            get
            {
                // The address is resolved first, so a missing log server throws before any writer
                // is built.
                var uri = LogServerUri;
                lock (_lock)
                {
                    // The writer is built once for the cached URI and reused until Initialize
                    // clears it.
                    return _logWriter ?? (_logWriter = LogWriterFactory.Create(Logger, uri));
                }
            }
        }

        public static void CreateLogEntry(LogEntry logEntry)
        {
            // Arguments become positional parameters: {"cam1", "42"} gives arg0=cam1 and arg1=42;
            // null arguments give an empty dictionary.
            var parameters = new Dictionary<string, string>();
            for (int i = 0; i < (logEntry.Arguments?.Length ?? 0); i++)
            {
                parameters.Add("arg" + i.ToString(CultureInfo.InvariantCulture), logEntry.Arguments[i]);
            }

            // A LogId that is a defined LogEntryId is sent by its enum name; any other id is sent
            // as its invariant decimal text.
            string messageId = Enum.IsDefined(typeof(LogEntryId), logEntry.LogId) ? ((LogEntryId)logEntry.LogId).ToString() : logEntry.LogId.ToString(CultureInfo.InvariantCulture);
            var audit = logEntry as LogEntryAudit;
            var rule = logEntry as LogEntryRule;
            // Only rule and system entries carry an event type; for audit and other entries it
            // stays null.
            string eventType = rule?.EventType ?? (logEntry as LogEntrySystem)?.EventType;
            WriterPermissionType permission = WriterPermissionType.Default;
            // Parsed case-insensitively; a null value (every non-audit entry) or an unknown one
            // makes TryParse fail and gives the enum's zero value.
            Enum.TryParse(audit?.AccessGrantedValue, true, out permission);

            // Audit entries report their resource name as the source, the others their source
            // name; the write is awaited synchronously.
            LogWriter.WriteLegacyLoglineAsync(messageId, parameters, logEntry.TimeStampUtc,
                audit != null ? audit.ResourceName : logEntry.SourceName, audit?.UserCredentials, audit?.Location,
                rule?.ServiceName, rule?.RuleName, eventType, ToWriterLogLevel(logEntry.LogLevel), permission).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Entries are written one by one, each waiting for the previous one; an exception stops
        /// the loop, and the entries before it stay written.
        /// </summary>
        public static void CreateLogEntries(LogEntry[] logEntries)
        {
            foreach (var logEntry in logEntries)
            {
                CreateLogEntry(logEntry);
            }
        }

        /// <summary>
        /// Only Error and Warning keep their level; every other level is written as Info.
        /// </summary>
        private static WriterLogLevel ToWriterLogLevel(LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Error:
                    return WriterLogLevel.Error;
                case LogLevel.Warning:
                    return WriterLogLevel.Warning;
                default:
                    return WriterLogLevel.Info;
            }
        }

        /// <summary>
        /// Reads one page of the query (pages count from 1) in a reader session of its own.
        /// </summary>
        public static LogQueryResult QueryLog(LogQuery logQuery)
        {
            // A non-interval query gets a 20-year window before now. A PageSize query also gets
            // one reaching 20 years ahead, so in practice only paging limits it.
            var queryFilters = new QueryFilters
            {
                LogType = ToReaderLogType(logQuery.LogType),
                FromTime = logQuery.QueryFormat == LogQueryFormat.DateInterval ? logQuery.StartDate : DateTime.UtcNow.AddYears(-20),
                ToTime = logQuery.QueryFormat == LogQueryFormat.PageSize ? DateTime.UtcNow.AddYears(20) : logQuery.EndDate,
                Filters = logQuery.LogFilters.Select(filter => new Filter { FilterType = ToFilterType(filter.LogFilterEntry), Value = filter.Value }).ToArray()
            };
            // Zero or negative page sizes fall back to 100 lines.
            int pageSize = logQuery.PageSize > 0 ? logQuery.PageSize : 100;
            // Pages count from 1: page 3 of 50 gives offset 100, and page 0 or 1 gives offset 0.
            int offset = Math.Max(logQuery.Page - 1, 0) * pageSize;

            ILogReader reader = LogReaderFactory.Create(Logger, LogServerUri);
            // The batch is set to the page size, so the single fetch from the offset covers one
            // page.
            reader.BatchSize = pageSize;
            // The async session runs on the thread pool and the caller blocks on its result.
            return Task.Run(async () =>
            {
                // The session has to be started with the filters before any fetch.
                await reader.StartQuerySessionAsync(queryFilters, logQuery.LanguageName);
                try
                {
                    IEnumerable<LogEntry> entries;
                    switch (logQuery.LogType)
                    {
                        case LogType.AuditLog:
                            // Audit lines fill the audit-specific fields; the resource fields take
                            // the line's source name and type.
                            entries = (await reader.FetchAuditLoglinesAsync(offset)).Select(line => (LogEntry)new LogEntryAudit((LogEntryId)0)
                            {
                                UserCredentials = line.User,
                                Location = line.UserLocation,
                                ResourceName = line.SourceName,
                                ResourceTypeValue = line.SourceType,
                                AccessGrantedValue = line.PermissionType.ToString(),
                                AuditTypeValue = line.Category
                            }.WithLine(line));
                            break;
                        case LogType.RuleLog:
                            entries = (await reader.FetchRuleLoglinesAsync(offset)).Select(line => (LogEntry)new LogEntryRule((LogEntryId)0)
                            {
                                EventType = line.EventType,
                                RuleName = line.RuleName,
                                ServiceName = line.ServiceName
                            }.WithLine(line));
                            break;
                        default:
                            entries = (await reader.FetchSystemLoglinesAsync(offset)).Select(line => (LogEntry)new LogEntrySystem((LogEntryId)0)
                            {
                                EventType = line.EventType,
                                LogLevel = line.LogLevel == ReaderLogLevel.Error ? LogLevel.Error : line.LogLevel == ReaderLogLevel.Warning ? LogLevel.Warning : LogLevel.Info
                            }.WithLine(line));
                            break;
                    }

                    // Materialized inside the session, before the finally ends it.
                    var logEntries = entries.ToArray();
                    return new LogQueryResult
                    {
                        LogType = logQuery.LogType,
                        CurrentPage = logQuery.Page,
                        PageSize = pageSize,
                        ActualPageSize = logEntries.Length,
                        TotalPages = (reader.TotalLoglinesCount + pageSize - 1) / pageSize,
                        LogEntries = logEntries
                    };
                }
                finally
                {
                    // Runs even when a fetch throws, so the server-side session is always closed.
                    await reader.EndQuerySessionAsync();
                }
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Copies the fields every log type shares; callers set the type-specific fields first in
        /// their initializers.
        /// </summary>
        private static T WithLine<T>(this T logEntry, LoglineBase line) where T : LogEntry
        {
            logEntry.TimeStampUtc = line.ClientTimestampUtc;
            // The local time is converted with this server's time zone, not the client's.
            logEntry.TimeStampLocal = line.ClientTimestampUtc.ToLocalTime();
            logEntry.Description = line.MessageText;
            // Audit entries skip this because their resource fields already hold the line's source
            // name and type.
            if (!(logEntry is LogEntryAudit))
            {
                logEntry.SourceName = line.SourceName;
                logEntry.SourceTypeValue = line.SourceType;
            }
            return logEntry;
        }

        /// <summary>
        /// The values that the log holds for the filter's entry, as name (display value) and value (filter id).
        /// </summary>
        public static LogEntryField[] QueryLogFilter(LogFilter logFilter)
        {
            // An unmapped filter entry throws here, before any reader is created.
            FilterType filterType = ToFilterType(logFilter.LogFilterEntry);
            ILogReader reader = LogReaderFactory.Create(Logger, LogServerUri);
            // Only the one filter type is requested; the culture name selects the language of the
            // display values.
            var values = Task.Run(() => reader.GetFilterValuesAsync(logFilter.CultureName, ToReaderLogType(logFilter.LogType), new[] { filterType })).GetAwaiter().GetResult();
            // A filter type missing from the answer gives an empty array rather than an error.
            return values.TryGetValue(filterType, out var filterValues)
                ? filterValues.Select(value => new LogEntryField(value.DisplayValue, value.FilterId)).ToArray()
                : new LogEntryField[0];
        }

        /// <summary>
        /// Audit and Rule map directly; every other log type is read as the system log.
        /// </summary>
        private static VideoOS.LogServer.Communication.LogReaderServiceReference.LogType ToReaderLogType(LogType logType)
        {
            switch (logType)
            {
                case LogType.AuditLog:
                    return VideoOS.LogServer.Communication.LogReaderServiceReference.LogType.Audit;
                case LogType.RuleLog:
                    return VideoOS.LogServer.Communication.LogReaderServiceReference.LogType.Rule;
                default:
                    return VideoOS.LogServer.Communication.LogReaderServiceReference.LogType.System;
            }
        }

        /// <summary>
        /// The log server filters on these fields; a resource's host and an audit id have no filter there.
        /// </summary>
        private static FilterType ToFilterType(LogFilterEntry logFilterEntry)
        {
            // SourceName and ResourceName share the server's SourceName filter; any entry not
            // listed throws ArgumentOutOfRangeException.
            switch (logFilterEntry)
            {
                case LogFilterEntry.Level:
                    return FilterType.LogLevel;
                case LogFilterEntry.SourceName:
                case LogFilterEntry.ResourceName:
                    return FilterType.SourceName;
                case LogFilterEntry.ResourceType:
                    return FilterType.SourceType;
                case LogFilterEntry.EventName:
                    return FilterType.EventType;
                case LogFilterEntry.ServiceName:
                    return FilterType.ServiceName;
                case LogFilterEntry.UserName:
                    return FilterType.User;
                case LogFilterEntry.AuditCategory:
                    return FilterType.Category;
                case LogFilterEntry.Permission:
                    return FilterType.PermissionType;
                case LogFilterEntry.Location:
                    return FilterType.UserLocation;
                case LogFilterEntry.RuleName:
                    return FilterType.RuleName;
                default:
                    throw new ArgumentOutOfRangeException(nameof(logFilterEntry));
            }
        }
    }
}
