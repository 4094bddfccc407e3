/*
 * Maps an HTTP 500 reply; the status is fixed at 500, and a null body leaves the details null.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class InternalServerErrorException : IdpException
    {
        internal InternalServerErrorException(ErrorResponse errors)
            : base(500, errors?.Errors, errors?.Error)
        { }
    }
}
