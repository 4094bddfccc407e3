using System;
using System.Net;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// A call to a REST endpoint that failed; the request's address is kept.
    /// </summary>
    [Serializable]
    public class WebApiException : Exception
    {
        public WebApiException(string requestUri, string message, Exception innerException) : base(message, innerException)
        {
            RequestUri = requestUri;
        }

        public string RequestUri { get; }
    }

    /// <summary>
    /// The endpoint could not be reached (no connection, name not resolved, connection reset).
    /// </summary>
    [Serializable]
    public class CommunicationException : WebApiException
    {
        public CommunicationException(string requestUri, Exception innerException)
            : base(requestUri, "Communication with " + requestUri + " failed: " + innerException?.Message, innerException)
        {
        }
    }

    /// <summary>
    /// The endpoint did not answer within the connection timeout.
    /// </summary>
    [Serializable]
    public class TimeoutException : WebApiException
    {
        public TimeoutException(string requestUri, Exception innerException)
            : base(requestUri, "The request to " + requestUri + " timed out.", innerException)
        {
        }
    }

    /// <summary>
    /// The endpoint's certificate is not trusted.
    /// </summary>
    [Serializable]
    public class TrustFailureException : WebApiException
    {
        public TrustFailureException(string requestUri, Exception innerException)
            : base(requestUri, "The certificate of " + requestUri + " is not trusted.", innerException)
        {
        }
    }

    /// <summary>
    /// The endpoint answered with a status code that is not a success.
    /// </summary>
    [Serializable]
    public class ResponseException : WebApiException
    {
        public ResponseException(string requestUri, HttpStatusCode statusCode, string message, Exception innerException)
            : base(requestUri, message, innerException)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }

    /// <summary>
    /// No access token could be had for a call.
    /// </summary>
    [Serializable]
    public class AccessTokenException : Exception
    {
        public AccessTokenException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Builds the exceptions of failed REST calls.
    /// </summary>
    public static class WebApiExceptionHelper
    {
        public static ResponseException CreateResponseException(string requestUri, int statusCode, Exception innerException)
        {
            return CreateResponseException(requestUri, (HttpStatusCode)statusCode, innerException);
        }

        public static ResponseException CreateResponseException(string requestUri, HttpStatusCode statusCode, Exception innerException)
        {
            return new ResponseException(requestUri, statusCode,
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} answered with status code {1} ({2}).", requestUri, (int)statusCode, statusCode),
                innerException);
        }
    }
}
