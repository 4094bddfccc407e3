using JetBrains.Annotations;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    /// <summary>
    /// Should be thrown if there the object we are trying to create already exists.
    /// </summary>
    [PublicAPI]
    public class AlreadyExistsException : IdpException
    {
        /// <summary>
        /// Internal so that only this library creates it from an error response; a null response
        /// passes null errors and message to the base.
        /// </summary>
        internal AlreadyExistsException(int statusCode, ErrorResponse errors)
            : base(statusCode, errors?.Errors, errors?.Error)
        {
        }
    }
}
