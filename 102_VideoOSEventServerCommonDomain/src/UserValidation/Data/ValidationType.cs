/*
 * Outcome of a user validation, where Unknown is 0 and so is the default value.
 */
namespace VideoOS.EventServer.Common.Domain.UserValidation.Data
{
    public enum ValidationType
    {
        Unknown = 0,
        Authenticated = 1,
        Denied = 2,
        Error = 3
    }
}
