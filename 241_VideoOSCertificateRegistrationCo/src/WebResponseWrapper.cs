using System.Net;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Wrapper object for System.Net.WebResponse
    /// </summary>
    public class WebResponseWrapper : IWebResponse
    {
        private readonly WebResponse _webResponse;

        /// <summary>
        /// Constructs a new web response wrapper
        /// </summary>
        /// <param name="webResponse">The native web response</param>
        public WebResponseWrapper(WebResponse webResponse)
        {
            // The native response is held but not disposed by this wrapper.
            _webResponse = webResponse;
        }
    }
}
