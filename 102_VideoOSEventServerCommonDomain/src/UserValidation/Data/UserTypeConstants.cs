/*
 * Maps UserType values to fixed Guid constants and back. The two conversions are not exact
 * inverses: ConvertToConstant sends any unlisted type to UnknownIdentityGuid, while
 * ConvertFromConstant turns UnknownIdentityGuid, like any other unmatched Guid, into
 * UserType.BasicUser.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.UserValidation.Data
{
    public static class UserTypeConstants
    {
        /// <summary>
        /// Both conversions compare these Guids by value, so changing one makes previously produced
        /// Guids convert differently.
        /// </summary>
        public static readonly Guid InvalidIdentityGuid = new Guid("736528D6-D3EC-4E93-8BBF-E7B3F707289F");
        public static readonly Guid UnknownIdentityGuid = new Guid("994E3F49-D527-40B9-989F-FFBC9A37ED93");
        public static readonly Guid WindowsUserGuid = new Guid("A9F79659-3434-4BD3-B462-B0DDE1A3D637");
        public static readonly Guid WindowsGroupGuid = new Guid("2E651AEF-FC99-4BBC-B4C6-12230440EDAE");
        public static readonly Guid RoleGuid = new Guid("3884076C-B993-406D-B5F1-4BD795210FC3");
        public static readonly Guid BasicUserGuid = new Guid("8729B284-C3EE-40F7-B452-1AB9930867CB");
        public static readonly Guid AccessControlUserGuid = new Guid("A52FE050-00BA-4B85-9160-BCA711613E28");

        public static UserType ConvertFromConstant(Guid userIdType)
        {
            // The checks run in sequence, but each constant is distinct, so their order does not
            // change the result.
            if (userIdType.Equals(InvalidIdentityGuid))
            {
                return UserType.None;
            }
            if (userIdType.Equals(WindowsUserGuid))
            {
                return UserType.VmsWindowsUser;
            }
            if (userIdType.Equals(WindowsGroupGuid))
            {
                return UserType.VmsWindowsGroup;
            }
            if (userIdType.Equals(RoleGuid))
            {
                return UserType.VmsRole;
            }
            if (userIdType.Equals(BasicUserGuid))
            {
                return UserType.VmsBasicUser;
            }
            if(userIdType.Equals(AccessControlUserGuid))
            {
                return UserType.AccessControlUser;
            }

            // Any unmatched Guid, including UnknownIdentityGuid and Guid.Empty, falls through to
            // BasicUser and not to None; only InvalidIdentityGuid gives None.
            return UserType.BasicUser;
        }

        public static Guid ConvertToConstant(UserType userIdType)
        {
            switch (userIdType)
            {
                case UserType.None:
                    return InvalidIdentityGuid;
                case UserType.VmsWindowsUser:
                    return WindowsUserGuid;
                case UserType.VmsWindowsGroup:
                    return WindowsGroupGuid;
                case UserType.VmsRole:
                    return RoleGuid;
                case UserType.VmsBasicUser:
                    return BasicUserGuid;
                case UserType.AccessControlUser:
                    return AccessControlUserGuid;
                // Every UserType not listed, such as BasicUser, maps to UnknownIdentityGuid, so
                // BasicUser round-trips back to BasicUser only through the fallback in
                // ConvertFromConstant.
                default:
                    return UnknownIdentityGuid;
            }
        }
    }
}
