/*
 * Reports the outcome of an address check as a WebExceptionStatus and message; the parameterless
 * constructor leaves both at their defaults, and the other copies both from a WebException.
 */
using System;
using System.Net;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class AddressValidationResponse
    {
        public AddressValidationResponse()
        { }

        public AddressValidationResponse(WebException webException)
        {
            // A null exception throws rather than yielding a response with a default status.
            if (webException == null)
            {
                throw new ArgumentNullException(nameof(webException));
            }
            WebExceptionStatus = webException.Status;
            Message = webException.Message;
        }

        public WebExceptionStatus WebExceptionStatus { get; set; }
        public string Message { get; set; }
    }
}
