/*
 * One incoming request with its request and response views, plus an upgrade to a WebSocket using a
 * chosen subprotocol.
 */
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.WebSockets;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpListenerContext
    {
        IHttpListenerRequest Request { get; }

        IHttpListenerResponse Response { get; }

        Task<IHttpListenerWebSocketContext> AcceptWebSocketAsync(string subProtocol);
    }
}
