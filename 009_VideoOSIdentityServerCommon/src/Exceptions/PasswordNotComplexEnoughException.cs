/*
 * Raised for any of the seven password-policy error keys; the status code and details pass
 * unchanged to IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class PasswordNotComplexEnoughException : IdpException
    {
        internal PasswordNotComplexEnoughException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
