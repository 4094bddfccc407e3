using System;
using System.Net;
using Newtonsoft.Json.Linq;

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
    /// The endpoint answered with a status code that is not a success; the body, when it is JSON,
    /// is kept as <see cref="Content"/>.
    /// </summary>
    [Serializable]
    public class ResponseException : WebApiException
    {
        public ResponseException(string requestUri, HttpStatusCode statusCode, string message, Exception innerException)
            : this(requestUri, statusCode, message, null, innerException)
        {
        }

        public ResponseException(string requestUri, HttpStatusCode statusCode, string message, JToken content, Exception innerException)
            : base(requestUri, message, innerException)
        {
            StatusCode = statusCode;
            _content = content;
        }

        public HttpStatusCode StatusCode { get; }

        [NonSerialized]
        private readonly JToken _content;

        public JToken Content => _content;
    }

    /// <summary>
    /// The endpoint refused the call (403).
    /// </summary>
    [Serializable]
    public class ForbiddenException : ResponseException
    {
        public ForbiddenException(string requestUri, string message, JToken content)
            : base(requestUri, HttpStatusCode.Forbidden, message, content, null)
        {
        }
    }

    /// <summary>
    /// The endpoint cannot serve the call now (503); it asks to be called again after
    /// <see cref="RetryAfterInSeconds"/> (its Retry-After header, 0 when it gave none).
    /// </summary>
    [Serializable]
    public class ServiceUnavailableException : ResponseException
    {
        public ServiceUnavailableException(string requestUri, string message, JToken content, int retryAfterInSeconds)
            : base(requestUri, HttpStatusCode.ServiceUnavailable, message, content, null)
        {
            RetryAfterInSeconds = retryAfterInSeconds;
        }

        public int RetryAfterInSeconds { get; }
    }

    /// <summary>
    /// The endpoint understood the call and refused what it was asked to accept (417).
    /// </summary>
    [Serializable]
    public class ExpectationFailedException : ResponseException
    {
        public ExpectationFailedException(string requestUri, string message, JToken content)
            : base(requestUri, HttpStatusCode.ExpectationFailed, message, content, null)
        {
        }
    }

    /// <summary>
    /// The request could not be sent, as when the two sides do not agree on encryption.
    /// </summary>
    [Serializable]
    public class SendFailureException : CommunicationException
    {
        public SendFailureException(string requestUri, Exception innerException) : base(requestUri, innerException)
        {
        }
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
            return new ResponseException(requestUri, statusCode, Message(requestUri, statusCode), innerException);
        }

        /// <summary>
        /// The exception of an answer by its status code, with its JSON body and, for 503, the
        /// seconds after which to call again.
        /// </summary>
        public static ResponseException CreateResponseException(string requestUri, HttpStatusCode statusCode, JToken content, int retryAfterInSeconds)
        {
            string message = Message(requestUri, statusCode);
            switch (statusCode)
            {
                case HttpStatusCode.Forbidden:
                    return new ForbiddenException(requestUri, message, content);
                case HttpStatusCode.ServiceUnavailable:
                    return new ServiceUnavailableException(requestUri, message, content, retryAfterInSeconds);
                case HttpStatusCode.ExpectationFailed:
                    return new ExpectationFailedException(requestUri, message, content);
                default:
                    return new ResponseException(requestUri, statusCode, message, content, null);
            }
        }

        private static string Message(string requestUri, HttpStatusCode statusCode)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} answered with status code {1} ({2}).", requestUri, (int)statusCode, statusCode);
        }
    }
}
