/*
 * Contract for outgoing commands: a settable numeric id plus JSON serialization.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal interface ICommand
    {
        ulong CommandId { get; set; }

        string ToJson();
    }
}
