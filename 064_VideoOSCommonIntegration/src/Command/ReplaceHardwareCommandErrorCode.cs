/*
 * Error codes for replacing hardware; the only member, UnknownError, is 0 and the default.
 */
namespace VideoOS.Common.Integration.Command
{
    public enum ReplaceHardwareCommandErrorCode
    {
        UnknownError
    }
}
