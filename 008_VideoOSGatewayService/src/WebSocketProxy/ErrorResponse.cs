using System.Net;
using System.Text.Json.Serialization;

namespace VideoOS.GatewayService.WebSocketProxy
{
    /// <summary>
    /// The body of a refused WebSocket request: the HTTP status code and its description.
    /// </summary>
    public class ErrorResponse
    {
        [JsonPropertyName("httpCode")]
        public int HttpCode { get; set; }

        [JsonPropertyName("details")]
        public string Details { get; set; }

        public static ErrorResponse Create(HttpStatusCode statusCode, string statusDescription)
        {
            return new ErrorResponse { HttpCode = (int)statusCode, Details = statusDescription };
        }
    }
}
