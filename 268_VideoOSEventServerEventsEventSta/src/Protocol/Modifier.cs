/*
 * Protocol-side include or exclude choice for a filter; SubscriptionMapper maps it to
 * Subscription.Modifier.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public enum Modifier
    {
        Include,
        Exclude
    }
}
