/*
 * Outcome of a validation, with Unknown as the zero default.
 */
namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    public enum ValidationResult
    {
        Unknown = 0,
        Authenticated = 1,
        Denied = 2
    }
}
