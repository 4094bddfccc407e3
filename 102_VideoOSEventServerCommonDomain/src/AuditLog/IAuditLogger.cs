/*
 * Declares the audit trail for administrative changes: alarm definitions, time profiles, log and
 * alarm keep times, retention, sounds, disabled alarms, suppressed statuses and access-control
 * systems. Every log method takes the acting users as its first argument and returns nothing. The
 * interface also uploads culture files and exposes a last-error text. It extends IDisposable, so
 * whoever holds an instance owns its lifetime.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.AuditLog
{
    public interface IAuditLogger : IDisposable
    {

        void UploadCultureFiles();

        /// <summary>
        /// The log methods all return void, so this read-only text is the only way the interface
        /// reports a failure.
        /// </summary>
        string LastError { get; }

        // AlarmDefinition
        void LogCreateAlarmDefinition(IUser[] userIds, int id, string name);

        /// <summary>
        /// Alarm definitions are identified by an int id, while the other logged items use Guid
        /// ids.
        /// </summary>
        void LogDeleteAlarmDefinition(IUser[] userIds, int id, string name);

        void LogEditAlarmDefinition(IUser[] userIds, int id, string name);

        /// <summary>
        /// A rename passes both the old and the new name, so one entry can record both.
        /// </summary>
        void LogRenameAlarmDefinition(IUser[] userIds, int id, string oldName, string newName);

        // TimeProfile
        void LogCreateTimeProfile(IUser[] userIds, Guid id, string name);

        void LogDeleteTimeProfile(IUser[] userIds, Guid id, string name);

        void LogEditTimeProfile(IUser[] userIds, Guid id, string name);

        void LogRenameTimeProfile(IUser[] userIds, Guid id, string oldName, string newName);

        // KeepTime
        void LogChangeLogKeepTime(IUser[] userIds, int days);

        void LogChangeClosedAlarmsKeepTime(IUser[] userIds, int days);

        void LogChangeOtherAlarmsKeepTime(IUser[] userIds, int days);

        /// <summary>
        /// Unlike LogRetentionChanged below, this takes no day count, only the id and the group or
        /// type name.
        /// </summary>
        void LogRetentionChangedToFollowGroup(IUser[] userIds, Guid id, string groupOrTypeName);

        void LogRetentionChanged(IUser[] userIds, Guid id, string groupOrTypeName, int value);

        // Sounds
        void LogUploadSound(IUser[] userIds, Guid id, string name);

        void LogDeleteSound(IUser[] userIds, Guid id, string name);

        // DisableAlarm
        void LogDeleteDisableAlarm(IUser[] userIds, Guid id, string objectName, string description);

        /// <summary>
        /// A modification passes both the old and the new description.
        /// </summary>
        void LogModifyDisableAlarm(IUser[] userIds, Guid id, string objectName, string descriptionOld, string descriptionNew);

        void LogAddDisableAlarm(IUser[] userIds, Guid id, string objectName, string description);

        // SuppressStatus
        void LogDeleteSuppressStatus(IUser[] userIds, Guid id, string objectName, string description);

        void LogModifySuppressStatus(IUser[] userIds, Guid id, string objectName, string descriptionOld, string descriptionNew);

        void LogAddSuppressStatus(IUser[] userIds, Guid id, string objectName, string description);

        // AccessControl
        void LogAccessControlSystemCreated(IUser[] userIds, Guid id, string name);

        void LogAccessControlSystemDeleted(IUser[] userIds, Guid id, string name);

        void LogAccessControlSystemConfigurationUpdated(IUser[] userIds, Guid id, string name);

        void LogAccessControlSystemGlobalSettings(IUser[] userIds);

        void LogAccessControlUserDefinedCategoriesUpdated(IUser[] userIds);

        void LogAccessControlCommandExecuted(IUser[] userIds, Guid id, string name, string command, string instance);
    }
}
