/*
 * Error codes for updating hardware read-only settings; only UnknownError, at 0, exists.
 */
namespace VideoOS.Common.Integration.Command
{

    public enum UpdateHardwareReadOnlySettingsCommandErrorCode
    {
        UnknownError,

    }
}
