using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Principal;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.EventServer.Security;
using VideoOS.EventServer.Security.Authorization;
using AuthorizationType = VideoOS.EventServer.Common.Domain.AuthorizationType;
using VideoOS.EventServer.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.EventServer.Common.Domain.Security.Action;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    /// <summary>
    /// Handler for all security related calls.
    /// </summary>
    public static class AlarmSecurityHandler
    {
        /// <summary>
        /// Alarm management object id
        /// </summary>
        private static readonly Guid _alarmManagementObjectId = new Guid("46BB0392-FD06-465B-8776-B90AC16639B3");

        /// <summary>
        /// Instance of drarivel plugin action authorization cache.
        /// </summary>
        private static IActionAuthorizationCache _drarivelPluginActionAuthorizationCache = null;

        /// <summary>
        /// This method gets the drarivel plugin authorization cache, used to check authorization.
        /// </summary>
        /// <param name="drarivelPluginActionAuthorizationCache">
        /// Instance of the drarivel plugin action authorization cache.
        /// </param>
        public static void SetDrarivelPluginActionAuthorizationCache(IActionAuthorizationCache drarivelPluginActionAuthorizationCache)
        {
            // Once set, all checks go through this cache instead of SecurityAccess; setting null
            // returns to SecurityAccess.
            _drarivelPluginActionAuthorizationCache = drarivelPluginActionAuthorizationCache;
        }

        /// <summary>
        /// Check read access, returns bool only and does not throw exception on denied
        /// Supports sending in a collection of UserIds which is searched to find first VMS user
        /// </summary>
        /// <param name="userIds">User identities, only one should be a VMS related id.</param>
        /// <returns>True if read access, otherwise false.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool CheckReadAccess2(UserId[] userIds)
        {
            if (userIds == null)
                throw (new ArgumentNullException("userIds"));

            // The checks below read Type, Sid and MemberOf of the found user directly.
            UserId user = UserIdUtilities.FindVMSUserId(userIds);
            if (user.Type == UserIdType.WindowsGroup || user.Type == UserIdType.WindowsUser)
            {
                // The Network Service account always passes, with no permission lookup.
                var sid = new SecurityIdentifier(user.Sid);
                if (sid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    return true;
            }

            if (_drarivelPluginActionAuthorizationCache == null)
            {
                try
                {
                    string sid = user.Sid;

                    // Internal basic users are checked by their Guid instead of their Sid.
                    if (user.Type.Equals(UserIdType.BasicUser) && InternalSID.IsInternalSid(sid))
                        sid = user.Guid.ToString();

                    var members = new List<string>();
                    if (user.MemberOf != null)
                    {
                        members.AddRange(user.MemberOf);
                    }
                    // Denial shows up as an exception, so any exception means no read access.
                    SecurityAccess.CheckPermission(_alarmManagementObjectId, "GENERIC_READ", sid.ToUpper(CultureInfo.InvariantCulture), members);
                }
                catch (Exception)
                {
                    // Every failure, not only a denied permission, returns false here.
                    return false;
                }
            }
            else
            {
                AuthorizationType authorizationType =
                    _drarivelPluginActionAuthorizationCache.CheckAuthorization(
                        _alarmManagementObjectId, "GENERIC_READ", user);

                return authorizationType == AuthorizationType.Ok;
            }

            // Reached only when CheckPermission returned without throwing.
            return true;
        }

        /// <summary>
        /// Check read access, throw exception if no read access.
        /// Supports sending in a collection of UserIds which is searched to find first VMS user
        /// </summary>
        /// <param name="userIds">User identities, only one should be a VMS related id.</param>
        public static void CheckReadAccess(UserId[] userIds)
        {
            if (userIds == null)
                throw (new ArgumentNullException("userIds"));

            // Same rules as CheckReadAccess2, but denial throws an InvalidAuthentication fault
            // instead of returning false.
            UserId user = UserIdUtilities.FindVMSUserId(userIds);
            if (user.Type == UserIdType.WindowsGroup || user.Type == UserIdType.WindowsUser)
            {
                var sid = new SecurityIdentifier(user.Sid);
                if (sid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    return;

            }
            if (_drarivelPluginActionAuthorizationCache == null)
            {
                try
                {

                    string sid = user.Sid;

                    if (user.Type.Equals(UserIdType.BasicUser) && InternalSID.IsInternalSid(sid))
                        sid = user.Guid.ToString();

                    var members = new List<string>();
                    if (user.MemberOf != null)
                    {
                        members.AddRange(user.MemberOf);
                    }
                    SecurityAccess.CheckPermission(_alarmManagementObjectId, "GENERIC_READ", sid.ToUpper(CultureInfo.InvariantCulture), members);
                }
                catch (Exception e)
                {
                    throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to view alarms.", AlarmFaultType.InvalidAuthentication, e);
                }
            }
            else
            {
                AuthorizationType authorizationType =
                    _drarivelPluginActionAuthorizationCache.CheckAuthorization(
                        _alarmManagementObjectId, "GENERIC_READ", user);

                if (authorizationType != AuthorizationType.Ok)
                {
                    throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to view alarms.", AlarmFaultType.InvalidAuthentication);
                }
            }


            return;
        }

        /// <summary>
        /// Check write access, throw exception on deny
        /// Supports sending in a collection of UserIds which is searched to find first VMS user
        /// Throws exception on deny or no license
        /// </summary>
        /// <param name="userIds">Indetity of the user, only one should be a VMS related id.</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public static void CheckWriteAccess(UserId[] userIds)
        {
            if (userIds == null)
                throw (new ArgumentNullException("userIds"));

            UserId user = UserIdUtilities.FindVMSUserId(userIds);

            // The license check comes before the Network Service bypass, so without ManageAlarms
            // even that account is refused.
            if (!EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms"))
            {
                // Thrown as a plain Exception, not an AlarmServiceFaultException.
                throw new Exception("ManageAlarms feature is not enabled on target system");
            }
            if (user.Type == UserIdType.WindowsGroup || user.Type == UserIdType.WindowsUser)
            {
                var sid = new SecurityIdentifier(user.Sid);
                if (sid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    return;
            }

            if (_drarivelPluginActionAuthorizationCache == null)
            {
                try
                {
                    string sid = user.Sid;

                    if (user.Type.Equals(UserIdType.BasicUser) && InternalSID.IsInternalSid(sid))
                        sid = user.Guid.ToString();

                    var members = new List<string>();
                    if (user.MemberOf != null)
                    {
                        members.AddRange(user.MemberOf);
                    }
                    SecurityAccess.CheckPermission(_alarmManagementObjectId, "GENERIC_WRITE", sid.ToUpper(CultureInfo.InvariantCulture), members);
                }
                catch (Exception e)
                {
                    throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to manage alarms.", AlarmFaultType.InvalidAuthentication, e);
                }
            }
            else
            {
                AuthorizationType authorizationType =
                    _drarivelPluginActionAuthorizationCache.CheckAuthorization(
                        _alarmManagementObjectId, "GENERIC_WRITE", user);

                if (authorizationType != AuthorizationType.Ok)
                {
                    throw new AlarmServiceFaultException("Invalid authentication. User does not have permission to manage alarms.", AlarmFaultType.InvalidAuthentication);
                }
            }

            return;
        }

        /// <summary>
        /// Check disable alarm write access, throw exception on deny
        /// Supports sending in a collection of UserIds which is searched to find first VMS user
        /// </summary>
        /// <param name="userIds">Indetity of the user, only one should be a VMS related id.</param>
        public static void CheckDisableAlarmWriteAccess(UserId[] userIds)
        {
            if (userIds == null)
                throw (new ArgumentNullException("userIds"));

            // Unlike CheckWriteAccess, no license feature is checked here.
            UserId user = UserIdUtilities.FindVMSUserId(userIds);

            if (user.Type == UserIdType.WindowsGroup || user.Type == UserIdType.WindowsUser)
            {
                var sid = new SecurityIdentifier(user.Sid);
                if (sid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    return;
            }

            if (_drarivelPluginActionAuthorizationCache == null)
            {
                try
                {
                    string sid = user.Sid;

                    if (user.Type.Equals(UserIdType.BasicUser) && InternalSID.IsInternalSid(sid))
                        sid = user.Guid.ToString();

                    var members = new List<string>();
                    if (user.MemberOf != null)
                    {
                        members.AddRange(user.MemberOf);
                    }
                    SecurityAccess.CheckPermission(_alarmManagementObjectId, "GENERIC_DISABLE", sid.ToUpper(CultureInfo.InvariantCulture), members);
                }
                catch (Exception e)
                {
                    // Denial is a configuration fault, not an alarm fault, so callers must catch
                    // ConfigurationServiceFaultException.
                    throw new ConfigurationServiceFaultException("Invalid authentication. User does not have permission to disable alarms.", ConfigurationFaultType.InvalidAuthentication, e);
                }
            }
            else
            {
                AuthorizationType authorizationType =
                    _drarivelPluginActionAuthorizationCache.CheckAuthorization(
                        _alarmManagementObjectId, "GENERIC_DISABLE", user);

                if (authorizationType != AuthorizationType.Ok)
                {
                    throw new ConfigurationServiceFaultException("Invalid authentication. User does not have permission to disable alarms.", ConfigurationFaultType.InvalidAuthentication);
                }
            }

            return;
        }

    }
}
