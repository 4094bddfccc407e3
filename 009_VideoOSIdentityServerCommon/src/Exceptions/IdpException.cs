/*
 * Defines the base exception for identity provider failures and five sealed, data-free exceptions
 * for token checks. IdpException keeps the status, field errors and error text that derived types
 * pass in, and builds the message "IDP Error <code>".
 */
using System;
using System.Collections.Generic;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    [Serializable]
    public class IdpException : Exception, IIdpException
    {
        public int StatusCode { get; }
        public IReadOnlyDictionary<string, string[]> Errors { get; }
        public string ErrorResponse { get; }

        //parameterless ctor
        public IdpException() { }

        //alt ctor
        protected IdpException(int statusCode, IReadOnlyDictionary<string, string[]> errors, string errorResponse, Exception innerException = null) : base($"IDP Error {statusCode}", innerException)
        {
            StatusCode = statusCode;
            Errors = errors;
            ErrorResponse = errorResponse;
            // Stores the full ToString text, including the message and any inner exception, under
            // a key of the runtime type name plus a new GUID.
            Data.Add($"{GetType()} ({Guid.NewGuid()})", ToString());
        }
    }

    /// <summary>
    /// This type and the four after it derive from Exception, not IdpException, so a catch of
    /// IdpException or IIdpException does not catch them.
    /// </summary>
    public sealed class IdpInvalidRefreshTokenException : Exception
    {
        public IdpInvalidRefreshTokenException()
        {
        }
    }

    public sealed class IdpNonceMismatchException : Exception
    {
        public IdpNonceMismatchException()
        {
        }
    }


    public sealed class IdpNullCodeException : Exception
    {
        public IdpNullCodeException()
        {
        }
    }

    public sealed class IdpNullTokenException : Exception
    {
        public IdpNullTokenException()
        {
        }
    }

    public sealed class IdpStateMismatchException : Exception
    {
        public IdpStateMismatchException()
        {
        }
    }
}
