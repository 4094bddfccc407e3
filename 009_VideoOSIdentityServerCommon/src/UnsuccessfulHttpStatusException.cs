/*
 * Carries the details of a failed HTTP exchange: the status code, the request URI, dictionaries of
 * the request and response headers, and the response body text. CreateExceptionFromResponse builds
 * it from a request and response pair. It reads the body on a best-effort basis, so a body that
 * cannot be read leaves Content null instead of raising a different error. IdentityServerClient
 * awaits this factory and throws the result whenever a status is not successful. The simpler
 * constructors leave all of these properties at their defaults.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common
{
    [Serializable]
    public class UnsuccessfulHttpStatusException : Exception
    {
        public int StatusCode { get; }
        public Uri RequestUri { get; }
        /// <summary>
        /// Set only by the detailed constructor, and null after any of the other constructors.
        /// </summary>
        public Dictionary<string, IEnumerable<string>> RequestHeaders { get; }
        public Dictionary<string, IEnumerable<string>> ResponseHeaders { get; }
        public string Content { get; }

        public UnsuccessfulHttpStatusException()
        {
        }

        public UnsuccessfulHttpStatusException(string message)
            : base(message)
        {
        }

        public UnsuccessfulHttpStatusException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected UnsuccessfulHttpStatusException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        public UnsuccessfulHttpStatusException(string message, int statusCode, Uri requestUri,
            HttpRequestHeaders requestHeaders, HttpResponseHeaders responseHeaders,
            string content) : base(message)
        {
            // Both header collections are required because they are turned into dictionaries
            // below.
            if (requestHeaders == null)
            {
                throw new ArgumentNullException("requestHeaders");
            }

            if (responseHeaders == null)
            {
                throw new ArgumentNullException("responseHeaders");
            }

            // The cast picks the name-to-values enumeration of HttpHeaders, so ToDictionary maps
            // each header name to its list of values.
            this.RequestHeaders = ((IEnumerable<KeyValuePair<string, IEnumerable<string>>>) requestHeaders).ToDictionary(
                (KeyValuePair<string, IEnumerable<string>> k) => k.Key,
                (KeyValuePair<string, IEnumerable<string>> k) => k.Value);
            this.ResponseHeaders = ((IEnumerable<KeyValuePair<string, IEnumerable<string>>>) responseHeaders).ToDictionary(
                (KeyValuePair<string, IEnumerable<string>> k) => k.Key,
                (KeyValuePair<string, IEnumerable<string>> k) => k.Value);
            // May be null when the factory could not read the body.
            this.Content = content;
            this.StatusCode = statusCode;
            this.RequestUri = requestUri;
        }

        public static async Task<UnsuccessfulHttpStatusException> CreateExceptionFromResponse(HttpRequestMessage requestMessage, HttpResponseMessage responseMessage)
        {
            // Passes a null message, so the base Exception supplies its default message text.
            UnsuccessfulHttpStatusException exceptionFromResponse = await CreateExceptionFromResponse(requestMessage, responseMessage, null).ConfigureAwait(false);
            return exceptionFromResponse;
        }

        public static async Task<UnsuccessfulHttpStatusException> CreateExceptionFromResponse(HttpRequestMessage requestMessage, HttpResponseMessage responseMessage, string message)
        {
            if (requestMessage == null)
            {
                throw new ArgumentNullException(nameof(requestMessage));
            }

            if (responseMessage == null)
            {
                throw new ArgumentNullException(nameof(responseMessage));
            }

            // Stays null if reading the body fails.
            string responseContent = null;

            try
            {
                responseContent =
                    await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown, and every other read failure is swallowed below.
                throw;
            }
            catch
            {
                // Ignore this exception, because it could be that the response cannot be read as a string at all; that,
                // however, wouldn't be a good reason to throw here already. At least, we have tried to read the
                // response.
            }

            // The status is cast to its numeric code, for example 401 for Unauthorized, and the
            // request headers come from the request message, not the response.
            return new UnsuccessfulHttpStatusException(message, (int)responseMessage.StatusCode,
                requestMessage.RequestUri, requestMessage.Headers, responseMessage.Headers, responseContent);
        }

        /// <summary>Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.</summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="info" /> is <see langword="null" />.</exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes only the base Exception serialization data.
            base.GetObjectData(info, context);
        }
    }
}
