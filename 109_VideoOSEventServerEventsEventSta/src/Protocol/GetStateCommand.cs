/*
 * Command named getState that carries only the command name and id.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol
{
    public class GetStateCommand : CommandBase
    {
        public GetStateCommand() : base("getState")
        {
        }
    }
}
