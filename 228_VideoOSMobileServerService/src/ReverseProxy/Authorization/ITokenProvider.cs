using System.Net;

namespace VideoOS.Mobile.ReverseProxy.Authorization
{
    /// <summary>
    /// Gives the VMS token of the client session that a proxied request belongs to.
    /// </summary>
    public interface ITokenProvider
    {
        /// <summary>
        /// The token of the session the request names, or null when it names no logged-in session.
        /// </summary>
        string GetToken(HttpListenerRequest request);
    }
}
