/*
 * Answers the two alarm security queries for callers holding a valid token. Each method validates
 * first, queries IAlarmSecurityManager, and maps the returned users to Identity contract objects.
 * The mapping is internal and static so the credentials-based service can produce identical
 * results.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Alarms.Security.SoapApi
{
    /// <summary>
    /// Serves <see cref="IAlarmSecurityToken"/> from the alarm security manager; a token that does
    /// not validate is refused with a fault.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class AlarmSecurityToken : IAlarmSecurityToken
    {
        private readonly IAlarmSecurityManager _alarmSecurityManager;
        private readonly VmoTokenValidation _tokenValidation;

        /// <summary>
        /// Neither argument is null-checked; a missing one surfaces as a NullReferenceException on
        /// first use.
        /// </summary>
        public AlarmSecurityToken(IAlarmSecurityManager alarmSecurityManager, VmoTokenValidation tokenValidation)
        {
            _alarmSecurityManager = alarmSecurityManager;
            _tokenValidation = tokenValidation;
        }

        /// <summary>
        /// The token is only checked, never used as a filter; the same objectId gives the same
        /// answer for any valid token.
        /// </summary>
        public Identity[] GetUsersPermittedByObject(string token, string objectId)
        {
            Validate(token);
            return ToIdentities(_alarmSecurityManager.GetUsersPermittedByObject(objectId));
        }

        public Identity[] GetAllUsers(string token)
        {
            Validate(token);
            return ToIdentities(_alarmSecurityManager.GetAllUsers());
        }

        /// <summary>
        /// The validated user is discarded; only a null result matters, and it refuses the call.
        /// </summary>
        private void Validate(string token)
        {
            if (_tokenValidation.Validate(token) == null)
            {
                // A plain FaultException with a text reason, unlike the typed configuration fault
                // of the alarm configuration service.
                throw new FaultException("Invalid authentication");
            }
        }

        /// <summary>
        /// Copies each user's properties field by field into an Identity. ToArray enumerates the
        /// manager's result before returning, so the caller gets a fixed array rather than a
        /// deferred query.
        /// </summary>
        internal static Identity[] ToIdentities(IEnumerable<IUser> users)
        {
            return users.Select(user => new Identity
            {
                AccountName = user.AccountName,
                Deleted = user.Deleted,
                Description = user.Description,
                DisplayName = user.DisplayName,
                DistinguishedName = user.DistinguishedName,
                Domain = user.Domain,
                MemberOf = user.MemberOf,
                Members = user.Members,
                Sid = user.Sid,
                Type = ToIdentityType(user.Type),
            }).ToArray();
        }

        /// <summary>
        /// Maps names one to one; any UserType value not listed becomes UnknownIdentityType instead
        /// of throwing.
        /// </summary>
        private static IdentityType ToIdentityType(UserType userType)
        {
            switch (userType)
            {
                case UserType.InvalidIdentity:
                    return IdentityType.InvalidIdentity;
                case UserType.Role:
                    return IdentityType.Role;
                case UserType.WindowsGroup:
                    return IdentityType.WindowsGroup;
                case UserType.WindowsUser:
                    return IdentityType.WindowsUser;
                case UserType.BasicUser:
                    return IdentityType.BasicUser;
                default:
                    return IdentityType.UnknownIdentityType;
            }
        }
    }
}
