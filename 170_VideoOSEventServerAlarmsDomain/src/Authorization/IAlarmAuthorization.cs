using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Authorization
{
    /// <summary>
    /// Defines the rights of users for Alarms.
    /// </summary>
    public interface IAlarmAuthorization : IModuleAuthorization
    {
        /// <summary>
        /// Checks if the user has the right to Read a specific alarm.
        /// </summary>
        /// <param name="users">The user to check for.</param>
        /// <param name="alarm">The alarm.</param>
        bool CanRead(IUser[] users, Alarm alarm);

        /// <summary>
        /// Checks if the user has the right to Read a specific alarm.
        /// </summary>
        /// <param name="users">The user to check for.</param>
        /// <param name="alarmLine">The alarm line.</param>
        bool CanRead(IUser[] users, AlarmLine alarmLine);

        /// <summary>
        /// Checks if the user has the right to read rules   
        /// </summary>
        /// <param name="users">Users</param>
        /// <param name="alarmDefinitionId">Alarm definition Id</param>
        bool CanReadAlarmDefinition(IUser[] users, System.Guid alarmDefinitionId);

        /// <summary>
        /// Checks if the user has the right to Edit all alarms.
        /// </summary>
        /// <param name="users">The user to check for.</param>
        bool CanWrite(IUser[] users);

        /// <summary>
        /// Right for executing manage functions on Alarms.
        /// </summary>
        /// <param name="users">The user to check for.</param>
        bool CanManage(IUser[] users);

        /// <summary>
        /// Check if the user has the rights to disable
        /// </summary>
        /// <param name="users">The user to check for.</param>
        bool CanDisable(IUser[] users);

        /// <summary>
        /// Checks if the user has the right to disable a specific alarm source
        /// </summary>
        /// <param name="users">The user to check for.</param>
        /// <param name="source">The FQID source to disable</param>
        bool CanDisable(IUser[] users, FQID source);

        /// <summary>
        /// Checks if the user has the right to manage a specific alarm.
        /// </summary>
        /// <param name="users">The user to check for.</param>
        /// <param name="alarm">The alarm trying to be managed.</param>
        bool CanManage(IUser[] users, Alarm alarm);

        /// <summary>
        /// Checks if the user has the right to edit settings
        /// </summary>
        /// <param name="users">The users to check for.</param>
        bool CanEditSettings(IUser[] users);

        // The alarms REST API (255) asks these for the one user of a request.
        bool CanRead(IUser user);

        bool CanEditSettings(IUser user);

        /// <summary>
        /// Checks it the user has the right to read a specific alarm.
        /// </summary>
        /// <param name="users">The users to check for.</param>
        /// <param name="alarm">The alarm.</param>
        void ThrowIfCannotRead(IUser[] users, Alarm alarm);

        /// <inheritdoc cref="CanReadAlarmDefinition(IUser[], System.Guid)"/>
        void ThrowIfCannotReadAlarmDefinition(IUser[] users, System.Guid alarmDefinitionId);

        /// <summary>
        /// Checks if the user has the right to Edit all alarms.
        /// </summary>
        /// <param name="users">The users to check for.</param>
        void ThrowIfCannotWrite(IUser[] users);

        /// <summary>
        /// Checks if the user has the right to perform the disable command
        /// </summary>
        /// <param name="users">The alert raising user.</param>
        void ThrowIfCannotDisable(IUser[] users);

        /// <summary>
        /// Throws exception if can not trigger an alarm
        /// </summary>
        /// <param name="users">The alert raising user.</param>
        /// <param name="alarm">The alarm</param>
        void ThrowIfCannotTrigger(IUser[] users, Alarm alarm);

        /// <summary>
        /// Checks if the user has the right to trigger alarm.
        /// </summary>
        /// <param name="users">The users to check for.</param>
        void ThrowIfCannotTrigger(IUser[] users);

        /// <summary>
        /// Checks it the user has the right to read a specific rule.
        /// </summary>
        /// <param name="users">The users to check for.</param>
        /// <param name="ruleList"></param>
        void ThrowIfCannotRead(IUser[] users, RuleList ruleList);

    }
}
