/*
 * Base 404 exception. The parameterless form carries no details, while the other copies field
 * errors and error text from a possibly null body.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class NotFoundException : IdpException
    {
        internal NotFoundException() : base(404, null, null)
        { }
        internal NotFoundException(ErrorResponse errors)
            : base(404, errors?.Errors, errors?.Error)
        { }
    }
}
