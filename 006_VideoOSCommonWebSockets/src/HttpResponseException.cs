/*
 * Exception that carries the HTTP status code of a failed response, along with the usual message
 * and an optional inner exception.
 */
using System;
using System.Net;

namespace VideoOS.Common.WebSockets
{
    public class HttpResponseException : Exception
    {
        public HttpResponseException(HttpStatusCode httpStatusCode, string message)
            : base(message)
        {
            HttpStatusCode = httpStatusCode;
        }

        public HttpResponseException(HttpStatusCode httpStatusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            HttpStatusCode = httpStatusCode;
        }

        public HttpStatusCode HttpStatusCode { get; }

        /// <summary>
        /// Puts the status enum name before the standard exception text: NotFound gives "HttpStatus
        /// = NotFound", then a line break, then the base ToString output.
        /// </summary>
        public override string ToString()
        {
            return string.Format("HttpStatus = {0} {1} {2}", HttpStatusCode, Environment.NewLine, base.ToString());
        }
    }
}
