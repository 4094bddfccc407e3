using System;
using System.Net;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// WebException variant which contains a wrapped web response
    /// </summary>
    [System.Serializable()]
    public class WebException : System.Net.WebException
    {
        /// <summary>
        /// The wrapped response
        /// </summary>
        public IWebResponse Response { get; }

        /// <summary>
        /// Constructs a wrapped web exception object
        /// </summary>
        /// <param name="nativeException">The native web exception to wrap</param>
        public WebException(System.Net.WebException nativeException) : this(nativeException.Message, nativeException.InnerException, nativeException.Status, nativeException.Response, WebRequestWrapper.WrapResponse(nativeException.Response))
        {
        }

        /// <summary>
        /// Constructs a wrapped web exception object
        /// </summary>
        /// <param name="message">A message that describes the exception</param>
        /// <param name="inner">The exception that is the cause of the current exception</param>
        /// <param name="status">A System.Net.WebExceptionStatus value indicating the source of the exception</param>
        /// <param name="nativeResponse">The native response received from the Internet resource.</param>
        /// <param name="wrappedResponse">The wrapped response received from the Internet resource.</param>
        public WebException(string message, Exception inner, WebExceptionStatus status, WebResponse nativeResponse, IWebResponse wrappedResponse)
            : base(message, inner, status, nativeResponse)
        {
            // Response here hides the base Response; the native one stays reachable through the
            // base class.
            Response = wrappedResponse;
        }
    }
}
