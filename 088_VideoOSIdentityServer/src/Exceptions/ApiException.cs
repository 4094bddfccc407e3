/*
 * Base for exceptions that carry an HTTP failure status and, optionally, an error response body.
 * The error-list constructors chain to the message constructor with a null message, so every
 * constructor runs SetStatusCode, which rejects out-of-range codes before any response is built.
 * Only the error-list constructors set ErrorResponse; the message constructors leave it null.
 */
using Microsoft.AspNetCore.Identity;
using System;
using System.Collections.Generic;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Responses;

namespace VideoOS.IdentityServer.Exceptions
{
    public abstract class ApiException : Exception
    {
        /// <summary>
        /// Gets or sets the API error response.
        /// </summary>
        public ErrorResponse ErrorResponse { get; }

        /// <summary>
        /// Gets the HTTP status code to return to the client.
        /// </summary>
        public int StatusCode { get; private set; }

        protected ApiException(int statusCode, IEnumerable<IdentityError> errors)
            : this(statusCode, (string)null)
        {
            ErrorResponse = new ErrorResponse(errors);
        }

        protected ApiException(int statusCode, ApiError error)
            : this(statusCode, (string)null)
        {
            ErrorResponse = new ErrorResponse(error);
        }

        protected ApiException(int statusCode, IEnumerable<ApiError> errors)
            :this(statusCode, (string)null)
        {
            ErrorResponse = new ErrorResponse(errors);
        }

        protected ApiException(int statusCode, string message)
            : base(message)
        {
            SetStatusCode(statusCode);
        }

        protected ApiException(int statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            SetStatusCode(statusCode);
        }

        private void SetStatusCode(int statusCode)
        {
            // Bounds are inclusive: 400 and 599 pass, while 399 or 600 throw, so a success or
            // redirect code can never be carried.
            if (statusCode < 400 || statusCode > 599)
            {
                throw new ArgumentOutOfRangeException(nameof(statusCode), "Can only be invoked with a failure status code in the range 400-599.");
            }

            StatusCode = statusCode;
        }
    }
}
