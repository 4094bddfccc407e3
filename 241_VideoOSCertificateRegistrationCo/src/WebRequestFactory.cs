using System;
using System.Net;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Responsible for creating a new web request
    /// </summary>
    public class WebRequestFactory : IWebRequestFactory
    {
        /// <summary>
        /// Creates a new web request for the specified Uri
        /// </summary>
        /// <param name="uri">The uri</param>
        public IWebRequest Create(Uri uri)
        {
            return new WebRequestWrapper(WebRequest.Create(uri));
        }
    }

    /// <summary>
    /// Wrapper object for System.Net.WebRequest
    /// </summary>
    public class WebRequestWrapper : IWebRequest
    {
        private readonly WebRequest _webRequest;

        /// <summary>
        /// Constructs a new web request wrapper
        /// </summary>
        /// <param name="webRequest">The native web request</param>
        public WebRequestWrapper(WebRequest webRequest)
        {
            _webRequest = webRequest;
        }

        /// <summary>
        /// If true the web request will use the default credentials
        /// </summary>
        public bool UseDefaultCredentials
        {
            get { return _webRequest.UseDefaultCredentials; }
            set { _webRequest.UseDefaultCredentials = value; }
        }

        /// <summary>
        /// Returns a response from an Internet resource
        /// </summary>
        public IWebResponse GetResponse()
        {
            try
            {
                // Native responses are always wrapped, so callers see only IWebResponse or
                // IHttpWebResponse.
                return WrapResponse(_webRequest.GetResponse());
            }
            catch (System.Net.WebException webException)
            {
                // The native exception is rethrown as the Common variant so callers can read the
                // wrapped Response.
                throw new Common.WebException(webException);
            }
        }

        internal static IWebResponse WrapResponse(WebResponse response)
        {
            // A null response, as on a WebException with no reply, stays null rather than being
            // wrapped.
            if (response == null)
            {
                return null;
            }

            // HTTP responses get the richer wrapper so StatusCode is available; anything else gets
            // the base wrapper.
            if (response is HttpWebResponse httpWebResponse)
            {
                return new HttpWebResponseWrapper(httpWebResponse);
            }

            return new WebResponseWrapper(response);
        }

        /// <summary>
        /// Nothing in the shown code calls this.
        /// </summary>
        private Exception WrapException(System.Net.WebException webException)
        {
            return new Common.WebException(webException);
        }
    }
}
