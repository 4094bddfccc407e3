/*
 * Converts a domain event into a protocol State message.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public interface IEventStateMapper
    {
        State ToState(Domain.Entity.Event coreEvent);
    }
}
