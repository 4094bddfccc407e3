/*
 * Converts lines read from storage into the web service data contracts returned to clients, with
 * one method per log type. Each method copies the fields its log type carries into a new object
 * without transformation, so the three contracts expose different field sets.
 */
namespace VideoOS.LogServer.Extensions
{
    /// <summary>
    /// <see cref="Readers.Data"/> to <see cref="WebService.DataContracts"/> extensions.
    /// </summary>
    internal static class StorageExtensions
    {
        /// <summary>
        /// Audit lines carry user, user location and permission type but no event type or log
        /// level. There is no null check, so a null argument throws NullReferenceException on the
        /// first property read.
        /// </summary>
        public static WebService.DataContracts.AuditLogline ToDataContract(this Readers.Data.AuditLogline auditLogline)
        {
            return new WebService.DataContracts.AuditLogline
            {
                MessageText = auditLogline.MessageText,
                SourceName = auditLogline.SourceName,
                ClientTimestampUtc = auditLogline.ClientTimestampUtc,
                Category = auditLogline.Category,
                SourceType = auditLogline.SourceType,
                User = auditLogline.User,
                UserLocation = auditLogline.UserLocation,
                PermissionType = auditLogline.PermissionType
            };
        }

        /// <summary>
        /// System lines carry event type and log level instead of the audit user fields.
        /// </summary>
        public static WebService.DataContracts.SystemLogline ToDataContract(this Readers.Data.SystemLogline systemLogline)
        {
            return new WebService.DataContracts.SystemLogline
            {
                MessageText = systemLogline.MessageText,
                SourceName = systemLogline.SourceName,
                ClientTimestampUtc = systemLogline.ClientTimestampUtc,
                Category = systemLogline.Category,
                EventType = systemLogline.EventType,
                SourceType = systemLogline.SourceType,
                LogLevel = systemLogline.LogLevel
            };
        }

        /// <summary>
        /// Rule lines carry event type plus the rule and service names, but no log level.
        /// </summary>
        public static WebService.DataContracts.RuleLogline ToDataContract(this Readers.Data.RuleLogline ruleLogline)
        {
            return new WebService.DataContracts.RuleLogline
            {
                MessageText = ruleLogline.MessageText,
                SourceName = ruleLogline.SourceName,
                ClientTimestampUtc = ruleLogline.ClientTimestampUtc,
                Category = ruleLogline.Category,
                EventType = ruleLogline.EventType,
                SourceType = ruleLogline.SourceType,
                RuleName = ruleLogline.RuleName,
                ServiceName = ruleLogline.ServiceName
            };
        }
    }
}
