/*
 * Covers 401 replies, InvalidCredentials codes and OAuth invalid_client or invalid_grant errors,
 * keeping whatever status code it is given.
 */
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class UnauthorizedException : IdpException
    {
        internal UnauthorizedException(int statusCode, ErrorResponse errors)
        : base(statusCode, errors?.Errors, errors?.Error)
        { }
    }
}
