/*
 * Converts security-service identity types to user types through a fixed lookup table.
 */
using System.Collections.Generic;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
    internal static class IdentityTypeExtensions
    {
        /// <summary>
        /// Six pairs, each mapping an IdentityType to the UserType of the same name.
        /// </summary>
        private static readonly Dictionary<IdentityType, UserType> _mapping = new Dictionary<IdentityType, UserType>
        {
            { IdentityType.BasicUser, UserType.BasicUser },
            { IdentityType.InvalidIdentity, UserType.InvalidIdentity },
            { IdentityType.Role, UserType.Role },
            { IdentityType.UnknownIdentityType, UserType.UnknownIdentityType },
            { IdentityType.WindowsGroup, UserType.WindowsGroup },
            { IdentityType.WindowsUser, UserType.WindowsUser }
        };

        public static UserType ToUserType(this IdentityType identityType)
        {
            // Any identity type missing from the table maps to UnknownIdentityType instead of
            // throwing KeyNotFoundException.
            if (!_mapping.TryGetValue(identityType, out var userType))
            {
                return UserType.UnknownIdentityType;
            }
            return userType;
        }
    }
}
