using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Principal;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Security;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Common.Domain.Security.Action;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
namespace VideoOS.Event.Server.AccessControl
{
    /// <summary>
    /// Decides read access to access control data. The cache decides which path is used: with none
    /// set, the platform security check runs.
    /// </summary>
    public static class AccessControlSecurityHandler
    {
        /// <summary>
        /// Sets the DRARIVEL plugin action authorization cache. Only used for the version of the plugin that runs in the Event Server
        /// </summary>
        /// <param name="drarivelPluginActionAuthorizationCache">The DRARIVEL plugin action authorization cache.</param>
        public static void SetDrarivelPluginActionAuthorizationCache(IActionAuthorizationCache drarivelPluginActionAuthorizationCache)
        {
            _drarivelPluginActionAuthorizationCache = drarivelPluginActionAuthorizationCache;
        }

        /// <summary>
        /// Determines whether the specified user has read access.
        /// </summary>
        /// <param name="userIds">User ids. The network service account always has access.
        /// Without an authorization cache the permission is checked through the platform security access;
        /// otherwise the authorization cache is asked.
        /// </param>
        /// <returns><c>true</c> if the specified user has read access; otherwise, <c>false</c>.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool HasAccessControlReadAccess(UserId[] userIds)
        {
            if (userIds == null)
                throw new ArgumentNullException("userIds");

            var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);

            // The network service account gets access before any permission lookup, but only for
            // Windows users or groups, since the SID is parsed only then.
            if (vmsUserId.Type == UserIdType.WindowsGroup || vmsUserId.Type == UserIdType.WindowsUser)
            {
                var sid = new SecurityIdentifier(vmsUserId.Sid);
                if (sid.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                    return true;
            }

            if (_drarivelPluginActionAuthorizationCache == null)
            {
                // Running in management server
                try
                {
                    string sid;
                    List<string> memberOf;

                    sid = vmsUserId.Sid;
                    // Basic users with an internal SID are looked up by their Guid instead.
                    if (vmsUserId.Type.Equals(UserIdType.BasicUser) && InternalSID.IsInternalSid(sid))
                        sid = vmsUserId.Guid.ToString(); // Special Id

                    memberOf = new List<string>();
                    if (vmsUserId.MemberOf != null)
                        memberOf.AddRange(vmsUserId.MemberOf);

                    // Any exception from CheckPermission means no access. Reaching the next line
                    // means the check passed.
                    VideoOS.Platform.Util.SecurityAccess.CheckPermission(_accessControlId, _useAccessControlActionId, sid.ToUpper(CultureInfo.InvariantCulture), memberOf);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Running in Event server
            AuthorizationType auth = _drarivelPluginActionAuthorizationCache.CheckAuthorization(_accessControlId, _useAccessControlActionId, vmsUserId);
            // Any result other than Ok, whatever the reason, is denied.
            return auth == AuthorizationType.Ok;
        }

        private static readonly Guid _accessControlId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");
        private const string _useAccessControlActionId = "GENERIC_READ";

        private static IActionAuthorizationCache _drarivelPluginActionAuthorizationCache = null;
    }
}
