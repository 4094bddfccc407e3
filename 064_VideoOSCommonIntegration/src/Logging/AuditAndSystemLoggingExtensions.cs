using System;

using Microsoft.Extensions.Logging;

using VideoOS.Utilities.Telemetry;
using VideoOS.Common.Integration.Properties;

namespace VideoOS.Common.Integration.Logging
{
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;

    /// <summary>
    /// Enables generation of Server Log(or System Logs) and Audit Logs of various log types defined in LogDefinitions.
    /// They also provide the localized content and for audit log messages support for localization and write to server logs as per key localization strings.
    /// Use <see cref="AuditAndSystemLoggingExtensions"/> Log() API calls for server and audit log requirements.
    /// </summary>
    public static class AuditAndSystemLoggingExtensions
    {
        /// <summary>
        /// Generate server audit Logs. User must pass the localized string rather than hard-coding this value.
        /// </summary>
        /// <param name="localizedLogger">ILocalizedLogger object</param>
        /// <param name="logEntryId">Event Id key to identify the event</param>
        /// <param name="resourceId">ResourceId</param>
        /// <param name="resourceName">ResourceName</param>
        /// <param name="resourceLocation">ResourceLocation</param>
        /// <param name="resourceType">ResourceType</param>
        /// <param name="sourceType">SourceType</param>
        /// <param name="locationIPAddress">LocationIPAddress</param>
        /// <param name="UserName">UserName</param>
        /// <param name="auditType">AuditType</param>
        /// <param name="accessGranted">AccessGranted</param>
        /// <param name="description">Log/message that needs to be written to Log</param>
        /// <param name="descriptionArgs">Description expected args - if applicable</param>
        public static void Log(this ILocalizedLogger localizedLogger, LogEntryId logEntryId, Guid resourceId, string resourceName, string resourceLocation, ResourceType resourceType,
            SourceType sourceType, string locationIPAddress, string UserName, AuditType auditType, AccessGranted accessGranted, Func<string> description, params object[] descriptionArgs)
        {
            // Extended entries go out at Debug and all others at Information, so a logger filtered
            // at Information or above drops every extended audit entry.
            localizedLogger.Log(LogEntryDefinitions.IsExtendedLog(logEntryId) ? LogLevel.Debug : LogLevel.Information, (c) => new[]{
            new LogItem(LogDefinitions.Field_LogType, ServerLogType.Audit, LogDefinitions.ResourceManager), // Log Type
            new LogItem(LogDefinitions.Field_LogEntryId, logEntryId.ToString()), // Log Id field
            new LogItem(LogDefinitions.Field_ResourceId,resourceId), // Resource Id
            new LogItem(LogDefinitions.Field_ResourceName,resourceName), // Resource Name
            new LogItem(LogDefinitions.Field_ResourceLocation,resourceLocation), // Resource Location
            new LogItem(LogDefinitions.Field_ResourceType,resourceType, LogDefinitions.ResourceManager), // Resource Type
            new LogItem(LogDefinitions.Field_Description,description(), descriptionArgs), // Description
            new LogItem(LogDefinitions.Field_SourceType,sourceType, LogDefinitions.ResourceManager),
            new LogItem(LogDefinitions.Field_LocationIPAddress,locationIPAddress),
            new LogItem(LogDefinitions.Field_UserName,UserName),
            new LogItem(LogDefinitions.Field_AuditType,auditType, LogDefinitions.ResourceManager),
            new LogItem(LogDefinitions.Field_AccessGranted,accessGranted, LogDefinitions.ResourceManager),
            });
        }

        /// <summary>
        /// Generate server audit Logs. User must pass the localized string rather than hard-coding this value.
        /// </summary>
        /// <param name="localizedLogger">ILocalizedLogger object</param>
        /// <param name="logEntryId">Event Id key to identify the event</param>
        /// <param name="resourceId">ResourceId</param>
        /// <param name="resourceName">ResourceName</param>
        /// <param name="resourceLocation">ResourceLocation</param>
        /// <param name="resourceType">ResourceType</param>
        /// <param name="sourceType">SourceType</param>
        /// <param name="locationIPAddress">LocationIPAddress</param>
        /// <param name="UserName">UserName</param>
        /// <param name="auditType">AuditType</param>
        /// <param name="accessGranted">AccessGranted</param>
        /// <param name="description">Log/message that needs to be written to Log</param>
        /// <param name="descriptionArgs">Description expected args - if applicable</param>
        public static void Log(this ILocalizedLogger localizedLogger, LogEntryId logEntryId, string resourceId, string resourceName, string resourceLocation, ResourceType resourceType,
            SourceType sourceType, string locationIPAddress, string userName, AuditType auditType, AccessGranted accessGranted, Func<string> description, params object[] descriptionArgs)
        {
            // This overload differs from the Guid one only in taking resourceId as a string, for
            // callers whose resource id is not a Guid.
            localizedLogger.Log(LogEntryDefinitions.IsExtendedLog(logEntryId) ? LogLevel.Debug : LogLevel.Information, (c) => new[]{
            new LogItem(LogDefinitions.Field_LogType, ServerLogType.Audit, LogDefinitions.ResourceManager), // Log Type
            new LogItem(LogDefinitions.Field_LogEntryId, logEntryId.ToString()), // Log Id field
            new LogItem(LogDefinitions.Field_ResourceId,resourceId), // Resource Id
            new LogItem(LogDefinitions.Field_ResourceName,resourceName), // Resource Name
            new LogItem(LogDefinitions.Field_ResourceLocation,resourceLocation), // Resource Location
            new LogItem(LogDefinitions.Field_ResourceType,resourceType, LogDefinitions.ResourceManager), // Resource Type
            new LogItem(LogDefinitions.Field_Description,description(), descriptionArgs), // Description
            new LogItem(LogDefinitions.Field_SourceType,sourceType, LogDefinitions.ResourceManager),
            new LogItem(LogDefinitions.Field_LocationIPAddress,locationIPAddress),
            new LogItem(LogDefinitions.Field_UserName,userName),
            new LogItem(LogDefinitions.Field_AuditType,auditType, LogDefinitions.ResourceManager),
            new LogItem(LogDefinitions.Field_AccessGranted,accessGranted, LogDefinitions.ResourceManager)
            });
        }
    }
}
