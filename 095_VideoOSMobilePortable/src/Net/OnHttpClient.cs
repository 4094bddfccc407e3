/*
 * Callback that receives one HttpListenerContext for an incoming HTTP request.
 */
using System.Net;

namespace VideoOS.Mobile.Portable.Net
{
    public delegate void OnHttpClient(HttpListenerContext httpContext);
}
