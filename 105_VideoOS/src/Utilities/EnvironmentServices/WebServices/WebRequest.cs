/*
 * Wraps System.Net requests and responses behind IWebRequest, IWebResponse and their Http variants
 * so calling code can use fakes. WebRequestFactory.Create builds a System.Net request from a URI
 * and wraps it, choosing the Http wrapper when the runtime object is an HttpWebRequest.
 * GetResponse wraps its result the same way through WrapResponse. A System.Net.WebException thrown
 * by GetResponse is rethrown as this namespace's WebException, whose Response property exposes the
 * wrapped response.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Utilities.EnvironmentServices.WebServices
{
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    internal class WebRequest : IWebRequest
    {
        private readonly System.Net.WebRequest _webRequest;

        internal WebRequest(System.Net.WebRequest webRequest)
        {
            _webRequest = webRequest;
        }

        public bool UseDefaultCredentials
        {
            get { return _webRequest.UseDefaultCredentials; }
            set { _webRequest.UseDefaultCredentials = value; }
        }

        public int Timeout
        {
            get { return _webRequest.Timeout; }
            set { _webRequest.Timeout = value; }
        }

        public IWebResponse GetResponse()
        {
            try
            {
                return WrapResponse(_webRequest.GetResponse());
            }
            catch (System.Net.WebException webException)
            {
                // Only System.Net.WebException is converted; any other exception passes through
                // unchanged.
                throw new WebException(webException);
            }
        }

        /// <summary>
        /// Returns null for a null response, e.g. from a WebException that carries none. An
        /// HttpWebResponse gets the Http wrapper so its StatusCode is available.
        /// </summary>
        internal static IWebResponse WrapResponse(System.Net.WebResponse response)
        {
            if (response == null) return null;
            var httpWebResponse = response as System.Net.HttpWebResponse;
            return httpWebResponse != null ? new HttpWebResponse(httpWebResponse) : new WebResponse(response);
        }

        private Exception WrapException(System.Net.WebException webException)
        {
            return new WebException(webException);
        }
    }
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    internal class WebResponse : IWebResponse
    {
        private readonly System.Net.WebResponse _webResponse;

        internal WebResponse(System.Net.WebResponse webResponse)
        {
            _webResponse = webResponse;
        }
        /// <summary>
        /// Disposing the wrapper disposes the System.Net response it holds.
        /// </summary>
        public void Dispose()
        {
            _webResponse.Dispose();
        }

        public Stream GetResponseStream()
        {
            return _webResponse.GetResponseStream();
        }
    }
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    internal class HttpWebResponse : WebResponse, IHttpWebResponse
    {
        /// <summary>
        /// The same object the base class holds, kept with its derived type so StatusCode needs no
        /// cast.
        /// </summary>
        private readonly System.Net.HttpWebResponse _webResponse;

        internal HttpWebResponse(System.Net.HttpWebResponse webResponse)
            : base(webResponse)
        {
            _webResponse = webResponse;
        }

        public HttpStatusCode StatusCode
        {
            get { return _webResponse.StatusCode; }
        }
    }
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    internal class HttpWebRequest : WebRequest, IHttpWebRequest
    {
        private readonly System.Net.HttpWebRequest _httpWebRequest;

        internal HttpWebRequest(System.Net.HttpWebRequest httpWebRequest)
            : base(httpWebRequest)
        {
            _httpWebRequest = httpWebRequest;
        }

        public bool HaveResponse
        {
            get { return _httpWebRequest.HaveResponse; }
        }
    }
    [Serializable]
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public class WebException : System.Net.WebException
    {
        /// <summary>
        /// Has the same name as the base class's Response, so through this type it returns the
        /// wrapper, while the base still holds the native response passed to its constructor.
        /// </summary>
        public IWebResponse Response { get; }

        /// <summary>
        /// Copies message, status and native response, and passes on the native exception's own
        /// inner exception rather than nesting the native exception itself.
        /// </summary>
        public WebException(System.Net.WebException nativeException)
            : this(nativeException.Message, nativeException.InnerException, nativeException.Status, nativeException.Response,
                   WebRequest.WrapResponse(nativeException.Response))
        {
        }

        public WebException(string message, Exception inner, WebExceptionStatus status, System.Net.WebResponse nativeResponse,
                            IWebResponse wrappedResponse)
            : base(message, inner, status, nativeResponse)
        {
            Response = wrappedResponse;
        }
    }
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public class WebRequestFactory : IWebRequestFactory
    {
        /// <summary>
        /// System.Net.WebRequest.Create picks the request class from the URI scheme, so an http or
        /// https URI yields the Http wrapper.
        /// </summary>
        public IWebRequest Create(Uri uri)
        {
            return WrapRequest(System.Net.WebRequest.Create(uri));
        }

        internal static IWebRequest WrapRequest(System.Net.WebRequest request)
        {
            if (request == null) return null;
            var httpWebRequest = request as System.Net.HttpWebRequest;
            return httpWebRequest != null ? new HttpWebRequest(httpWebRequest) : new WebRequest(request);
        }
    }
}
