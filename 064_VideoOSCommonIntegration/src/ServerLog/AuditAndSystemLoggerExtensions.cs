/*
 * Writes server and rule entries through an ILocalizedLogger. Each method packs its arguments into
 * a fixed set of named LogItem fields and hands them to Log inside a lambda, so the items are
 * built only when the logger calls that lambda. Items that are given
 * LogDefinitions.ResourceManager are looked up as resources by the localized logger, while ids,
 * names and the entry id's text are passed through as plain values. Server entries use the
 * caller's level, and rule entries are always written at Information.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Properties;
using VideoOS.Utilities.Telemetry;

// Beside the audit entries' extensions, in the namespace that their callers import.
namespace VideoOS.Common.Integration.Logging
{
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;

    /// <summary>
    /// The system and rule entries of the server logs, written through a localized logger with
    /// the fields that the audit entries (<see cref="AuditAndSystemLoggingExtensions"/>) and the
    /// recorder's forwarded entries use.
    /// </summary>
    public static class AuditAndSystemLoggerExtensions
    {
        /// <summary>
        /// A plain server entry: log type Server, then the source's id, name and type, and the
        /// description. The description is a Func that runs only inside the lambda, and
        /// LocalizedLogger.Log calls that lambda only after its level check, so a disabled level
        /// never invokes it.
        /// </summary>
        public static void SystemLog(this ILocalizedLogger localizedLogger, LogLevel logLevel, LogEntryId logEntryId, Guid sourceId, string sourceName, SourceType sourceType,
            Func<string> description, params object[] descriptionArgs)
        {
            localizedLogger.Log(logLevel, c => new[]
            {
                new LogItem(LogDefinitions.Field_LogType, ServerLogType.Server, LogDefinitions.ResourceManager),
                new LogItem(LogDefinitions.Field_LogEntryId, logEntryId.ToString()),
                new LogItem(LogDefinitions.Field_ResourceId, sourceId),
                new LogItem(LogDefinitions.Field_ResourceName, sourceName),
                new LogItem(LogDefinitions.Field_Description, description(), descriptionArgs),
                new LogItem(LogDefinitions.Field_SourceType, sourceType, LogDefinitions.ResourceManager),
            });
        }

        /// <summary>
        /// A server log entry about an event: the event's type id and name beside the source.
        /// </summary>
        public static void SystemLog(this ILocalizedLogger localizedLogger, LogLevel logLevel, LogEntryId logEntryId, Guid sourceId, string sourceName, SourceType sourceType,
            Guid eventTypeId, string eventName, Func<string> description, params object[] descriptionArgs)
        {
            // Writes the same six fields as the plain overload, then appends the event type id and
            // name without a resource manager, so those two stay unlocalized.
            localizedLogger.Log(logLevel, c => new[]
            {
                new LogItem(LogDefinitions.Field_LogType, ServerLogType.Server, LogDefinitions.ResourceManager),
                new LogItem(LogDefinitions.Field_LogEntryId, logEntryId.ToString()),
                new LogItem(LogDefinitions.Field_ResourceId, sourceId),
                new LogItem(LogDefinitions.Field_ResourceName, sourceName),
                new LogItem(LogDefinitions.Field_Description, description(), descriptionArgs),
                new LogItem(LogDefinitions.Field_SourceType, sourceType, LogDefinitions.ResourceManager),
                new LogItem(LogDefinitions.Field_EventTypeId, eventTypeId),
                new LogItem(LogDefinitions.Field_EventType, eventName),
            });
        }

        /// <summary>
        /// Builds a rule entry: ServerLogType.Rule in place of Server, with the event, generator,
        /// rule and service fields after the common six.
        /// </summary>
        public static void RuleLog(this ILocalizedLogger localizedLogger, LogEntryId logEntryId, Guid sourceId, string sourceName, SourceType sourceType,
            Guid eventTypeId, string eventName, Guid eventGeneratorId, string eventGeneratorType, string eventGeneratorName, string ruleName, string serviceName,
            Func<string> description, params object[] descriptionArgs)
        {
            // The generator type is a string that is given the resource manager, so
            // LocalizedLogger uses the string itself as the resource key and logs it unchanged
            // when no resource of that name exists. The log type, by contrast, is an enum and
            // resolves through the key Enum_ServerLogType_Rule.
            localizedLogger.Log(LogLevel.Information, c => new[]
            {
                new LogItem(LogDefinitions.Field_LogType, ServerLogType.Rule, LogDefinitions.ResourceManager),
                new LogItem(LogDefinitions.Field_LogEntryId, logEntryId.ToString()),
                new LogItem(LogDefinitions.Field_ResourceId, sourceId),
                new LogItem(LogDefinitions.Field_ResourceName, sourceName),
                new LogItem(LogDefinitions.Field_Description, description(), descriptionArgs),
                new LogItem(LogDefinitions.Field_SourceType, sourceType, LogDefinitions.ResourceManager),
                new LogItem(LogDefinitions.Field_EventTypeId, eventTypeId),
                new LogItem(LogDefinitions.Field_EventType, eventName),
                new LogItem(LogDefinitions.Field_GeneratorId, eventGeneratorId),
                new LogItem(LogDefinitions.Field_GeneratorType, eventGeneratorType, LogDefinitions.ResourceManager),
                new LogItem(LogDefinitions.Field_GeneratorName, eventGeneratorName),
                new LogItem(LogDefinitions.Field_RuleName, ruleName),
                new LogItem(LogDefinitions.Field_ServiceName, serviceName),
            });
        }
    }
}
