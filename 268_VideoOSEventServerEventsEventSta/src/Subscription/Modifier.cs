/*
 * Domain include or exclude choice carried by subscription rules.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    public enum Modifier{ Include, Exclude }
}
