/*
 * Exception for a user not in a role; it forwards the status code, field errors and error text to
 * IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class UserNotInRoleException : IdpException
    {
        internal UserNotInRoleException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
