/*
 * Carries an unexpected HTTP reply as an exception. The status, the full body text and the headers
 * stay on properties, while the message shows only the start of the body.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient
{
    /// <summary>A reply that an API gateway client did not expect: its status, body text and headers.</summary>
    public abstract class ApiGatewayClientException : Exception, IApiGatewayClientException
    {
        public int StatusCode { get; }

        public string Response { get; }

        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }

        /// <summary>
        /// The message holds at most the first 512 characters of the body, so a 2000-character body
        /// shows 512 there but stays whole in Response. A null body shows "(null)".
        /// </summary>
        protected ApiGatewayClientException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + (response == null ? "(null)" : response.Substring(0, Math.Min(response.Length, 512))), innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }
    }
}
