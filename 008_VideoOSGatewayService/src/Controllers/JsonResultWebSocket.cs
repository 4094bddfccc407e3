/*
 * Builds a JSON result that also copies a set of extra headers onto the response. It takes the
 * headers as an ASP.NET header dictionary or as a NameValueCollection, which it converts. When the
 * response already has status 101 Switching Protocols, meaning the connection was upgraded to a
 * WebSocket, it writes neither headers nor body.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Json result with additional headers to be added to returning Json result.
    /// </summary>
    public class JsonResultWebSocket : JsonResult
    {
        private readonly IHeaderDictionary _headers;
        public JsonResultWebSocket(object value, IHeaderDictionary headers) : base(value)
        {
            _headers = headers;
        }

        /// <summary>
        /// The headers as the WebSocket connection handler's status carries them.
        /// </summary>
        public JsonResultWebSocket(object value, NameValueCollection headers) : base(value)
        {
            // Converts to a HeaderDictionary; a null collection gives no headers. The indexer
            // returns the comma-joined values when a name occurs more than once.
            _headers = new HeaderDictionary();
            foreach (string name in headers ?? new NameValueCollection())
            {
                _headers[name] = headers[name];
            }
        }

        public override void ExecuteResult(ActionContext context)
        {
            // After a 101 upgrade the response belongs to the WebSocket, so nothing may be written
            // to it.
            if (context.HttpContext.Response.StatusCode != StatusCodes.Status101SwitchingProtocols)
            {
                UpdateContext(context);

                base.ExecuteResult(context);
            }
        }

        public override Task ExecuteResultAsync(ActionContext context)
        {
            if (context.HttpContext.Response.StatusCode != StatusCodes.Status101SwitchingProtocols)
            {
                UpdateContext(context);

                return base.ExecuteResultAsync(context);
            }

            // Completes at once without touching the response.
            return Task.CompletedTask;
        }

        private void UpdateContext(ActionContext context)
        {
            if (_headers != null)
            {
                foreach (var keyValuePair in _headers)
                {
                    // Headers.Add throws if the response already has a header of the same name, so
                    // these headers must not repeat ones set earlier.
                    context.HttpContext.Response.Headers.Add(keyValuePair);
                }
            }
        }
    }
}
