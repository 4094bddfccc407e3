/*
 * Reasons an operation on hardware user accounts can fail, marked for binary and data-contract
 * serialization with every member under EnumMember. Members take implicit values 0 to 26 in
 * declaration order, so a new member belongs at the end; inserting one shifts every later number
 * that a binary-serialized value depends on.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum UserHandlingError
    {
        /// <summary>
        /// OperationUnsupported is 0, so a default value reads as this rather than UnknownError,
        /// which is 2.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OperationUnsupported,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError,
        /// <summary>
        /// HardwareNotStarted through NoHardwareAccess (3 to 7) sit one higher than the same names
        /// in NetworkSettingsManagementError, while UnknownResult and GenericError (8, 9) match;
        /// map between the two by name.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareNotStarted,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareReadOnly,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareBlocked,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareNotEnabled,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoHardwareAccess,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownResult,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GenericError,
        /// <summary>
        /// Separate from HardwareBlocked above, so code testing for one does not catch the other.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserManagementHardwareBlocked,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserNameClashError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserNotCreatedError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccessDenied,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeleteCurrentUserNotAllowed,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserNameNotRecognized,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserFixed,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserNameTooShort,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserNameTooLong,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordTooWeak,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordTooLong,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TooManyUsers,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CredentialsUpdateError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NetworkError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCharacter,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserLevelAnonymousNotAllowed,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotInFactoryDefaultState,
    }
}
