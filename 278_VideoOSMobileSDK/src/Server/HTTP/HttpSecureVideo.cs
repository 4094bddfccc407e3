/*
 * The same HTTP frame fetcher with https as the scheme; the base constructor picks it up through
 * the virtual Protocol property.
 */
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server.HTTP
{
    internal class HttpSecureVideo : HttpVideo
    {
        public override string Protocol { get { return "https://"; } }

        public HttpSecureVideo(RequestStreamResponseDownload response, string extension, IConnectionEndPoint endPoint)
            : base(response, extension, endPoint)
        {
        }
    }
}
