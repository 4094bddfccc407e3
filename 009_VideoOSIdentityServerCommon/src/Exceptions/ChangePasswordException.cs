/*
 * Raised when the reply Code demands a password change; the status code and error details pass
 * unchanged to IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class ChangePasswordException : IdpException
    {
        internal ChangePasswordException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
