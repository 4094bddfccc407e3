/*
 * Raised when the first error key is NotAllowed; the status code and error details pass unchanged
 * to IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class NotAllowedException : IdpException
    {
        internal NotAllowedException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
