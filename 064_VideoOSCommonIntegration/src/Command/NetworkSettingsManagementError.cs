/*
 * Failure reasons for managing a hardware's network settings, marked for binary and data-contract
 * serialization; every member carries EnumMember, so the data-contract form travels by name.
 */
namespace VideoOS.Common.Integration.Command
{
    using System;
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum NetworkSettingsManagementError
    {
        /// <summary>
        /// Unsupported is 0, the default, so an unset field of this type reads as Unsupported.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unsupported,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError,
        /// <summary>
        /// HardwareNotStarted is 2 here but 3 in UserHandlingError; convert between the two by
        /// name, since a cast of 3 would land on HardwareReadOnly.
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
        NoSuitableInterfaceAddress,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownResult,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GenericError,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OtherError,
    }
}
