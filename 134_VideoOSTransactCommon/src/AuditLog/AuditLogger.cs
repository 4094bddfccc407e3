/*
 * Records Transact audit events (a source added or removed, a definition saved or removed, a
 * search over transaction lines) as audit log lines through an ILogWriter made in the constructor.
 * Each event has a pair of methods: the short one forwards a null token, and the long one calls
 * RegisterMessages, builds a dictionary of named values and writes one Info line with that event's
 * id. A null token selects the plain writer calls, and any other value selects the token variants.
 * Registration sends the category, the source types and the localized message texts to the writer
 * once per instance. The texts are gathered per culture from IStringResourceReader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogWriterServiceReference;
using VideoOS.LogServer.Communication.Writers;

namespace VideoOS.Transact.Common.AuditLog
{
    public class AuditLogger : IAuditLogger
    {
        /// <summary>
        /// Each event has four fixed ids, and every use picks the slot at the integer value of
        /// LogType.Audit, so that value must stay below 4 or indexing throws
        /// IndexOutOfRangeException. GetLogMessages and the write method for an event read the same
        /// slot, so each written id is also a registered one; the arrays below follow the same
        /// pattern.
        /// </summary>
        internal static readonly Guid[] TransactionSourceDeletedLogMessageId = new[]
        {
            new Guid("121D8D3C-DE16-4BBE-8174-D576ED702830"),
            new Guid("D76EC836-75CB-4054-8AAA-FDCFD6E61DC3"),
            new Guid("3AD67A7C-5ADB-4329-A862-CCD98F4F6B2D"),
            new Guid("A173CFBF-F0DB-4D65-BFBC-C47EF1652AAB")
        };

        internal static readonly Guid[] TransactionSourceAddedLogMessageId = new[]
        {
            new Guid("B4AFFE34-E477-400D-B226-5EAEA9FC1424"),
            new Guid("138DDF96-0FBF-4C1B-A2A2-4ECCBEA71083"),
            new Guid("0D5B2461-0F25-4297-9B1B-6ADE99C0DA2B"),
            new Guid("15E8742E-B967-4853-88EB-1E57242E0E32")
        };

        internal static readonly Guid[] TransactionLinesSearchMessageId = new[]
        {
            new Guid("A9E2B2C7-2079-477B-98A1-F47111A895F0"),
            new Guid("D8CA5FF1-F237-4A14-9629-4E90F09E7B24"),
            new Guid("A97765A5-6EA9-422C-AFB5-B7E2087E06A3"),
            new Guid("2CE3A6AC-BE91-4158-9294-60124264C8D3")
        };

        internal static readonly Guid[] TransactionDefinitionSavedMessageId = new[]
        {
            new Guid("1908BD48-EF1B-49AC-A617-9895B3A3E764"),
            new Guid("A2BCF92B-3428-4CB7-83B8-B3F0AF101E5C"),
            new Guid("9B0B7EDB-A65F-4C92-9128-0B195046A1E8"),
            new Guid("FC32ABDF-1D02-482A-BCA9-43FD34F0EF94")
        };

        internal static readonly Guid[] TransactionDefinitionRemovedMessageId = new[]

        {
            new Guid("BEB136B9-F57E-47EB-8DD8-7E9A8A8406C3"),
            new Guid("B6891ADF-985D-476A-BFDA-E6D684B71333"),
            new Guid("6B4B849C-AEAC-4538-B63F-DE02E144F8F5"),
            new Guid("6709F143-0770-4013-A9AE-9F18AF7DF31C")
        };

        /// <summary>
        /// Used as the id of the only category in GetCategories and as the Category of every
        /// registered message.
        /// </summary>
        internal static readonly string CategoryId = "TRANSACT";

        private readonly ILog _logger;
        private readonly IStringResourceReader _stringResources;
        private readonly string _sourceName;

        /// <summary>
        /// Created once per instance and shared by all writes and every registration attempt.
        /// </summary>
        private ILogWriter _logWriter;
        /// <summary>
        /// Set only after all three registration calls succeed, so a failed attempt leaves it false
        /// and the next logging call tries again.
        /// </summary>
        private bool _messagesRegistered;

        /// <summary>
        /// Uses the resource-backed reader and an empty source name, which becomes the source
        /// argument of every written line.
        /// </summary>
        public AuditLogger(ILog logger) : this(logger, new StringResourceReader(), string.Empty)
        {

        }

        public AuditLogger(ILog logger, string sourceName) : this(logger, new StringResourceReader(), sourceName)
        {

        }

        /// <summary>
        /// logger and resourceReader must be non-null, but sourceName is stored as given, null
        /// included.
        /// </summary>
        public AuditLogger(ILog logger, IStringResourceReader resourceReader, string sourceName)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _stringResources = resourceReader ?? throw new ArgumentNullException(nameof(resourceReader));
            _sourceName = sourceName;
            // Only the writer is made here; registration waits until the first logging call
            // because it is asynchronous and may need that call's token.
            _logWriter = LogWriterFactory.Create(_logger);
        }

        /// <summary>
        /// Forwards a null token, which selects the non-token writer calls throughout.
        /// </summary>
        public async Task TransactionSourceAdded(string transactSourceName)
        {
            await TransactionSourceAdded(transactSourceName, null);
        }

        /// <summary>
        /// Registers first and then writes. A registration that fails with
        /// CommunicationServiceException does not stop the write, so the line is still sent.
        /// </summary>
        public async Task TransactionSourceAdded(string transactSourceName, string token)
        {
            await RegisterMessages(_logWriter, token);
            var lines = new Dictionary<string, string>() { { "logType", LogType.Audit.ToString() },{ "transactSourceName", transactSourceName } };
            var logMessageId = TransactionSourceAddedLogMessageId[(int)LogType.Audit];
            // Only null selects the plain write; any other token, the empty string included, goes
            // to the token write.
            if (token == null)
                await _logWriter.WriteLoglineAsync(logMessageId, lines, DateTime.UtcNow, _sourceName, "", "", "", "", "", LogLevel.Info, PermissionType.Default);
            else
                await _logWriter.WriteLoglineTokenAsync(token, logMessageId, lines, DateTime.UtcNow, _sourceName, "", "", "", "", "", LogLevel.Info, PermissionType.Default);
        }

        public async Task TransactionSourceRemoved(string transactSourceName)
        {
            await TransactionSourceRemoved(transactSourceName, null);
        }

        /// <summary>
        /// Same flow as TransactionSourceAdded but with the deleted-source id, so a remove is told
        /// apart from an add by id alone.
        /// </summary>
        public async Task TransactionSourceRemoved(string transactSourceName, string token)
        {
            await RegisterMessages(_logWriter, token);
            var lines = new Dictionary<string, string>() { { "logType", LogType.Audit.ToString() }, { "transactSourceName", transactSourceName } };
            var logMessageId = TransactionSourceDeletedLogMessageId[(int)LogType.Audit];
            if (token == null)
                await _logWriter.WriteLoglineAsync(logMessageId, lines, DateTime.UtcNow, _sourceName, "", "", "", "", "", LogLevel.Info, PermissionType.Default);
            else
                await _logWriter.WriteLoglineTokenAsync(token, logMessageId, lines, DateTime.UtcNow, _sourceName, "", "", "", "", "", LogLevel.Info, PermissionType.Default);

        }

        public async Task GetTransactionLines(string searchText, DateTime utcFrom, DateTime utcTo, string[] sourcesNames, int lines)
        {
            await GetTransactionLines(searchText, utcFrom, utcTo, sourcesNames, lines, null);
        }

        /// <summary>
        /// Records that a search was made and with which arguments; it runs no search and returns
        /// no lines. Every value is turned into text with the current culture's formatting.
        /// </summary>
        public async Task GetTransactionLines(string searchText, DateTime utcFrom, DateTime utcTo, string[] sourcesNames, int lines, string token)
        {
            await RegisterMessages(_logWriter, token);
            var parameters = new Dictionary<string, string>()
            {
                {"logType", LogType.Audit.ToString() },
                {"searchText", searchText ?? string.Empty },
                {"utcFrom", utcFrom.ToLocalTime().ToString() },
                {"utcTo", (utcTo.Date ==  DateTime.MaxValue.Date ? DateTime.Now.ToString() : utcTo.ToLocalTime().ToString()) },
                {"sources", string.Join(",", sourcesNames) },
                {"numberOfLines", lines.ToString() }
            };
            var logMessageId = TransactionLinesSearchMessageId[(int)LogType.Audit];
            if (token == null)
                await _logWriter.WriteLoglineAsync(logMessageId, parameters, DateTime.UtcNow, _sourceName, "", "", "", "", "", LogLevel.Info, PermissionType.Default);
            else
                await _logWriter.WriteLoglineTokenAsync(token, logMessageId, parameters, DateTime.UtcNow, _sourceName, "", "", "", "", "", LogLevel.Info, PermissionType.Default);
        }

        public async Task TransactionDefinitionSaved(string definitionName)
        {
            await TransactionDefinitionSaved(definitionName, null);
        }

        /// <summary>
        /// Same flow as the source events, with the name stored under the key definitionName.
        /// </summary>
        public async Task TransactionDefinitionSaved(string definitionName, string token)
        {
            await RegisterMessages(_logWriter, token);
            var lines = new Dictionary<string, string>() { { "logType", LogType.Audit.ToString() },
                { "definitionName", definitionName } };
            var logMessageId = TransactionDefinitionSavedMessageId[(int)LogType.Audit];
            if (token == null)
                await _logWriter.WriteLoglineAsync(logMessageId, lines, DateTime.UtcNow, _sourceName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, LogLevel.Info, PermissionType.Default);
            else
                await _logWriter.WriteLoglineTokenAsync(token, logMessageId, lines, DateTime.UtcNow, _sourceName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, LogLevel.Info, PermissionType.Default);
        }

        public async Task TransactionDefinitionRemoved(string definitionName)
        {
            await TransactionDefinitionRemoved(definitionName, null);
        }

        /// <summary>
        /// Mirrors TransactionDefinitionSaved; only the id differs.
        /// </summary>
        public async Task TransactionDefinitionRemoved(string definitionName, string token)
        {
            await RegisterMessages(_logWriter, token);
            var lines = new Dictionary<string, string>() { { "logType", LogType.Audit.ToString() },
                { "definitionName", definitionName } };
            var logMessageId = TransactionDefinitionRemovedMessageId[(int)LogType.Audit];
            if (token == null)
                await _logWriter.WriteLoglineAsync(logMessageId, lines, DateTime.UtcNow, _sourceName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, LogLevel.Info, PermissionType.Default);
            else
                await _logWriter.WriteLoglineTokenAsync(token, logMessageId, lines, DateTime.UtcNow, _sourceName, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, LogLevel.Info, PermissionType.Default);
        }

        /// <summary>
        /// Registers categories, then source types, then messages, using either the token or the
        /// plain variants. Once a call succeeds the instance never registers again.
        /// </summary>
        private async Task RegisterMessages(ILogWriter logWriter, string token = null)
        {
            // After one success, later calls skip registration even when they pass a different
            // token.
            if (_messagesRegistered)
            {
                return;
            }

            // A CommunicationServiceException in any of the three calls is swallowed so that
            // logging goes on, and the flag stays false. Any other exception reaches the caller
            // before the line is written.
            try
            {
                if (token == null)
                {
                    await logWriter.RegisterCategoriesAsync(GetCategories());
                    await logWriter.RegisterSourceTypesAsync(GetSourceTypes());
                    await logWriter.RegisterLogMessagesAsync(GetLogMessages());
                }
                else
                {
                    await logWriter.RegisterCategoriesTokenAsync(token, GetCategories());
                    await logWriter.RegisterSourceTypesTokenAsync(token, GetSourceTypes());
                    await logWriter.RegisterLogMessagesTokenAsync(token, GetLogMessages());
                }

                // Reached only if all three calls completed.
                _messagesRegistered = true;
            }
            catch (CommunicationServiceException)
            {
            }
        }

        /// <summary>
        /// Builds five message definitions, one for each event in this class. Each has log type
        /// Audit, source type Audit and the TRANSACT category, and its texts come from one resource
        /// string in every language GetStringInAllLanguages finds.
        /// </summary>
        private LogMessage[] GetLogMessages()
        {
            return new[]
            {
                new LogMessage
                {
                    Id = TransactionSourceDeletedLogMessageId[(int)LogType.Audit],
                    LogType = LogType.Audit,
                    Category = CategoryId,
                    SourceType = LogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages(nameof(Resources.Strings.TransactionSourceDeletedAuditLogMessage)).Select(t => new LogMessageText
                    {
                        LanguageCode = t.Key,
                        MessageText = t.Value
                    }).ToArray()
                },
                new LogMessage
                {
                    Id = TransactionSourceAddedLogMessageId[(int)LogType.Audit],
                    LogType = LogType.Audit,
                    Category = CategoryId,
                    SourceType = LogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages(nameof(Resources.Strings.TransactionSourceAddedAuditLogMessage)).Select(t => new LogMessageText
                    {
                        LanguageCode = t.Key,
                        MessageText = t.Value
                    }).ToArray()
                },
                new LogMessage
                {
                    Id = TransactionLinesSearchMessageId[(int)LogType.Audit],
                    LogType = LogType.Audit,
                    Category = CategoryId,
                    SourceType = LogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages(nameof(Resources.Strings.TransactionLinesSearchAuditLogMessage)).Select(t => new LogMessageText
                    {
                        LanguageCode = t.Key,
                        MessageText = t.Value
                    }).ToArray()
                },
                new LogMessage
                {
                    Id = TransactionDefinitionSavedMessageId[(int)LogType.Audit],
                    LogType = LogType.Audit,
                    Category = CategoryId,
                    SourceType = LogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages(nameof(Resources.Strings.TransactionDefinitionSavedLogMessage)).Select(t => new LogMessageText
                    {
                        LanguageCode = t.Key,
                        MessageText = t.Value
                    }).ToArray()
                },
                new LogMessage
                {
                    Id = TransactionDefinitionRemovedMessageId[(int)LogType.Audit],
                    LogType = LogType.Audit,
                    Category = CategoryId,
                    SourceType = LogType.Audit.ToString(),
                    MessageTexts = GetStringInAllLanguages(nameof(Resources.Strings.TransactionDefinitionRemovedLogMessage)).Select(t => new LogMessageText
                    {
                        LanguageCode = t.Key,
                        MessageText = t.Value
                    }).ToArray()
                }
            };
        }

        /// <summary>
        /// Declares three source types whose ids are the names of LogType.System, Audit and Rule,
        /// each with localized text. The messages in this class use only Audit.
        /// </summary>
        private LogMessageSourceType[] GetSourceTypes()
        {
            return new[]
            {
                new LogMessageSourceType()
                {
                    Id = LogType.System.ToString(),
                    LogMessageSourceTypeTexts = GetStringInAllLanguages(nameof(Resources.Strings.AuditLogSourceTypeSystem)).Select(t => new LogMessageSourceTypeText
                    {
                        LanguageCode = t.Key,
                        Text = t.Value
                    }).ToArray()
                },
                new LogMessageSourceType()
                {
                    Id = LogType.Audit.ToString(),
                    LogMessageSourceTypeTexts = GetStringInAllLanguages(nameof(Resources.Strings.AuditLogSourceTypeAudit)).Select(t => new LogMessageSourceTypeText
                    {
                        LanguageCode = t.Key,
                        Text = t.Value
                    }).ToArray()
                },
                new LogMessageSourceType()
                {
                    Id = LogType.Rule.ToString(),
                    LogMessageSourceTypeTexts = GetStringInAllLanguages(nameof(Resources.Strings.AuditLogSourceTypeRule)).Select(t => new LogMessageSourceTypeText
                    {
                        LanguageCode = t.Key,
                        Text = t.Value
                    }).ToArray()
                }
            };
        }

        /// <summary>
        /// Declares the single category, with the localized text of AuditLogCategoryTransact.
        /// </summary>
        private LogMessageCategory[] GetCategories()
        {
            return new[]
            {
                new LogMessageCategory
                {
                    Id = CategoryId,
                    LogMessageCategoryTexts = GetStringInAllLanguages(nameof(Resources.Strings.AuditLogCategoryTransact)).Select(t => new LogMessageCategoryText
                    {
                        LanguageCode = t.Key,
                        Text = t.Value
                    }).ToArray()
                }
            };
        }

        /// <summary>
        /// Returns a map from culture name to text. It always holds en-US and adds another culture
        /// only when that culture's text is non-empty and differs from the en-US text.
        /// </summary>
        private Dictionary<string, string> GetStringInAllLanguages(string name)
        {
            var result = new Dictionary<string, string>();
            // en-US is read first because it is the baseline for every later comparison; it is
            // stored even if the reader returns null.
            result["en-US"] = _stringResources.GetString(name, CultureInfo.GetCultureInfo("en-US"));

            // Neutral cultures and the invariant culture, whose name is empty, are skipped. With
            // the default reader, ResourceManager falls back to parent and default resources. For
            // example, fr-CA gets the fr text if a fr set exists and it differs from English, and
            // is skipped if the lookup falls back to the English text.
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => !c.IsNeutralCulture && !string.IsNullOrEmpty(c.Name)))
            {
                var resourceString = _stringResources.GetString(name, culture);
                // A translation identical to the English text is dropped as well, as is en-US
                // itself when the loop reaches it.
                if (!string.IsNullOrEmpty(resourceString) && resourceString != result["en-US"])
                {
                    result[culture.Name] = resourceString;
                }
            }

            return result;
        }
    }
}
