namespace VideoOS.Recorder
{
    /// <summary>
    /// The error codes with which the recorder answers a check of an external recorder's
    /// registration on a hardware (the ErrorResponse of CheckExternalRecorderRegistrationCommandHandler).
    /// </summary>
    internal enum CheckExternalRecorderRegistrationResultErrors
    {
        ExceptionInHandler = 1,
        HardwareNotEnabled,
        HardwareBlocked,
        HardwareIsReadOnly,
        HardwareIsNotStarted
    }
}
