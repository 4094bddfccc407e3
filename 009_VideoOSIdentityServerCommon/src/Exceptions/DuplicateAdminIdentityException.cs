/*
 * Raised when an admin identity already exists; the status code, field errors and error text go
 * unchanged to IdpException.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class DuplicateAdminIdentityException : IdpException
    {
        internal DuplicateAdminIdentityException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
