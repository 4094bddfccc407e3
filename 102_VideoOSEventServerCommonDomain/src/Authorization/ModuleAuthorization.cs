/*
 * Decides whether a set of user identities may read alarms. It runs the permission manager's user
 * check and then tests the GENERIC_READ action against one fixed plugin ID. The network service
 * account and administrators pass without a permission lookup. Callers choose between a throwing
 * check, a bool check that can still let exceptions through, and CanRead, which turns every
 * failure except a null argument into false.
 */
using System;
using System.Security.Principal;

using VideoOS.Common.UserAuthentication;

using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;

using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Authorization
{
    public class ModuleAuthorization : IModuleAuthorization
    {
        /// <summary>
        /// Fixed plugin ID passed to HasPermission as the scope of every action check in this
        /// class.
        /// </summary>
        private static readonly Guid AlarmPluginId = new Guid("46BB0392-FD06-465B-8776-B90AC16639B3");

        private readonly IActionAuthorizationCache _actionAuthorizationCache;
        private readonly ISecurityPermissionsManager _securityPermissionsManager;

        public ModuleAuthorization(IActionAuthorizationCache actionAuthorizationCache, ISecurityPermissionsManager securityPermissionsManager)
        {
            _actionAuthorizationCache = actionAuthorizationCache;
            _securityPermissionsManager = securityPermissionsManager;
        }

        /// <summary>
        /// The null check sits outside the try, so a null array is logged and still throws
        /// ArgumentNullException; any exception raised inside the try, including
        /// AlarmServiceFaultException, becomes false.
        /// </summary>
        public bool CanRead(IUser[] users)
        {
            if(users == null)
            {
                EnvironmentManager.Instance.Log(true, "ModuleAuthorization.CanRead", "users parameter is unexpected = NULL");
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                _securityPermissionsManager.CheckUserPermissions(users, true);
                ThrowIfCannotRead(users);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Throws AlarmServiceFaultException with InvalidAuthentication when GENERIC_READ is not
        /// granted; exceptions from CheckUserPermissions pass through unchanged.
        /// </summary>
        public void ThrowIfCannotRead(IUser[] users)
        {
            _securityPermissionsManager.CheckUserPermissions(users, true);
            if (!IsAuthorized(users, "GENERIC_READ"))
            {
                throw new AlarmServiceFaultException(
                    "Invalid authentication. User does not have permission to view alarms.", AlarmFaultType.InvalidAuthentication);
            }
        }

        /// <summary>
        /// Returns false only for a missing GENERIC_READ grant; exceptions from
        /// CheckUserPermissions or IsAuthorized are not caught here.
        /// </summary>
        public bool CheckCanRead(IUser[] users)
        {
            _securityPermissionsManager.CheckUserPermissions(users, true);
            if (!IsAuthorized(users, "GENERIC_READ"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The order matters: the network-service and administrator shortcuts return true before
        /// any plugin permission lookup. Only the VMS user picked by UserIdUtilities.FindVMSUserId
        /// is tested.
        /// </summary>
        protected bool IsAuthorized(IUser[] userIds, string actionId)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }

            var vmsUser = UserIdUtilities.FindVMSUserId(userIds);

            if (IsNetworkService(vmsUser))
            {
                return true;
            }

            if (vmsUser.IsAdministrator)
            {
                return true;
            }

            _securityPermissionsManager.CheckUserPermissions(userIds, true);

            return _securityPermissionsManager.HasPermission(vmsUser, AlarmPluginId, actionId);
        }

        /// <summary>
        /// Only Windows and WindowsAsBasicUser identities have their Sid parsed; every other user
        /// type is reported as not the network service.
        /// </summary>
        private static bool IsNetworkService(IUser user)
        {
            var isWindowsUser = user.Type == UserType.Windows ||
                                user.Type == UserType.WindowsAsBasicUser;

            if (!isWindowsUser)
            {
                return false;
            }

            // The user's Sid is compared with the machine's well-known NetworkService SID; a null
            // domain SID is allowed for this well-known type.
            var userSid = new SecurityIdentifier(user.Sid);

            return userSid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null));
        }
    }
}
