/*
 * Serves GET /ws/events/v1 by passing a wrapped HttpContext to the injected connection handler and
 * returning its result as JSON. The leading slash keeps the class-level controller route from
 * being prefixed to that path.
 */
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.WebSockets;
using VideoOS.Common.WebSockets.AspHttp;
using VideoOS.GatewayService.WebSocketProxy;
using Microsoft.AspNetCore.Mvc;

namespace VideoOS.GatewayService.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class WebSocketController : ControllerBase
    {
        private readonly IWebSocketConnectionHandler _connectionHandler;

        public WebSocketController(IWebSocketConnectionHandler webSocketConnectionHandler)
        {
            _connectionHandler = webSocketConnectionHandler;
        }

        [HttpGet("/ws/events/v1")]
        [Produces("application/json")]
        public async Task<IActionResult> Get()
        {
            var responseError = await _connectionHandler
                .HandleConnection(new HttpContext(HttpContext), CancellationToken.None
            );
            
            // The handler's status code becomes the HTTP status, its description goes into the
            // JSON body, and its headers are passed along with the result.
            return new JsonResultWebSocket(
                ErrorResponse.Create(responseError.StatusCode, responseError.StatusDescription),
                responseError.Headers
            ) { StatusCode = (int)responseError.StatusCode};
        }
    }
}
