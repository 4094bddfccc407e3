using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Resources;
using LogLevel = VideoOS.LogServer.WebService.DataContracts.LogLevel;
using LogType = VideoOS.LogServer.WebService.DataContracts.LogType;
using PermissionType = VideoOS.LogServer.WebService.DataContracts.PermissionType;
using VideoOS.LogServer.Writers;
using VideoOS.LogServer.Writers.Data;

namespace VideoOS.LogServer.AuditLog
{
    /// <summary>
    /// Responsible for writing audit log messages.
    /// </summary>
    internal class AuditLogger : IAuditLogger
    {
        // We want a short unique name, without + double save to the DB of language code.
        private const string CultureNameForTranslatedStrings = @"en-US";

        /// <summary>
        /// Id of the log message for log read started.
        /// </summary>
        internal static readonly Guid ReadLogStartedMessageId = Guid.Parse(@"9AF698EC-79A4-4EC9-ADA1-CE98149A4436");
        /// <summary>
        /// The format uses a 24-hour clock with no fractional seconds and no time zone.
        /// </summary>
        internal static readonly string DateFormatISO8601 = @"yyyy-MM-dd HH\:mm\:ss";
        internal static readonly string ReadLogCategoryId = "LOGREAD";

        /// <summary>
        /// String retriever for messages.
        /// </summary>
        private readonly IStringResourceReader _stringResources;

        /// <summary>
        /// Handler for logs.
        /// </summary>
        private readonly ILogWriter _logWriter;

        /// <summary>
        /// Has a registration of log messages been done during the lifetime of the class?
        /// </summary>
        private bool _messagesRegistered;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditLogger"/> class.
        /// </summary>
        /// <param name="logWriter">The log wirter used to write to the database. The instance shoud live from the start to the end of the application.</param>
        public AuditLogger(ILogWriter logWriter)
            : this(logWriter, new StringResourceReader())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditLogger"/> class.
        /// </summary>
        /// <param name="logWriter">The log wirter used to write to the database. The instance shoud live from the start to the end of the application.</param>
        /// <param name="resourceReader">For reading strings, probably from file.</param>
        public AuditLogger(ILogWriter logWriter, IStringResourceReader resourceReader)
        {
            if (logWriter == null)
            {
                throw new ArgumentNullException(nameof(logWriter));
            }

            if (resourceReader == null)
            {
                throw new ArgumentNullException(nameof(resourceReader));
            }

            _logWriter = logWriter;
            _stringResources = resourceReader;
        }

        /// <summary>
        /// Logs a message that a read operation has been started
        /// </summary>
        /// <param name="type">What type of log was read.</param>
        /// <param name="fromTime">Start time for the query.</param>
        /// <param name="toTime">End time for the query.</param>
        /// <param name="user">User who initiated the query.</param>
        /// <param name="userLocation">Location/ip address/domain of user who initated the query.</param>
        public async Task ReadLogStarted(LogType type, DateTime fromTime, DateTime toTime, string user, string userLocation)
        {
            // Only reads of the audit log are themselves audited. Other log types are ignored
            // silently.
            if (type != LogType.Audit)
            {
                return;
            }

            // The category, source type and message must be registered before the first line that
            // references the message id.
            await RegisterMessages(_logWriter);
            // The user is upper-cased invariantly, so the same account is stored one way
            // regardless of how the caller spelled it. The client timestamp is UTC.
            var writeLogLineForLogRead = new WriteLoglineParams
                                         {
                                             MessageId = ReadLogStartedMessageId,
                                             Parameters = new Dictionary<string, string>
                                                          {
                                                              { @"logType", type.ToString() },
                                                              { @"startTime", fromTime.ToString(DateFormatISO8601) },
                                                              { @"endTime", toTime.ToString(DateFormatISO8601) }
                                                          },
                                             ClientTimestamp = DateTime.UtcNow,
                                             Source = string.Empty,
                                             User = user.ToUpperInvariant(),
                                             UserLocation = userLocation,
                                             ServiceName = string.Empty,
                                             RuleName = string.Empty,
                                             EventType = string.Empty,
                                             LogLevel = LogLevel.Info,
                                             PermissionType = PermissionType.Granted
                                         };
            await _logWriter.WriteLoglineAsync(writeLogLineForLogRead);
        }

