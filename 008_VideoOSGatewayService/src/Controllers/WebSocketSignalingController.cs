/*
 * Serves the WebRTC signaling WebSocket at a root-level path. It hands the whole HTTP context to
 * the signaling connection handler and turns the handler's result into the HTTP response.
 */
using Microsoft.AspNetCore.Mvc;

using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.WebRTC.Websocket;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Websocket used for establising a Webrtc connection with camera.
    /// </summary>
    public class WebSocketSignalingController : VideoOSBaseController
    {
        private readonly IOnvifSignalingConnectionHandler _connectionHandler;

        public WebSocketSignalingController(IOnvifSignalingConnectionHandler webSocketConnectionHandler, IHttpContextUtilities contextUtilites)
            : base(contextUtilites)
        {
            _connectionHandler = webSocketConnectionHandler;
        }

        /// <summary>
        /// Handles the WebSocket connection.
        /// </summary>
        /// <returns>An empty result.</returns>
        [HttpGet("/ws/webrtc/v1")]
        [Produces("application/json")]
        public async Task<IActionResult> Get()
        {
            var result = await _connectionHandler.HandleConnection(HttpContext, CancellationToken.None);
            // Status 101 means the connection was switched to WebSocket, so it is left untouched;
            // otherwise the handler's status is applied.
            if (Response.StatusCode != 101)
            {
                Response.StatusCode = (int)result.StatusCode;
            }

            // OK yields an empty body; other codes return a JSON error with the handler's
            // description.
            if (result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                return new EmptyResult();
            }

            return ErrorResultBuilder.GetJson(result.StatusCode, result.Description);
        }
    }
}
