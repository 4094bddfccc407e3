/*
 * Raised when a new password equals the old one; the status code and details are forwarded to
 * IdpException unchanged.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class PasswordSameAsOldException : IdpException
    {
        internal PasswordSameAsOldException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
