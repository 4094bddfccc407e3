/*
 * Decides whether a user may use access control and whether a user may read a given unit.
 * HasAccessControlReadAccess picks the VMS user from the list and grants NetworkService at once.
 * For other users it checks the generic read action on a fixed access control id, through the
 * plugin action cache when one was injected, or through SecurityAccess.CheckPermission when it was
 * not. CanReadUnit always uses the unit cache, with the unit id as the checked object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Principal;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform.Util;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.AccessControl.Domain.Security
{
    public class AccessControlSecurityHandler : IAccessControlSecurityHandler
    {
        private static readonly Guid _accessControlId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");
        /// <summary>
        /// Both checks ask for this action, so using access control and reading a unit need the
        /// same action name.
        /// </summary>
        private const string _useAccessControlActionId = "GENERIC_READ";

        private IActionAuthorizationCache _drarivelPluginActionAuthorizationCache;
        private IActionAuthorizationCache _unitActuionAuthorizationCache;

        public AccessControlSecurityHandler(IActionAuthorizationCache drarivelPluginActionAuthorizationCache, IActionAuthorizationCache unitActionCache)
        {
            _drarivelPluginActionAuthorizationCache = drarivelPluginActionAuthorizationCache;
            _unitActuionAuthorizationCache = unitActionCache;
        }

        /// <summary>
        /// Check to see if user(s) have permission to read Access Control (use Access Control: 'Generic read' = READ)
        /// </summary>
        /// <param name="userIds">list of users to check, in order of VMS, external domain, external anonymous</param>
        /// <returns></returns>
        public bool HasAccessControlReadAccess(IUser[] userIds)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException("userIds");
            }

            bool isRead = false;
            IUser userId = UserIdUtilities.FindVMSUserId(userIds);

            // A SecurityIdentifier is built only for Windows and basic users, whose Sid holds a
            // SID string.
            if (userId.Type == UserType.WindowsUser || userId.Type == UserType.BasicUser)
            {
                SecurityIdentifier sI = new SecurityIdentifier(userId.Sid);
                if (sI.Equals(new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null)))
                {
                    // NetworkService is used by the event server service to manage background threads like sendCommandToCachedUnitTask
                    return true;
                }
            }

            // With no cache injected, permission is checked directly, and any exception raised in
            // the try block counts as no access.
            if (_drarivelPluginActionAuthorizationCache == null)
            {
                try
                {
                    string sid = userId.Sid;
                    // Internal users with an internal SID are checked by their Guid string instead
                    // of their SID.
                    if (userId.Type.Equals(UserType.Internal) && InternalSID.IsInternalSid(sid))
                    {
                        sid = userId.Guid.ToString();
                    }
                    List<string> memberOf = new List<string>();
                    if (userId.MemberOf != null)
                    {
                        memberOf.AddRange(userId.MemberOf);
                    }
                    // The id is upper-cased with the invariant culture, and group memberships are
                    // passed as an empty list when MemberOf is null.
                    SecurityAccess.CheckPermission(_accessControlId, _useAccessControlActionId, sid.ToUpper(CultureInfo.InvariantCulture), memberOf);
                    isRead = true;
                }
                catch (Exception)
                {
                    isRead = false;
                }
            }
            else
            {
                // With a cache, only an Ok result grants access; any other result gives false.
                return _drarivelPluginActionAuthorizationCache.CheckAuthorization(_accessControlId, _useAccessControlActionId, userId) == AuthorizationType.Ok;
            }


            return isRead;
        }

        public bool CanReadUnit(Guid unitId, IUser user)
        {
            // Any result other than Ok means the unit cannot be read.
            return _unitActuionAuthorizationCache.CheckAuthorization(unitId, _useAccessControlActionId, user) == AuthorizationType.Ok;
        }
    }
}
