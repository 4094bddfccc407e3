using System.Net;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Wrapper object for System.Net.HttpWebResponse
    /// </summary>
    public class HttpWebResponseWrapper : WebResponseWrapper, IHttpWebResponse
    {
        private readonly HttpWebResponse _webResponse;

        /// <summary>
        /// Constructs a new web response wrapper
        /// </summary>
        /// <param name="webResponse">The native web response</param>
        public HttpWebResponseWrapper(HttpWebResponse webResponse) : base(webResponse)
        {
            // Kept as the typed HttpWebResponse so StatusCode needs no cast of the base field.
            _webResponse = webResponse;
        }

        /// <summary>
        /// Gets the status of the response
        /// </summary>
        public HttpStatusCode StatusCode
        {
            // Read straight from the native response on each access.
            get { return _webResponse.StatusCode; }
        }
    }
}
