/*
 * Says whether a subscription update adds or removes.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    public enum UpdateAction { Add, Remove }
}
