/*
 * Converts a domain event into its protocol Event form.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public interface IEventMapper
    {
        Event ToProtocolEvent(Domain.Entity.Event coreEvent);
    }
}