        /// <summary>
        /// Register log messages.
        /// </summary>
        private async Task RegisterMessages(ILogWriter logWriter)
        {
            if (_messagesRegistered)
            {
                return;
            }

            // Categories and source types are registered before the messages that refer to them.
            await logWriter.RegisterCategoryAsync(GetCategories());
            await logWriter.RegisterSourceTypeAsync(GetSourceTypes());
            await logWriter.RegisterLogMessagesAsync(GetLogMessages());
            // The flag is set only after all three registrations succeed, so a failure is retried
            // on the next call.
            _messagesRegistered = true;
        }

        /// <summary>
        /// Get all the categories to be registered.
        /// </summary>
        private IEnumerable<LogMessageCategory> GetCategories()
        {
            // Register the log type categories.
            return new[]
                   {
                       new LogMessageCategory
                       {
                           Id = ReadLogCategoryId,
                           LogMessageCategoryTexts = GetStringInAllLanguages(@"AuditLogCategoryRead")
                               .Select(t => new LogMessageCategoryText
                                            {
                                                LanguageCode = t.Key,
                                                Text = t.Value
                                            }).ToArray()
                       }
                   };
        }

        /// <summary>
        /// Get all source types to be registered.
        /// </summary>
        private IEnumerable<LogMessageSourceType> GetSourceTypes()
        {
            return new[]
                   {
                       new LogMessageSourceType
                           {
                               Id = LogType.Audit.ToString(),
                               LogMessageSourceTypeTexts = GetStringInAllLanguages(@"AuditLogSourceTypeAudit")
                                   .Select(t => new LogMessageSourceTypeText
                                                {
                                                    LanguageCode = t.Key,
                                                    Text = t.Value
                                                }).ToArray()
                           }
                   };
        }

        /// <summary>
        /// Get all log messages to be registered.
        /// </summary>
        private IEnumerable<LogMessage> GetLogMessages()
        {
            return new[]
                   {
                       new LogMessage
                           {
                               Id = ReadLogStartedMessageId,
                               LogType = LogType.Audit,
                               Category = ReadLogCategoryId,
                               SourceType = LogType.Audit.ToString(),
                               MessageTexts = GetStringInAllLanguages(@"LogReadStartedAuditLogMessage")
                                   .Select(t => new LogMessageText
                                                {
                                                    LanguageCode = t.Key,
                                                    MessageText = t.Value
                                                }).ToArray()
                           }
                   };
        }

        /// <summary>
        /// Retrieves the string <paramref name="name"/> for all cultures.
        /// </summary>
        /// <param name="name">Name to retrieve all cultures for.</param>
        /// <returns>A dictionary with all cultures' string for the provided string name. the dictionary does not keep any duplicates, and keeps the culture as the key.</returns>
        private IDictionary<string, string> GetStringInAllLanguages(string name)
        {
            // The en-US text is stored first and serves as the reference. Any culture whose text
            // equals it is dropped, so resource fallback copies are not saved once per culture.
            var stringsInLanguages = new Dictionary<string, string>();

            // Always save a short hard coded name for string fallback language.
            stringsInLanguages[CultureNameForTranslatedStrings] = _stringResources.GetString(name, CultureInfo.GetCultureInfo(CultureNameForTranslatedStrings));

            // Get all strings in all other languages.
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(c => !c.IsNeutralCulture && !string.IsNullOrEmpty(c.Name)))
            {
                // Neutral cultures and the invariant culture (empty name) are skipped by the
                // filter above. A culture without its own translation usually gets the fallback
                // text here and is then dropped.
                var localizedString = _stringResources.GetString(name, culture);

                // Only add non-duplicated strings to the output.
                if (string.IsNullOrEmpty(localizedString) || localizedString == stringsInLanguages[CultureNameForTranslatedStrings])
                {
                    continue;
                }

                // en-US itself also reaches this loop, but its text equals the reference, so it is
                // skipped and not written twice.
                stringsInLanguages[culture.Name] = localizedString;
            }

            return stringsInLanguages;
        }
    }
}
