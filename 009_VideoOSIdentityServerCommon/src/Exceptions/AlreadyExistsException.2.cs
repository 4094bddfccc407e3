/*
 * Raised for a duplicate user name; the status code, field errors and error text pass unchanged to
 * IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class AlreadyExistsException : IdpException
    {
        internal AlreadyExistsException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
