/*
 * Writes audit entries to the log server when a log export starts, completes or is canceled,
 * choosing a message id by the stage and by the numeric value of the exported log type. Before its
 * first write, each instance registers one category, three source types and nine message
 * definitions. The texts for these come from localized resources, once for en-US and once for
 * every specific culture whose text differs. A per-instance flag records a successful registration
 * so later calls skip it, while a failed registration is retried on the next call. Each server
 * call is made either without a token or with the caller's session token, and communication errors
 * are swallowed instead of being passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogWriterServiceReference;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Writers;
using VideoOS.Diagnostics.Logging;
using LogType = VideoOS.LogServer.Communication.LogReaderServiceReference.LogType;
using WriterLogType = VideoOS.LogServer.Communication.LogWriterServiceReference.LogType;
using LogLevel = VideoOS.LogServer.Communication.LogWriterServiceReference.LogLevel;
using PermissionType = VideoOS.LogServer.Communication.LogWriterServiceReference.PermissionType;

namespace VideoOS.LogViewer.AuditLog
{
    /// <summary>
    /// Defines an <see cref="IAuditLogger"/> to log to Log Server.
    /// </summary>        
    internal class AuditLogger : IAuditLogger
    {
        /// <summary>
        /// Indexed by the numeric value of the reader-side LogType that is passed in. An index
        /// outside 0 to 3 throws IndexOutOfRangeException, which the CommunicationServiceException
        /// handler does not catch.
        /// </summary>
        internal static readonly Guid[] ExportStartedMessageId = { new Guid("A5D0107B-44F7-4B07-96E8-BF77F9392617"),
                                                                 new Guid("EE77392D-79BB-445C-AEC6-738FD7280C6F"),
                                                                 new Guid("A0F97B03-DC24-4ECC-B8DF-393F69F5B22C"),
                                                                 new Guid("B4749724-5487-4642-87B7-F4484C68395F") };
        /// <summary>
        /// Indexed the same way as ExportStartedMessageId. For example, a type whose value is 3
        /// writes entry 3, which GetLogMessages registers under the Rule source type.
        /// </summary>
        internal static readonly Guid[] ExportCompletedMessageId = { new Guid("2B602369-0C34-4AFF-BC40-9CA20A1A5DEE"),
                                                                   new Guid("6C710903-E1B4-44CF-A570-9BEA1A92A3E9"),
                                                                   new Guid("E50094AA-7230-480B-B0EA-EF0DB034A1B2"),
                                                                   new Guid("07B7751C-D841-4824-BB7A-E37E2FFA7274") };
        /// <summary>
        /// All three arrays must stay aligned by index, because GetLogMessages pairs entry n of
        /// each array with the same source type.
        /// </summary>
        internal static readonly Guid[] ExportCanceledMessageId = { new Guid("D550969B-AB1A-4A09-A4F7-591CAD1AEBFC"),
                                                                  new Guid("A73D2AF0-F502-47F3-A4B5-29A8CC91E003"),
                                                                  new Guid("A3D7766A-755D-4F3B-9B5F-A17F0E205202"),
                                                                  new Guid("46969181-012A-4AFF-8937-7F14B909E4C4") };
        /// <summary>
        /// The escaped colons are literal, so the current culture's time separator is never
        /// substituted. HH gives a 24-hour clock, and no offset or zone is written, so the value is
        /// formatted as given without conversion to UTC.
        /// </summary>
        internal static readonly string DateFormatISO8601 = @"yyyy-MM-dd HH\:mm\:ss"; // ISO 8601 format
        /// <summary>
        /// Id of the only registered category, which every registered message definition refers to.
        /// </summary>
        internal static readonly string CategoryId = "LOGEXPORT";

        /// <summary>
        /// Handed to LogWriterFactory.Create at the start of every public call.
        /// </summary>
        private readonly ILog _logger;
        /// <summary>
        /// Supplies the localized texts sent at registration; it is a StringResourceReader unless
        /// another reader is injected.
        /// </summary>
        private readonly IStringResourceReader _stringResources;

        /// <summary>
        /// Set only after all three registration calls succeed. It stays false after a
        /// CommunicationServiceException, so the next audit call on this instance tries again.
        /// </summary>
        bool _messagesRegistered;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditLogger"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <exception cref="ArgumentNullException">logger</exception>
        public AuditLogger(ILog logger)
            : this(logger, new StringResourceReader())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditLogger"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="resourceReader">The resource reader, which by default reads from the embedded strings resource file.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public AuditLogger(ILog logger, IStringResourceReader resourceReader)
        {
            // Both dependencies are required; checking them here stops a later audit call from
            // failing with a NullReferenceException inside an async write.
            if (logger == null)
                throw new ArgumentNullException("logger");

            if (resourceReader == null)
                throw new ArgumentNullException("resourceReader");

            _logger = logger;
            _stringResources = resourceReader;
        }

        /// <summary>
        /// Logs the start of a user initiated log export.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="allLogs">if set to <c>true</c>, all logs are exported, otherwise only filtered logs are exported</param>
        /// <param name="token">Session token.</param>
        /// <returns></returns>
        public async Task LogExportStarted(LogType type, DateTime startTime, DateTime endTime, bool allLogs, string token = null)
        {
            // The writer is obtained per call rather than stored in a field, and the same instance
            // is used for both the registration and the write below.
            var logWriter = LogWriterFactory.Create(_logger);

            // Registration runs before the write so that the message id below refers to a sent
            // definition. Its own communication failures are swallowed, so the write is still
            // attempted.
            await RegisterMessages(logWriter, token);

            // Named values sent with the entry. allLogs and filteredLogs always hold opposite
            // marks: for example, allLogs false gives allLogs "-" and filteredLogs "x". The range
            // dates use DateFormatISO8601, while the entry's own timestamp is DateTime.UtcNow.
            var properties = new Dictionary<string, string>()
            {
                { "logType", type.ToString() },
                { "startTime", startTime.ToString(DateFormatISO8601) },
                { "endTime", endTime.ToString(DateFormatISO8601) },
                { "allLogs", (allLogs? "x": "-") },
                { "filteredLogs", (allLogs? "-": "x") }
            };

            // Only CommunicationServiceException is caught; any other exception, such as an
            // out-of-range array index, reaches the caller.
            try
            {
                // A type whose numeric value is 1 maps to the start id that is registered under
                // the System source type.
                var messageId = ExportStartedMessageId[(int)type];
                // A null token selects the call without a token; any non-null token, even an empty
                // string, selects the token variant.
                if (token == null)
                {
                    // Six empty strings fill positional arguments that this entry leaves blank.
                    // The level is Info and the permission is Default in every audit write.
                    await logWriter.WriteLoglineAsync(messageId, properties, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, String.Empty, String.Empty, String.Empty, LogLevel.Info, PermissionType.Default);
                }
                else
                {
                    // Same arguments as the call without a token, with the session token added in
                    // front.
                    await logWriter.WriteLoglineTokenAsync(token, messageId, properties, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, String.Empty, String.Empty, String.Empty, LogLevel.Info, PermissionType.Default);
                }
            }
            catch (CommunicationServiceException)
            {
                // ignore
            }
        }

        /// <summary>
        /// Logs the finish of a user initiated log export.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="allLogs">if set to <c>true</c>, all logs are exported, otherwise only filtered logs are exported</param>
        /// <param name="token">Session token.</param>
        /// <returns></returns>
        public async Task LogExportCompleted(LogType type, DateTime startTime, DateTime endTime, bool allLogs, string token = null)
        {
            // Follows the same sequence as LogExportStarted (writer, registration, properties,
            // write); only the id array differs.
            var logWriter = LogWriterFactory.Create(_logger);

            await RegisterMessages(logWriter, token);

            var properties = new Dictionary<string, string>()
            {
                { "logType", type.ToString() },
                { "startTime", startTime.ToString(DateFormatISO8601) },
                { "endTime", endTime.ToString(DateFormatISO8601) },
                { "allLogs", (allLogs? "x": "-") },
                { "filteredLogs", (allLogs? "-": "x") }
            };

            try
            {
                // With a type value of 2, this writes the completion id that GetLogMessages
                // registers under the Audit source type.
                var messageId = ExportCompletedMessageId[(int)type];
                if (token == null)
                {
                    await logWriter.WriteLoglineAsync(messageId, properties, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, String.Empty, String.Empty, String.Empty, LogLevel.Info, PermissionType.Default);
                }
                else
                {
                    // Passing a token here does not repeat a registration that already succeeded
                    // without a token, because the flag ignores which branch set it.
                    await logWriter.WriteLoglineTokenAsync(token, messageId, properties, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, String.Empty, String.Empty, String.Empty, LogLevel.Info, PermissionType.Default);
                }
            }
            catch (CommunicationServiceException)
            {
                // ignore
            }
        }

        /// <summary>
        /// Logs the cancellation of a user initiated log export.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="allLogs">if set to <c>true</c>, all logs are exported, otherwise only filtered logs are exported</param>
        /// <param name="token">Session token.</param>
        /// <returns></returns>
        public async Task LogExportCanceled(LogType type, DateTime startTime, DateTime endTime, bool allLogs, string token = null)
        {
            // Canceled variant of the same flow. Registration is skipped if an earlier Started or
            // Completed call on this instance already succeeded.
            var logWriter = LogWriterFactory.Create(_logger);

            await RegisterMessages(logWriter, token);

            var properties = new Dictionary<string, string>()
            {
                { "logType", type.ToString() },
                { "startTime", startTime.ToString(DateFormatISO8601) },
                { "endTime", endTime.ToString(DateFormatISO8601) },
                { "allLogs", (allLogs? "x": "-") },
                { "filteredLogs", (allLogs? "-": "x") }
            };

            try
            {
                // Entry 0 of this array has no matching definition among those sent by
                // GetLogMessages.
                var messageId = ExportCanceledMessageId[(int)type];
                if (token == null)
                {
                    await logWriter.WriteLoglineAsync(messageId, properties, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, String.Empty, String.Empty, String.Empty, LogLevel.Info, PermissionType.Default);
                }
                else
                {
                    await logWriter.WriteLoglineTokenAsync(token, messageId, properties, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, String.Empty, String.Empty, String.Empty, LogLevel.Info, PermissionType.Default);
                }
            }
            catch (CommunicationServiceException)
            {
                // ignore
            }
        }

        /// <summary>
        /// Sends the category, the source types and the message definitions once per instance,
        /// choosing between the token and non-token calls the same way as the write methods.
        /// </summary>
        private async Task RegisterMessages(ILogWriter logWriter, string token = null)
        {
            // Skips the work after the first fully successful registration.
            if (_messagesRegistered)
                return;

            // A failure in any of the three calls skips the flag assignment. The whole sequence is
            // then repeated on the next call, re-sending categories and source types that may
            // already have been accepted.
            try
            {
                if (token == null)
                {
                    // Categories and source types are sent first because the message definitions
                    // sent third refer to CategoryId and to the source type ids from those two
                    // calls.
                    await logWriter.RegisterCategoriesAsync(GetCategories());
                    await logWriter.RegisterSourceTypesAsync(GetSourceTypes());
                    await logWriter.RegisterLogMessagesAsync(GetLogMessages());
                }
                else
                {
                    // Token variants, called in the same order as in the branch without a token.
                    await logWriter.RegisterCategoriesTokenAsync(token, GetCategories());
                    await logWriter.RegisterSourceTypesTokenAsync(token, GetSourceTypes());
                    await logWriter.RegisterLogMessagesTokenAsync(token, GetLogMessages());
                }

                // Reached only when all three awaits complete without throwing.
                _messagesRegistered = true;
            }
            catch (CommunicationServiceException)
            {
                // ignore
            }
        }

        /// <summary>
        /// Builds a single category, CategoryId, whose name comes from the AuditLogCategoryExport
        /// resource in each culture that GetStringInAllLanguages returns.
        /// </summary>
        private IEnumerable<LogMessageCategory> GetCategories()
        {
            return new[] {
                new LogMessageCategory
                {
                    Id = CategoryId,
                    LogMessageCategoryTexts = GetStringInAllLanguages("AuditLogCategoryExport").Select(t => new LogMessageCategoryText { LanguageCode = t.Key, Text = t.Value }).ToArray()
                }
            };
        }

        /// <summary>
        /// Builds three source types whose ids are the writer LogType member names. GetLogMessages
        /// must use these same strings as each message's SourceType.
        /// </summary>
        private IEnumerable<LogMessageSourceType> GetSourceTypes()
        {
            return new[]
            {
                new LogMessageSourceType
                {
                    // Enum ToString yields the member name, for example "System", and this is the
                    // id the message definitions reference.
                    Id = WriterLogType.System.ToString(),
                    LogMessageSourceTypeTexts =
                        GetStringInAllLanguages("AuditLogSourceTypeSystem").Select(
                            t => new LogMessageSourceTypeText {LanguageCode = t.Key, Text = t.Value}).ToArray()
                },
                new LogMessageSourceType
                {
                    Id = WriterLogType.Audit.ToString(),
                    LogMessageSourceTypeTexts =
                        GetStringInAllLanguages("AuditLogSourceTypeAudit").Select(
                            t => new LogMessageSourceTypeText {LanguageCode = t.Key, Text = t.Value}).ToArray()
                },
                new LogMessageSourceType
                {
                    Id = WriterLogType.Rule.ToString(),
                    LogMessageSourceTypeTexts =
                        GetStringInAllLanguages("AuditLogSourceTypeRule").Select(
                            t => new LogMessageSourceTypeText {LanguageCode = t.Key, Text = t.Value}).ToArray()
                }
            };
        }

        /// <summary>
        /// Builds nine definitions, three stages times three source types: index 1 of each id array
        /// goes with System, 2 with Audit and 3 with Rule. All nine use the writer LogType Audit
        /// and CategoryId. The same three resource texts are reused across source types, so only
        /// the Id and SourceType tell the variants apart.
        /// </summary>
        private IEnumerable<LogMessage> GetLogMessages()
        {
            return new[]
            {
                new LogMessage
                {
                    Id = ExportCompletedMessageId[1],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.System.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportCompletedAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                 new LogMessage
                {
                    Id = ExportStartedMessageId[1],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.System.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportStartedAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                  new LogMessage
                {
                    Id = ExportCanceledMessageId[1],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.System.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportCanceledAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                new LogMessage
                {
                    Id = ExportCompletedMessageId[2],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportCompletedAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                 new LogMessage
                {
                    Id = ExportStartedMessageId[2],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportStartedAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                  new LogMessage
                {
                    Id = ExportCanceledMessageId[2],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportCanceledAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                new LogMessage
                {
                    Id = ExportCompletedMessageId[3],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.Rule.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportCompletedAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                 new LogMessage
                {
                    Id = ExportStartedMessageId[3],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.Rule.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportStartedAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                },
                  new LogMessage
                {
                    Id = ExportCanceledMessageId[3],
                    LogType = WriterLogType.Audit,
                    Category = CategoryId,
                    SourceType = WriterLogType.Rule.ToString(),
                    MessageTexts = GetStringInAllLanguages("ExportCanceledAuditLogMessage").Select(t => new LogMessageText { LanguageCode = t.Key, MessageText = t.Value }).ToArray()
                }
            };
        }

        /// <summary>
        /// Builds a map from culture name to text for one resource name. The map always contains
        /// en-US, plus each specific culture whose resolved text is non-empty and differs from the
        /// en-US text.
        /// </summary>
        private IDictionary<string, string> GetStringInAllLanguages(string name)
        {
            var result = new Dictionary<string, string>();
            // Stored first as the baseline that every other culture's text is compared against. It
            // is null if the resource has no value for this name.
            result["en-US"] = _stringResources.GetString(name, CultureInfo.GetCultureInfo("en-US"));
            // Neutral cultures such as "de" and the invariant culture, which has an empty name,
            // are excluded, leaving only specific cultures such as "de-DE".
            var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(c => !c.IsNeutralCulture && !string.IsNullOrEmpty(c.Name));

            // Walks every specific culture known to the system, and does so for each of the 13
            // texts built per registration (1 category, 3 source types, 9 messages).
            foreach (var culture in cultures)
            {
                // ResourceManager falls back to parent cultures and finally to the neutral
                // resources, so most cultures resolve to the default text rather than to null.
                var stringValue = _stringResources.GetString(name, culture);
                // Filters out fallback copies of the baseline. For example, if German strings
                // exist, de-DE, de-AT and de-CH each resolve to the German text and are added,
                // while a culture with no translation resolves to the baseline and is skipped.
                // en-US itself is never overwritten.
                if (!string.IsNullOrEmpty(stringValue) && stringValue != result["en-US"])
                {
                    result[culture.Name] = stringValue;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Contract that AuditLogger implements. In that implementation, each method's task completes
    /// without throwing when a log server call fails with CommunicationServiceException.
    /// </summary>
    internal interface IAuditLogger
    {
        /// <summary>
        /// Logs the start of a user initiated log export.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="allLogs">if set to <c>true</c>, all logs are exported, otherwise only filtered logs are exported.</param>
        /// <param name="token">Session token</param>
        Task LogExportStarted(LogType type, DateTime startTime, DateTime endTime, bool allLogs, string token = null);

        /// <summary>
        /// Logs the finish of a user initiated log export.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="allLogs">if set to <c>true</c>, all logs are exported, otherwise only filtered logs are exported.</param>
        /// <param name="token">Session token</param>
        Task LogExportCompleted(LogType type, DateTime startTime, DateTime endTime, bool allLogs, string token = null);

        /// <summary>
        /// Logs the cancellation of a user initiated log export.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="allLogs">if set to <c>true</c>, all logs are exported, otherwise only filtered logs are exported.</param>
        /// <param name="token">Session token</param>
        Task LogExportCanceled(LogType type, DateTime startTime, DateTime endTime, bool allLogs, string token = null);
    }
}
