/*
 * Progress of a validation, where the zero default is InProgress.
 */
namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    public enum ValidationState
    {
        InProgress = 0,
        Completed = 1
    }
}
