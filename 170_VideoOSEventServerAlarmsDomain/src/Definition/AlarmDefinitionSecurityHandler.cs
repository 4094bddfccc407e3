using System;
using System.Collections.Generic;
using System.Security.Principal;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.Alarms.Domain.Definition
{
    /// <summary>
    /// This class manages the security validation on for the EventServer. 
    /// </summary>
    public class AlarmDefinitionSecurityHandler
    {
        /// <summary>
        /// Shared by every caller in the process; null until a plugin sets it.
        /// </summary>
        private static IActionAuthorizationCache _actionAuthorizationCache;

        /// <summary>
        /// Set the common IActionAuthorizationCache instance. Only invoke for DRARIVEL Plugins.
        /// </summary>
        /// <param name="actionAuthorizationCache"></param>
        public static void SetDrarivelPluginActionAuthorizationCache(IActionAuthorizationCache actionAuthorizationCache)
        {
            _actionAuthorizationCache = actionAuthorizationCache;
        }

        /// <summary>
        /// Check if the user have access to read for a specific alarm definition.
        /// </summary>
        /// <param name="userIds">List of VMS and Access Control users</param>
        /// <param name="alarmDefinitionId">Alarm Definition to check against for read access</param>
        public static void CheckReadAccess([NotNull]IUser[] userIds, [NotNull]Guid alarmDefinitionId)
        {
            CheckActionAccess(userIds, alarmDefinitionId, "GENERIC_READ");
        }

        /// <summary>
        /// Check if the user have access to write for a specific alarm definition.
        /// </summary>
        /// <param name="userIds">List of VMS and Access Control users</param>
        /// <param name="alarmDefinitionId">Alarm Definition to check against for write access</param>
        public static void CheckWriteAccess([NotNull] IUser[] userIds, [NotNull]Guid alarmDefinitionId)
        {
            CheckActionAccess(userIds, alarmDefinitionId, "GENERIC_WRITE");
        }

        /// <summary>
        /// Denial always surfaces as an AlarmServiceFaultException with InvalidAuthorization;
        /// returning normally means access is granted.
        /// </summary>
        private static void CheckActionAccess([NotNull]IUser[] userIds, [NotNull]Guid alarmDefinitionId, string action)
        {
            IUser vmsUser = UserIdUtilities.FindVMSUserId(userIds);

            // If user is a known built-in user serviceUser, then we can skip checking WinNT rights on servers. The MS WinNT classes as used by the 
            // core system does not recognize "Administrators" in other domains - so built-in users will fail on the "Administrators" role check.
            if (vmsUser.Type == UserType.BasicUser || vmsUser.Type == UserType.WindowsUser)
            {
                // The SID string must be in valid SID form, or this constructor throws before any
                // permission check runs.
                SecurityIdentifier sid = new SecurityIdentifier(vmsUser.Sid);
                // Only the network service account passes here; any other Basic or Windows user
                // continues to the permission check below.
                if (sid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    return;
            }

            FQID fqid = GetItemFQID(alarmDefinitionId, new Guid("9807CA8A-46C2-45ed-9446-6423DAE2CD88"));
            // With no cache set, permission is checked directly against the server configuration;
            // once a cache is set, every later check in the process goes through it instead.
            if (_actionAuthorizationCache is null)
            {
                try
                {
                    var userSid = vmsUser.Sid;
                    // For Azure users whose SID is internal, the user Guid is used as the identity
                    // instead of the SID.
                    if (vmsUser.Type.Equals(UserType.AzureUser) && InternalSID.IsInternalSid(userSid))
                        userSid = vmsUser.Guid.ToString();

                    // A null MemberOf is treated as an empty group list, so the direct check
                    // always receives a list.
                    List<string> memberOf = new List<string>();
                    if (vmsUser.MemberOf != null)
                    {
                        memberOf.AddRange(vmsUser.MemberOf);
                    }
                    // The identity is upper-cased with the invariant culture, so the result does
                    // not depend on the server's regional settings.
                    SecurityAccess.CheckPermission(new Item { FQID = fqid }, action,
                        userSid.ToUpper(System.Globalization.CultureInfo.InvariantCulture), memberOf);
                }
                catch (Exception ex)
                {
                    // Any failure inside the direct check, including a denied permission or an
                    // unparsable SID, is reported as the same authorization fault, with the cause
                    // kept as the inner exception.
                    throw new AlarmServiceFaultException(
                        "Invalid authentication. User does not have permission to manage alarms created by this definition.",
                        AlarmFaultType.InvalidAuthorization, ex);
                }
            }
            else
            {
                // Only an Authorized result grants access; every other result is treated as
                // denied.
                if (_actionAuthorizationCache.CheckAuthorization(fqid, action, vmsUser) == AuthorizationType.Authorized)
                    return;
                throw new AlarmServiceFaultException(
                    "Invalid authentication. User does not have permission to manage alarms created by this definition.",
                    AlarmFaultType.InvalidAuthorization);
            }
        }

        private static FQID GetItemFQID(Guid objectId, Guid itemKind)
        {
            return new FQID(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId.Id, objectId, FolderType.No, itemKind);
        }

    }
}
