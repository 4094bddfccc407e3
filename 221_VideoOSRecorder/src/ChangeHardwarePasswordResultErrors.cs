namespace VideoOS.Recorder
{
    /// <summary>
    /// The error codes with which the recorder answers a change of a hardware's password (the
    /// ErrorResponse of ChangeHardwarePasswordCommandHandler).
    /// </summary>
    internal enum ChangeHardwarePasswordResultErrors
    {
        ExceptionInHandler = 1,
        HardwareNotEnabled,
        HardwareBlocked,
        HardwareIsReadOnly,
        HardwareIsNotStarted,
        PasswordTooLong,
        PasswordTooShort,
        PasswordContainsInvalidCharacters,
        ChangeIsNotSupportedByDevice,
        UnknownResult,
        NetworkProblem,
        UserLevelAnomymousNotAllowed,
        UserNameNotRecognized,
        PasswordOrUserLevelMayNotBeChanged,
        AccessDenied,
        UpdateCredentialsFailed,
        NotActive,
        HardwareError
    }
}
