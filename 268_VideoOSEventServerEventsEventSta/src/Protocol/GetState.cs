/*
 * Command with no arguments, so IsValid accepts every instance.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class GetState : CommandBase
    {
        public override bool IsValid()
        {
            return true;
        }
    }
}
