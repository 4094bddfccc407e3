/*
 * Adds the HTTP status code to the general response wrapper. The base class gets the same native
 * response, so the body stream and disposal go through it.
 */
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    internal class HttpWebResponse : WebResponse, IHttpWebResponse
    {
        private readonly System.Net.HttpWebResponse _webResponse;

        internal HttpWebResponse(System.Net.HttpWebResponse webResponse)
            : base(webResponse)
        {
            _webResponse = webResponse;
        }

        public HttpStatusCode StatusCode => _webResponse.StatusCode;
    }
}
