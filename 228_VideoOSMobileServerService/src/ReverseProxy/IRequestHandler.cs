using System.Net;
using VideoOS.Mobile.Portable.Http;

namespace VideoOS.Mobile.ReverseProxy
{
    /// <summary>
    /// Answers an HTTP request that the mobile server's HTTP server hands on under an alias.
    /// </summary>
    public interface IRequestHandler
    {
        HttpStatuses HandleRequest(HttpListenerContext context);
    }
}
