/*
 * Sets a header sent with the WebSocket opening request.
 */
namespace VideoOS.Common.EnvironmentServices.WebSockets
{
    public interface IClientWebSocketOptions
    {
        void SetRequestHeader(string headerName, string headerValue);
    }
}
