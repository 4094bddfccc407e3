/*
 * Raised when the reply Code reports a locked-out account; the status code and details are
 * forwarded unchanged.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class LockedOutException : IdpException
    {
        internal LockedOutException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
