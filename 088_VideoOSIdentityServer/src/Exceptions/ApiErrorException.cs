using Microsoft.AspNetCore.Identity;
using System.Collections.Generic;
using System.Net;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Responses;

namespace VideoOS.IdentityServer.Exceptions
{
    /// <summary>
    /// Every constructor fixes the status to 400 and builds an ErrorResponse from the errors given.
    /// </summary>
    public class ApiErrorException : ApiException
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="ApiErrorException"/> class for an
        /// API request that returns one or more model validation errors.
        /// </summary>
        /// <param name="errors">The list of <see cref="IdentityError"/> errors.</param>
        public ApiErrorException(IEnumerable<IdentityError> errors)
            : base((int)HttpStatusCode.BadRequest, errors)
        { }

        /// <summary>
        /// Initialises a new instance of the <see cref="ApiErrorException"/> class for an
        /// API request that returns one or more model validation errors.
        /// <param name="error">The <see cref="ApiError"/> error.</param>
        /// </summary>
        public ApiErrorException(ApiError error)
            : base((int)HttpStatusCode.BadRequest, error)
        { }

        /// <summary>
        /// Initialises a new instance of the <see cref="ApiErrorException"/> for an
        /// API request that returns one or more model validation errors.
        /// </summary>
        /// <param name="errors">The list of <see cref="ApiError"/> errors.</param>
        public ApiErrorException(IEnumerable<ApiError> errors)
            : base((int)HttpStatusCode.BadRequest, errors)
        { }
    }
}
