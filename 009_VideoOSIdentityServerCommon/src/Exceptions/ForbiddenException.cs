/*
 * Maps an HTTP 403 reply; the status is fixed at 403, and a null body leaves the details null.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class ForbiddenException : IdpException
    {
        internal ForbiddenException(ErrorResponse errors)
            : base(403, errors?.Errors, errors?.Error)
        { }
    }
}
