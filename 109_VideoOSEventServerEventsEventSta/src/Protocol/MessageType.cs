/*
 * Classification of an incoming message: unknown, a command response, or pushed events.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public enum MessageType
    {
        Unknown,
        Response,
        Event
    }
}
