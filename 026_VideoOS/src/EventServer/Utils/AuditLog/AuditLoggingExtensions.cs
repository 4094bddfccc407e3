extern alias Integration;
using System;
using System.Globalization;
using Integration::VideoOS.Common.ServerLog;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Utils.AuditLog;
using VideoOS.EventServer.Common.Domain.UserValidation;
using LogResources = Integration::VideoOS.Common.Integration.Properties.LogDefinitions;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.EventServer.Utils.AuditLog
{
    /// <summary>
    /// Extension methods to the ILocalizedLogger interface providing audit logging functionality.
    /// </summary>
    public static class AuditLoggingExtensions
    {
        /// <summary>
        /// Uses the given logger to log an audit message.
        /// </summary>
        /// <param name="logger">The logger used to write the audit message.</param>
        /// <param name="logEntryId">
        /// An ID that an audit log parser may use to identify the log entry type.
        /// This is an ID for the log entry type, not a unique ID for the log entry.
        /// </param>
        /// <param name="resourceName">The name of the affected resource.</param>
        /// <param name="resourceLocation">The location of the affected resource, relative to the management server.</param>
        /// <param name="resourceType">The type of the affected resource.</param>
        /// <param name="auditType">The type of audit event.</param>
        /// <param name="user">The user which instigated the audit event.</param>
        /// <param name="accessGranted">A flag indicating if access was granted to the user.</param>
        /// <param name="description">A method that provides a description of the audit event.</param>
        /// <param name="descriptionArgs">
        /// The arguments to use for format string placeholders in the description. If placeholders
        /// are used in the description, there must be enough arguments in the descriptionArgs array for all
        /// placeholders. To specify that a differemt set of arguments should be used for different locales,
        /// supply an array of objects as each element of the descriptionArgs array. The array elements should
        /// be in the same order as the placeholders. The CultureInfo objects can be supplied instead of arrays.
        /// For example: descriptionArgs = new object[] { new object[]{ "a", CultureInfo.InvariantCulture}, "b" "c"}
        /// will make language Invariant use "a" and all other languages use "b".
        /// </param>
        public static void Log(this ILocalizedLogger logger,
            string logEntryId, string resourceName, string resourceLocation,
            ResourceType resourceType, AuditType auditType, IUser user,
            AccessGranted accessGranted, Func<string> description, params object[] descriptionArgs)
        {
            // The audit entry is logged at Information level; the items are built by the callback,
            // not when this method is called.
            logger.Log(Microsoft.Extensions.Logging.LogLevel.Information, c => new LogItem[]
            {
                new LogItem(LogResources.Field_LogType, ServerLogType.Audit, LogResources.ResourceManager),
                new LogItem(LogResources.Field_LogEntryId, logEntryId),
                new LogItem(LogResources.Field_ResourceName, resourceName),
                new LogItem(LogResources.Field_ResourceLocation, resourceLocation),
                new LogItem(LogResources.Field_ResourceType, resourceType, EventServerLog.ResourceManager),
                new LogItem(LogResources.Field_AuditType, auditType, EventServerLog.ResourceManager),
                new LogItem(LogResources.Field_UserName, user.Name),
                new LogItem(LogResources.Field_AccessGranted, accessGranted, LogResources.ResourceManager),
                new LogItem(LogResources.Field_Description, description(), descriptionArgs),
                new LogItem(LogResources.Field_LocationIPAddress, user.Location)
            });
        }

        /// <summary>
        /// Uses the given logger to log an audit message.
        /// </summary>
        /// <param name="logger">The logger used to write the audit message.</param>
        /// <param name="logEntryId">
        /// An ID that an audit log parser may use to identify the log entry type.
        /// This is an ID for the log entry type, not a unique ID for the log entry.
        /// </param>
        /// <param name="resourceName">The name of the affected resource.</param>
        /// <param name="resourceLocation">The location of the affected resource, relative to the management server.</param>
        /// <param name="resourceType">The type of the affected resource.</param>
        /// <param name="auditType">The type of audit event.</param>
        /// <param name="userIds">The users (VMS Client, Smart Client and/or Role Name) which instigated the audit event.</param>
        /// <param name="accessGranted">A flag indicating if access was granted to the user.</param>
        /// <param name="description">A method that provides a description of the audit event.</param>
        /// <param name="descriptionArgs">
        /// The arguments to use for format string placeholders in the description. If placeholders
        /// are used in the description, there must be enough arguments in the descriptionArgs array for all
        /// placeholders. To specify that a differemt set of arguments should be used for different locales,
        /// supply an array of objects as each element of the descriptionArgs array. The array elements should
        /// be in the same order as the placeholders. The CultureInfo objects can be supplied instead of arrays.
        /// For example: descriptionArgs = new object[] { new object[]{ "a", CultureInfo.InvariantCulture}, "b" "c"}
        /// will make language Invariant use "a" and all other languages use "b".
        /// </param>
        public static void Log(this ILocalizedLogger logger,
            string logEntryId, string resourceName, string resourceLocation,
            ResourceType resourceType, AuditType auditType, IUser[] userIds,
            AccessGranted accessGranted, Func<string> description, params object[] descriptionArgs)
        {
            // From several identities, one user is chosen for the entry and then logged through
            // the single-user overload.
            IUser user = VideoOS.EventServer.Common.Domain.UserValidation.UserIdUtilities.FindVMSUserId(userIds);
            Log(logger, logEntryId, resourceName, resourceLocation, resourceType, auditType,
                user, accessGranted, description, descriptionArgs);
        }
    }
}
