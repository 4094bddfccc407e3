using JetBrains.Annotations;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    /// <summary>
    /// Should be thrown if there is no admin identity upon which to act.
    /// </summary>
    [PublicAPI]
    public class AdminIdentityNotFoundException : IdpException
    {
        /// <summary>
        /// Internal so that only this library creates it from an error response; a null response
        /// passes null errors and message to the base.
        /// </summary>
        internal AdminIdentityNotFoundException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        {
        }
    }
}
