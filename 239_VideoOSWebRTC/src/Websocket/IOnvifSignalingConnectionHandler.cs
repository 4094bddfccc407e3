using System.Threading;
using System.Threading.Tasks;
using VideoOS.WebRTC.DataModels;
using Microsoft.AspNetCore.Http;

namespace VideoOS.WebRTC.Websocket;

/// <summary>
/// Interface for the ONVIF WebSocket connection handler.
/// </summary>
public interface IOnvifSignalingConnectionHandler
{
    /// <summary>
    /// Returns a result instead of writing directly; cancellation ends the connection.
    /// </summary>
    Task<WebSocketHttpResult> HandleConnection(HttpContext context, CancellationToken cancellationToken);
}
