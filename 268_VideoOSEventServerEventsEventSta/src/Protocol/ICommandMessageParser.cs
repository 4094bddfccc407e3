/*
 * Parses a raw command message into a command or an error response, returned together as a tuple.
 */
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public interface ICommandMessageParser
    {
        (CommandBase command, ErrorResponse errorResponse) GetCommand(string commandMessage);

    }
}
