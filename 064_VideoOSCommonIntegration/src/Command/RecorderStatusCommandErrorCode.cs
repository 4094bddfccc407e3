/*
 * Error codes for a recorder status command; its one member, UnknownError, is 0.
 */
namespace VideoOS.Common.Integration.Command
{

    public enum RecorderStatusCommandErrorCode
    {
        UnknownError,

    }
}
