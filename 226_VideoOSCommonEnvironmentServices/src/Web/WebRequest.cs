/*
 * Wraps a native WebRequest. Credentials and timeout read and write through. GetResponse wraps the
 * native response by its runtime type and turns native WebExceptions into Web.WebException, which
 * calls WrapResponse to wrap the failed response too.
 */
using System;
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    internal class WebRequest : IWebRequest
    {
        private readonly System.Net.WebRequest _webRequest;

        internal WebRequest(System.Net.WebRequest webRequest)
        {
            _webRequest = webRequest;
        }

        public bool UseDefaultCredentials
        {
            get => _webRequest.UseDefaultCredentials;
            set => _webRequest.UseDefaultCredentials = value;
        }
        public int Timeout
        {
            get => _webRequest.Timeout;
            set => _webRequest.Timeout = value;
        }

        /// <inheritdoc/>        
        public IWebResponse GetResponse()
        {
            try
            {
                return WrapResponse(_webRequest.GetResponse());
            }
            catch (System.Net.WebException ex)
            {
                // Web.WebException derives from System.Net.WebException, so handlers for the
                // native type still catch it, and its Response holds the wrapped IWebResponse.
                throw new Web.WebException(ex);
            }
        }
        
        internal static IWebResponse WrapResponse(System.Net.WebResponse response)
        {
            // A null response gives null, so an exception that carries no response, such as a
            // timeout, ends up with a null Response.
            if(response == null)
                return null;
            switch (response)
            {
                // HTTP responses get the subtype wrapper so callers can cast to IHttpWebResponse
                // for StatusCode. This case must stay before the default case, which matches every
                // response.
                case System.Net.HttpWebResponse httpWebResponse:
                    return new HttpWebResponse(httpWebResponse);
                default:
                    return new WebResponse(response);
            }
        }

        private static Exception WrapException(System.Net.WebException webException)
        {
            return new WebException(webException);
        }
    }
}
