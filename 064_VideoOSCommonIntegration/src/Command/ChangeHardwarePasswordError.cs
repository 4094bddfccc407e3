namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The error types that may occur during that use of the ChangeHardwarePassword command inside the Mobile server.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public enum ChangeHardwarePasswordError
    {
        /// <summary>
        /// The password was too long.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordTooLong,

        /// <summary>
        /// The password was too short.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordTooShort,

        /// <summary>
        /// The password contained an invalid character.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordContainsInvalidCharacter,

        /// <summary>
        /// The hardware does not support password change.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeUnsupported,

        /// <summary>
        /// The hardware encountered an unspecified failure when setting the password.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeGenericHardwareError,

        /// <summary>
        /// The hardware was not started.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeHardwareNotStarted,

        /// <summary>
        /// The hardware were in read only mode.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeHardwareReadOnly,

        /// <summary>
        /// The hardware was blocked.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeHardwareBlocked,

        /// <summary>
        /// The hardware was not enabled.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeHardwareNotEnabled,

        /// <summary>
        /// An unspecified error occured during password change.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeOtherError,

        /// <summary>
        /// Failed to update stored credentials for a device after password change.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CredentialsUpdateError,

        /// <summary>
        /// Network failed to process password change command.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeNetworkError,

        /// <summary>
        /// No hardware to process password change command.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordChangeNoHardwareAccess,
    }
}
