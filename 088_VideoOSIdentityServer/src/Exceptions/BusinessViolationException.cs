/*
 * Exception for rule violations that always reports 400 Bad Request with a message, and leaves
 * ErrorResponse null.
 */
using System;
using System.Net;

namespace VideoOS.IdentityServer.Exceptions
{
    public sealed class BusinessViolationException : ApiException
    {
        public BusinessViolationException(string message)
            : base((int)HttpStatusCode.BadRequest, message)
        { }

        public BusinessViolationException(string message, Exception innerException)
            : base((int)HttpStatusCode.BadRequest, message, innerException)
        { }
    }
}
