/*
 * Raised for unresolved arguments; always reports status 400, and a null body leaves the details
 * null.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class BadArgumentsException : IdpException
    {
        internal BadArgumentsException(ErrorResponse errors)
            : base(400, errors?.Errors, errors?.Error)
        { }
    }
}
