/*
 * Selects the transport for server communication: plain HTTP or WebSocket.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    public enum CommunicationType
    {
        Http,
        WebSocket
    }
}
