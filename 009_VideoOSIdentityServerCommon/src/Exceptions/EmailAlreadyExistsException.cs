/*
 * Raised for a duplicate email address; the status code and error details are forwarded unchanged
 * to IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class EmailAlreadyExistsException : IdpException
    {
        internal EmailAlreadyExistsException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
