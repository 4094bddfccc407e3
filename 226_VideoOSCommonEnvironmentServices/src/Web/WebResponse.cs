/*
 * A thin wrapper over a native response. GetResponseStream and Dispose forward to it, so disposing
 * the wrapper disposes the native response too.
 */
using System.IO;

namespace VideoOS.Common.EnvironmentServices.Web
{
    internal class WebResponse : IWebResponse
    {
        private readonly System.Net.WebResponse _webResponse;

        internal WebResponse(System.Net.WebResponse webResponse)
        {
            _webResponse = webResponse;
        }

        public void Dispose()
        {
            _webResponse.Dispose();
        }

        public Stream GetResponseStream()
        {

            return _webResponse.GetResponseStream();
        }
    }
}
