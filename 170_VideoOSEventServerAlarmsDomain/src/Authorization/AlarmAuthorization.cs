/*
 * Decides whether users may read, write, trigger, disable or configure alarms. It combines three
 * kinds of check: the base module's action checks (IsAuthorized, CheckCanRead), a GENERIC_READ
 * permission on the alarm's definition through the security permissions manager, and full read
 * access to the alarm's source through the permission manager. Methods named Check or Can return a
 * bool, and most of the Can methods turn any exception into false. Methods named ThrowIf throw
 * fault exceptions instead. Write and trigger both require the ManageAlarms license feature and
 * the GENERIC_WRITE action.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Alarms.Domain.Definition;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Authorization
{
    public class AlarmAuthorization : ModuleAuthorization, IAlarmAuthorization
    {
        /// <summary>
        /// Used only in HasAccessToItem, which requires Full read authorization on the alarm's
        /// source item.
        /// </summary>
        private readonly IPermissionManager _permissionManager;
        /// <summary>
        /// The same instance is passed to the base class. Here it answers per-definition
        /// GENERIC_READ checks.
        /// </summary>
        private readonly ISecurityPermissionsManager _securityPermissionsManager;

        /// <summary>
        /// Action name checked against a single alarm definition, as opposed to the module-level
        /// action names passed to IsAuthorized.
        /// </summary>
        private const string GENERIC_READ = "GENERIC_READ";

        public AlarmAuthorization(IPermissionManager permissionManager, IActionAuthorizationCache actionAuthorizationCache, ISecurityPermissionsManager securityPermissionsManager) 
            : base(actionAuthorizationCache, securityPermissionsManager)
        {
            _permissionManager = permissionManager
                                 ?? throw new ArgumentNullException(nameof(permissionManager));
            _securityPermissionsManager = securityPermissionsManager;
        }

        /// <summary>
        /// Any exception raised during the check becomes false, so the caller gets a plain denial
        /// and not a fault.
        /// </summary>
        public bool CanRead(IUser[] users, Alarm alarm)
        {
            if (users == null) throw new ArgumentNullException(nameof(users));
            if (alarm == null) throw new ArgumentNullException(nameof(alarm));

            try
            {
                return CheckIfCanRead(users, alarm);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This overload has no try/catch, so exceptions from the checks reach the caller.
        /// </summary>
        public bool CanRead(IUser[] users, AlarmLine alarmLine)
        {
            if (users == null) throw new ArgumentNullException(nameof(users));
            if (alarmLine == null) throw new ArgumentNullException(nameof(alarmLine));

            return CheckIfCanRead(users, alarmLine);
        }

        /// <summary>
        /// An empty Guid is rejected with ArgumentNullException before the check, so the branch in
        /// CheckIfCanReadAlarmDefinition that allows an empty id is not reached from here.
        /// </summary>
        public bool CanReadAlarmDefinition(IUser[] users, Guid alarmDefinitionId)
        {
            if (users == null) throw new ArgumentNullException(nameof(users));
            if (alarmDefinitionId == default(Guid)) throw new ArgumentNullException(nameof(alarmDefinitionId));

            try
            {
                return CheckIfCanReadAlarmDefinition(users, alarmDefinitionId);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Both a missing ManageAlarms license and a missing GENERIC_WRITE permission come back as
        /// false.
        /// </summary>
        public bool CanWrite(IUser[] users)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                ThrowIfCannotWrite(users);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks only the GENERIC_DISABLE action. The overload below also requires access to a
        /// specific source.
        /// </summary>
        public bool CanDisable(IUser[] users)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            return base.IsAuthorized(users, "GENERIC_DISABLE");
        }

        /// <summary>
        /// Both the action check and full read access to the source must pass.
        /// </summary>
        public bool CanDisable(IUser[] users, FQID source)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (!base.IsAuthorized(users, "GENERIC_DISABLE"))
            {
                return false;
            }

            if (!HasAccessToItem(users, source))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ThrowIfCannotTrigger only calls ThrowIfCannotWrite, so managing requires the same
        /// license feature and GENERIC_WRITE permission as writing.
        /// </summary>
        public bool CanManage(IUser[] users)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                ThrowIfCannotTrigger(users);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a source check to the write requirements. An alarm without a source FQID passes
        /// that part.
        /// </summary>
        public bool CanManage(IUser[] users, Alarm alarm)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            if (alarm == null)
            {
                throw new ArgumentNullException(nameof(alarm));
            }

            try
            {
                ThrowIfCannotTrigger(users, alarm);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order is the base module read check, then the definition permission found from the
        /// rule list, then the source item. The first failure throws.
        /// </summary>
        public void ThrowIfCannotRead(IUser[] users, Alarm alarm)
        {
            base.ThrowIfCannotRead(users);

            ThrowIfCannotRead(users, alarm.RuleList);

            if (!HasAccessToItem(users, alarm?.EventHeader?.Source?.FQID))
            {
                throw new AlarmServiceFaultException("Invalid authorization. User does not have permission to view alarm from this source.", AlarmFaultType.NotAuthorized);
            }
        }
        
        /// <summary>
        /// Same three checks as ThrowIfCannotRead, but it stops at the first failure and returns
        /// false.
        /// </summary>
        public bool CheckIfCanRead(IUser[] users, Alarm alarm)
        {
            if (!base.CheckCanRead(users)) return false;
            if (!CheckIfCanRead(users, alarm.RuleList)) return false;

            if (!HasAccessToItem(users, alarm?.EventHeader?.Source?.FQID))
            {
                return false;
            }

            return true;
        }

        public void ThrowIfCannotReadAlarmDefinition(IUser[] users, Guid alarmDefinitionId)
        {
            base.ThrowIfCannotRead(users);

            // Guid.Empty and default(Guid) are the same value, so this single condition skips the
            // definition check for an empty id, and only the base read check applies.
            if (alarmDefinitionId != Guid.Empty && alarmDefinitionId != default(Guid))
            {
                if (!CheckIfCanReadAlarmDefinition(users, alarmDefinitionId))
                {
                    throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to manage alarms created by this definition.", AlarmFaultType.NotAuthorized);
                }
            }
        }

        public bool CheckIfCanReadAlarmDefinition(IUser[] users, Guid alarmDefinitionId)
        {
            if (!base.CheckCanRead(users)) return false;

            if (alarmDefinitionId != Guid.Empty && alarmDefinitionId != default(Guid))
            {
                // Permissions are checked for the VMS user that UserIdUtilities picks out of the
                // array.
                var vmsUser = UserIdUtilities.FindVMSUserId(users);
                return _securityPermissionsManager.HasPermission(vmsUser, Kind.AlarmDefinition, alarmDefinitionId, GENERIC_READ);
            }

            return true;
        }

        private bool CheckIfCanRead(IUser[] users, AlarmLine alarmLine)
        {
            if (!base.CheckCanRead(users)) return false;

            // The definition id comes from the alarm line. A line without one is readable once the
            // base read check passes.
            var alarmDefinitionId = AlarmDefinitionHelper.GetAlarmDefinitionId(alarmLine);
            if (alarmDefinitionId != Guid.Empty && alarmDefinitionId != default(Guid))
            {
                var vmsUser = UserIdUtilities.FindVMSUserId(users);
                return _securityPermissionsManager.HasPermission(vmsUser, Kind.AlarmDefinition, alarmDefinitionId, GENERIC_READ);
            }

            return true;
        }

        public void ThrowIfCannotRead(IUser[] users, RuleList ruleList)
        {
            if (!CheckIfCanRead(users, ruleList))
            {
                throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to manage alarms created by this definition.", AlarmFaultType.NotAuthorized);
            }
        }

        /// <summary>
        /// Does not call base.CheckCanRead itself. The public callers run that check first.
        /// </summary>
        public bool CheckIfCanRead(IUser[] users, RuleList ruleList)
        {
            var user = UserIdUtilities.FindVMSUserId(users);
            // Administrators pass before any definition lookup is made.
            if (user.IsAdministrator)
            {
                return true;
            }

            var alarmDef = AlarmDefinitionHelper.GetAlarmDefinition(ruleList);
            if (alarmDef != null)
            {
                return _securityPermissionsManager.HasPermission(user, Kind.AlarmDefinition, alarmDef.ID, GENERIC_READ);
            }

            return true; // "Type=Alarm, Name=Integration" is created if the alarm didn't have any alarm definition.
        }

        public void ThrowIfCannotWrite(IUser[] users)
        {
            // This throws a plain Exception, not an AlarmServiceFaultException. The Can wrappers
            // catch either one.
            if (EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms") == false)
            {
                throw new Exception("ManageAlarms feature is not enabled on target system");
            }

            if (!IsAuthorized(users, "GENERIC_WRITE"))
            {
                throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to manage alarms.",
                    AlarmFaultType.NotAuthorized);
            }
        }

        public void ThrowIfCannotDisable(IUser[] users)
        {
            if (!CanDisable(users))
            {
                // This throws a configuration-service fault, unlike the alarm-service faults
                // thrown by the other ThrowIf methods.
                throw new ConfigurationServiceFaultException("Invalid authentication. User does not have permission to disable alarms.",
                    ConfigurationFaultType.NotAuthorized);
            }
        }

        /// <summary>
        /// Triggering for a given alarm needs the write permission plus full read access to the
        /// alarm's source. A missing source passes the second check.
        /// </summary>
        public void ThrowIfCannotTrigger(IUser[] users, Alarm alarm)
        {
             ThrowIfCannotTrigger(users);

            if (!HasAccessToItem(users, alarm?.EventHeader?.Source?.FQID))
            {
                throw new AlarmServiceFaultException("Invalid authorization. User does not have permission to view alarm from this source.", AlarmFaultType.NotAuthorized);
            }

        }

        public void ThrowIfCannotTrigger(IUser[] users)
        {
            ThrowIfCannotWrite(users);
        }

        private bool HasAccessToItem(IUser[] users, FQID item)
        {
            if (users == null) throw new ArgumentNullException(nameof(users));

            // A null item counts as accessible, so alarms without a source are not restricted by
            // source permissions.
            if (item == null)
            {
                return true;
            }

            // Anything less than AuthorizationType.Full denies access.
            return _permissionManager.CheckReadPermission(users, item) == AuthorizationType.Full;
        }

        public bool CanEditSettings(IUser[] users)
        {
            // Both EDIT_ALARM_SETTINGS and the manage requirements (license feature plus
            // GENERIC_WRITE) must hold. The && skips CanManage when the first check fails.
            return base.IsAuthorized(users, "EDIT_ALARM_SETTINGS") && CanManage(users);
        }

        /// <summary>
        /// Wraps the single user in a one-element array and passes it to the array form of the
        /// call.
        /// </summary>
        public bool CanRead(IUser user) => CanRead(new[] { user });

        public bool CanEditSettings(IUser user) => CanEditSettings(new[] { user });
    }
}
