/*
 * Fallback the factory returns when no more specific code or error key matches; keeps the given
 * status code.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class DefaultErrorException : IdpException
    {
        internal DefaultErrorException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
