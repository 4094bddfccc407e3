/*
 * Lists the stages a user validation can be in.
 */
namespace VideoOS.EventServer.Common.Domain.UserValidation.Data
{

    public enum ValidationState
    {
        Idle,
        Checking,
        Recheck
    }
}
