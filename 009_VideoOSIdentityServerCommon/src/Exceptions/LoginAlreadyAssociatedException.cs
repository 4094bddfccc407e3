/*
 * Raised when a login is already associated with a user; the status code and details are forwarded
 * to IdpException unchanged.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class LoginAlreadyAssociatedException : IdpException
    {
        internal LoginAlreadyAssociatedException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
