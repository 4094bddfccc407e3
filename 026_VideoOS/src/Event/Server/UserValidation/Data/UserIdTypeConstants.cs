/*
 * Maps each UserIdType to a fixed GUID and back, so identity types can be stored or sent as GUIDs.
 * ConvertFromConstant tests the GUIDs one after another and falls back to UnknownIdentityType.
 * ConvertToConstant switches on the enum and falls back to UnknownIdentityGuid. Together they
 * round-trip every listed type: a type becomes its GUID, and that GUID converts back to the same
 * type. InvalidIdentity and UnknownIdentityType keep separate GUIDs, so an explicitly invalid
 * identity is not merged with an unrecognised one.
 */
using System;

namespace VideoOS.Event.Server.UserValidation.Data
{
    /// <summary>
    /// Constant GUIDs that Identifies different types of user-identities
    /// </summary>

    public static class UserIdTypeConstants
    {
        /// <summary>
        /// GUID that identifies an unknown/undefined user (Invalid identity)
        /// </summary>
        public static readonly Guid InvalidIdentityGuid = new Guid("736528D6-D3EC-4E93-8BBF-E7B3F707289F");

        /// <summary>
        /// GUID that identifies an unknown identity type
        /// </summary>
        public static readonly Guid UnknownIdentityGuid = new Guid("994E3F49-D527-40B9-989F-FFBC9A37ED93");

        /// <summary>
        /// GUID that identifies a Windows user
        /// </summary>
        public static readonly Guid WindowsUserGuid = new Guid("A9F79659-3434-4BD3-B462-B0DDE1A3D637");

        /// <summary>
        /// GUID that identifies a Windows user group
        /// </summary>
        public static readonly Guid WindowsGroupGuid = new Guid("2E651AEF-FC99-4BBC-B4C6-12230440EDAE");

        /// <summary>
        /// GUID that identifies a role
        /// </summary>
        public static readonly Guid RoleGuid = new Guid("3884076C-B993-406D-B5F1-4BD795210FC3");

        /// <summary>
        /// GUID that identifies a basic user
        /// </summary>
        public static readonly Guid BasicUserGuid = new Guid("8729B284-C3EE-40F7-B452-1AB9930867CB");

        /// <summary>
        /// GUID that identifies an Access Control basic user
        /// </summary>
        public static readonly Guid AccessControlUserGuid = new Guid("A52FE050-00BA-4B85-9160-BCA711613E28");



        /// <summary>
        /// Converts a constant GUID to an UserIdType
        /// </summary>
        /// <param name="userIdType"></param>
        /// <returns></returns>

        public static UserIdType ConvertFromConstant(Guid userIdType)
        {

            // The constants are all distinct, so the order of these checks does not change the
            // result. UnknownIdentityGuid has no branch of its own but reaches the final return,
            // so it still maps to UnknownIdentityType.
            if (userIdType.Equals(InvalidIdentityGuid))
            {
                return UserIdType.InvalidIdentity;
            }

            if (userIdType.Equals(WindowsUserGuid))
            {
                return UserIdType.WindowsUser;
            }

            if (userIdType.Equals(WindowsGroupGuid))
            {
                return UserIdType.WindowsGroup;
            }

            if (userIdType.Equals(RoleGuid))
            {
                return UserIdType.Role;
            }

            if (userIdType.Equals(BasicUserGuid))
            {
                return UserIdType.BasicUser;
            }

            if (userIdType.Equals(AccessControlUserGuid))
            {
                return UserIdType.AccessControlUser;
            }

            // Any GUID not listed, including Guid.Empty, yields UnknownIdentityType rather than an
            // exception.
            return UserIdType.UnknownIdentityType; // Error because of unknown guid
        }

        /// <summary>
        /// Converts a UserIdType enum to a constant Guid
        /// </summary>
        /// <param name="userIdType"></param>
        /// <returns></returns>
        public static Guid ConvertToConstant(UserIdType userIdType)
        {
            // Values not listed, including integers cast to the enum outside its defined members,
            // fall through to the default.
            switch (userIdType)
            {
                case UserIdType.InvalidIdentity:
                    return InvalidIdentityGuid;
                case UserIdType.WindowsUser:
                    return WindowsUserGuid;
                case UserIdType.WindowsGroup:
                    return WindowsGroupGuid;
                case UserIdType.Role:
                    return RoleGuid;
                case UserIdType.BasicUser:
                    return BasicUserGuid;
                case UserIdType.AccessControlUser:
                    return AccessControlUserGuid;
                // Should not be necessary to handle UnknownIdentityType explicitly, but do it anyway
                case UserIdType.UnknownIdentityType:
                default:
                    break;
            }
            // This is the shared fallback for UnknownIdentityType and any other value, and it is
            // the GUID ConvertFromConstant turns back into UnknownIdentityType.
            return UnknownIdentityGuid;
        }

    }
}
