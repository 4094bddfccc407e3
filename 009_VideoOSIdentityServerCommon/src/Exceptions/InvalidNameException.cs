/*
 * Raised when the first error key is InvalidRoleName or InvalidUserName; the status code and
 * details are forwarded to IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class InvalidNameException : IdpException
    {
        internal InvalidNameException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
