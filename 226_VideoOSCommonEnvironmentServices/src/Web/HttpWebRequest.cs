/*
 * Adds HaveResponse to the general request wrapper for HTTP requests. The base class gets the same
 * native request, so the shared members act on it.
 */
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    internal class HttpWebRequest : WebRequest, IHttpWebRequest
    {
        private readonly System.Net.HttpWebRequest _httpWebRequest;
        internal HttpWebRequest(System.Net.HttpWebRequest httpWebRequest)
            : base(httpWebRequest)
        {
            _httpWebRequest = httpWebRequest;
        }

        public bool HaveResponse => _httpWebRequest.HaveResponse;
    }
}
