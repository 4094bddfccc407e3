/*
 * Contract for registering and removing event receivers. Removal reports its outcome through a
 * bool result.
 */
using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal interface IEventHandler
    {
        void AddEventReceiver(IEventReceiver eventReceiver);

        bool RemoveEventReceiver(IEventReceiver eventReceiver);
    }
}
