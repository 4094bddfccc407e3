/*
 * Persists log data to SQL Server by calling named stored procedures through the command handler,
 * each call using the configured LogsWriteTimeout. The four registration methods flatten each
 * definition and its language texts into a DataTable, which is passed as a table-valued parameter
 * with one row per definition and language. The two write methods send one log line as scalar
 * parameters plus a table of its name/value pairs. They drop any pair over the length limits and
 * bump two performance counters once the procedure has completed. No mutable state is shared; each
 * call builds its own tables and parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Writers.Data;

namespace VideoOS.LogServer.Writers
{
    internal class SqlServerLogWriter : ILogWriter
    {
        private readonly IStoredProcedureCommandHandler _storedProcedureCommandHandler;
        private readonly IPerformanceCountersHandler _performanceCountersHandler;
        private readonly ITimeoutConfiguration _timeoutConfiguration;
        private readonly ILog _logger;

        /// <summary>
        /// Length limits for each log line parameter, applied before the pair is added to the
        /// parameter table.
        /// </summary>
        private const int MaxParameterNameLength = 128;
        private const int MaxParameterValueLength = 400;

        public SqlServerLogWriter(IStoredProcedureCommandHandler storedProcedureCommandHandler, IPerformanceCountersHandler performanceCountersHandler, ITimeoutConfiguration timeoutConfiguration, ILog logger)
        {
            // All four dependencies are required; a null argument fails construction with an
            // ArgumentNullException.
            _storedProcedureCommandHandler = storedProcedureCommandHandler ?? throw new ArgumentNullException(nameof(storedProcedureCommandHandler));
            _performanceCountersHandler = performanceCountersHandler ?? throw new ArgumentNullException(nameof(performanceCountersHandler));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _timeoutConfiguration = timeoutConfiguration ?? throw new ArgumentNullException(nameof(timeoutConfiguration));
        }

        /// <summary>
        /// Sends every message definition in a single stored procedure call. Each message yields
        /// one row per entry in its MessageTexts. For example, two messages with three texts each
        /// give six rows, a message with no texts adds none, and a null MessageTexts throws.
        /// </summary>
        public async Task RegisterLogMessagesAsync(IEnumerable<LogMessage> messages)
        {
            // The DataTable name is reused below as the parameter's TypeName, so it must match the
            // SQL table type the procedure expects. Columns are declared by name only and rows are
            // filled by position, so values in Rows.Add must follow this column order.
            var messagesTable = new DataTable("LogServer.MessageTypeTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    "MessageTypeId",
                    "LogTypeId",
                    "LanguageCode",
                    "MessageText",
                    "SourceTypeId",
                    "CategoryId"
                }
            };

            foreach (var message in messages)
            {
                foreach (var messageText in message.MessageTexts)
                {
                    // The message's own fields repeat on every language row; the log type is
                    // stored as its integer value.
                    messagesTable.Rows.Add(message.Id, (int)message.LogType, messageText.LanguageCode, messageText.MessageText, message.SourceType, message.Category);
                }
            }

            // An empty input still calls the procedure, with an empty table.
            await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.RegisterMessages", new[]
            {
                new SqlParameter()
                {
                    ParameterName = "Messages",
                    Value = messagesTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = messagesTable.TableName
                }
            }, _timeoutConfiguration.LogsWriteTimeout);
        }

        /// <summary>
        /// Same flattening as RegisterLogMessagesAsync, but against the legacy table type and
        /// procedure, keyed by the string id and with an extra LogLevel column.
        /// </summary>
        public async Task RegisterLegacyLogMessagesAsync(IEnumerable<LegacyLogMessage> messages)
        {
            var legacyMessagesTable = new DataTable("LogServer.LegacyMessageTypeTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    "MessageTypeId",
                    "LogTypeId",
                    "LanguageCode",
                    "MessageText",
                    "SourceTypeId",
                    "CategoryId",
                    "LogLevel"
                }
            };

            foreach (var message in messages)
            {
                foreach (var messageText in message.MessageTexts)
                {
                    // A missing LogLevel goes in as a null int and leaves that cell empty; a
                    // present level is stored as its integer value.
                    legacyMessagesTable.Rows.Add(message.Id,
                        (int)message.LogType,
                        messageText.LanguageCode,
                        messageText.MessageText,
                        message.SourceType,
                        message.Category,
                        (int?)message.LogLevel);
                }
            }

            await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.RegisterMessagesLegacy", new[]
            {
                new SqlParameter()
                {
                    ParameterName = "LegacyMessages",
                    Value = legacyMessagesTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = legacyMessagesTable.TableName
                }
            }, _timeoutConfiguration.LogsWriteTimeout);
        }

        /// <summary>
        /// Flattens categories into one row per category and language, keeping only the first text
        /// seen for each CategoryId and LanguageCode pair across the whole input.
        /// </summary>
        public async Task RegisterCategoryAsync(IEnumerable<LogMessageCategory> categories)
        {
            var categoriesTable = new DataTable("LogServer.CategoryTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    "CategoryId",
                    "LanguageCode",
                    "CategoryText"
                }
            };

            foreach (var category in categories)
            {
                foreach (var categoryText in category.LogMessageCategoryTexts)
                {
                    // Each text rescans every row added so far and compares ids and language codes
                    // with ordinal, case-sensitive equality. For example, category A with texts en
                    // "x" and then en "y" yields the single row A, en, x, while "en" and "EN"
                    // would give two rows.
                    if (!categoriesTable.AsEnumerable().Any(row => row.Field<string>("CategoryId") == category.Id && row.Field<string>("LanguageCode") == categoryText.LanguageCode))
                    {
                        categoriesTable.Rows.Add(category.Id, categoryText.LanguageCode, categoryText.Text);
                    }
                }
            }

            await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.RegisterCategories", new[]
            {
                new SqlParameter()
                {
                    ParameterName = "Categories",
                    Value = categoriesTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = categoriesTable.TableName
                }
            }, _timeoutConfiguration.LogsWriteTimeout);
        }

        /// <summary>
        /// Mirrors RegisterCategoryAsync for source types: one row per source type and language,
        /// and the first text wins for a repeated SourceTypeId and LanguageCode pair.
        /// </summary>
        public async Task RegisterSourceTypeAsync(IEnumerable<LogMessageSourceType> sourceTypes)
        {
            var sourceTypesTable = new DataTable("LogServer.SourceTypeTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    "SourceTypeId",
                    "LanguageCode",
                    "SourceTypeText"
                }
            };

            foreach (var sourceType in sourceTypes)
            {
                foreach (var sourceTypeText in sourceType.LogMessageSourceTypeTexts)
                {
                    if (!sourceTypesTable.AsEnumerable().Any(row => row.Field<string>("SourceTypeId") == sourceType.Id && row.Field<string>("LanguageCode") == sourceTypeText.LanguageCode))
                    {
                        sourceTypesTable.Rows.Add(sourceType.Id, sourceTypeText.LanguageCode, sourceTypeText.Text);
                    }
                }
            }

            // All source types go out in one call; an empty input sends an empty table.
            await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.RegisterSourceTypes", new[]
            {
                new SqlParameter()
                {
                    ParameterName = "SourceTypes",
                    Value = sourceTypesTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = sourceTypesTable.TableName
                }
            }, _timeoutConfiguration.LogsWriteTimeout);
        }

        /// <summary>
        /// Writes one log line keyed by a Guid message type. Parameters must be non-null, and so
        /// must every key and value, because each is dereferenced to check its length.
        /// </summary>
        public async Task WriteLoglineAsync(WriteLoglineParams parameters)
        {
            var messageParametersTable = new DataTable("LogServer.MessageParameterTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns = { "Name", "Value" }
            };
            // Each pair is checked on its own, so an oversized pair is logged and skipped while
            // the remaining pairs are still written with the line.
            foreach (var parameter in parameters.Parameters)
            {
                // For example, a 129-character name or a 401-character value fails this test,
                // while exactly 128 and 400 characters pass.
                if (parameter.Key.Length > MaxParameterNameLength || parameter.Value.Length > MaxParameterValueLength)
                {
                    _logger.LogError("WriteLoglineAsync(), Parameter name or value too long. MessageId:{0}, Name:{1}, Value:{2}",
                        parameters.MessageId, parameter.Key, parameter.Value);
                    continue;
                }
                messageParametersTable.Rows.Add(parameter.Key, parameter.Value);
            }

            // The debug text is formatted only when debug logging is on, which avoids the
            // string.Format cost otherwise.
            if (_logger.IsDebugEnabled)
            {
                _logger.LogDebug(string.Format("MessageTypeId: '{0}'; ClientTimestampUtc: '{1}'; SourceName: '{2}'; ServiceName: '{3}';", parameters.MessageId,
                                                                                                                                             parameters.ClientTimestamp,
                                                                                                                                             parameters.Source,
                                                                                                                                             parameters.ServiceName));
            }

            // RuleName, ServiceName and EventType are turned into DBNull when null so they reach
            // the procedure as SQL NULL; the other values are passed as they are. The structured
            // parameter's TypeName must equal the SQL table type that the DataTable above is named
            // after.
            await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.WriteMessageInstance", new[]
            {
                new SqlParameter("MessageTypeId", parameters.MessageId),
                new SqlParameter("ClientTimestampUtc", parameters.ClientTimestamp),
                new SqlParameter("SourceName", parameters.Source),
                new SqlParameter("User", parameters.User),
                new SqlParameter("UserLocation", parameters.UserLocation),
                new SqlParameter("RuleName", parameters.RuleName ?? (object)DBNull.Value),
                new SqlParameter("ServiceName", parameters.ServiceName ?? (object)DBNull.Value),
                new SqlParameter("EventType", parameters.EventType ?? (object)DBNull.Value),
                new SqlParameter("LogLevel", parameters.LogLevel),
                new SqlParameter("Permission", parameters.PermissionType),
                new SqlParameter()
                {
                    ParameterName = "MessageParameters",
                    Value = messageParametersTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "LogServer.MessageParameterTable"
                }
            }, _timeoutConfiguration.LogsWriteTimeout);

            // The counters move only after the procedure call completes; if it throws, the
            // exception leaves the method before either counter is incremented.
            _performanceCountersHandler.WritingFrequencyCounter.Increment();
            _performanceCountersHandler.UptimeLogCountCounter.Increment();
        }

        /// <summary>
        /// Same flow as WriteLoglineAsync, but the message type id is a string and the line goes to
        /// the legacy procedure under the LegacyMessageTypeId parameter, using the same parameter
        /// table type.
        /// </summary>
        public async Task WriteLegacyLoglineAsync(WriteLegacyLoglineParams parameters)
        {
            var messageParametersTable = new DataTable("LogServer.MessageParameterTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns = { "Name", "Value" }
            };
            foreach (var parameter in parameters.Parameters)
            {
                // Same limits and checks as WriteLoglineAsync: keys and values must be non-null,
                // and an oversized pair is skipped after logging.
                if (parameter.Key.Length > MaxParameterNameLength || parameter.Value.Length > MaxParameterValueLength)
                {
                    _logger.LogError("WriteLegacyLoglineAsync(), Parameter name or value to long. MessageId:{0}, Name:{1}, Value:{2}",
                        parameters.MessageId, parameter.Key, parameter.Value);
                    continue;
                }
                messageParametersTable.Rows.Add(parameter.Key, parameter.Value);
            }

            if (_logger.IsDebugEnabled)
            {
                _logger.LogDebug(string.Format("LegacyMessageTypeId: '{0}'; ClientTimestampUtc: '{1}'; SourceName: '{2}'; ServiceName: '{3}';", parameters.MessageId,
                                                                                                                                                   parameters.ClientTimestamp,
                                                                                                                                                   parameters.Source,
                                                                                                                                                   parameters.ServiceName));
            }

            // Null RuleName, ServiceName and EventType again become DBNull; every other field is
            // passed unchanged.
            await _storedProcedureCommandHandler.ExecuteWithParameters("LogServer.WriteMessageInstanceLegacy", new[]
            {
                new SqlParameter("LegacyMessageTypeId", parameters.MessageId),
                new SqlParameter("ClientTimestampUtc", parameters.ClientTimestamp),
                new SqlParameter("SourceName", parameters.Source),
                new SqlParameter("User", parameters.User),
                new SqlParameter("UserLocation", parameters.UserLocation),
                new SqlParameter("RuleName", parameters.RuleName ?? (object)DBNull.Value),
                new SqlParameter("ServiceName", parameters.ServiceName ?? (object)DBNull.Value),
                new SqlParameter("EventType", parameters.EventType ?? (object)DBNull.Value),
                new SqlParameter("LogLevel", parameters.LogLevel),
                new SqlParameter("Permission", parameters.PermissionType),
                new SqlParameter()
                {
                    ParameterName = "MessageParameters",
                    Value = messageParametersTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "LogServer.MessageParameterTable"
                }
            }, _timeoutConfiguration.LogsWriteTimeout);

            // Legacy writes feed the same two counters as regular writes, again only after the
            // procedure call has completed.
            _performanceCountersHandler.WritingFrequencyCounter.Increment();
            _performanceCountersHandler.UptimeLogCountCounter.Increment();
        }
    }
}
