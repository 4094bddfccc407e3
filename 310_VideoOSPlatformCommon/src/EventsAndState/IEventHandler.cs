/*
 * Contract for adding and removing event receivers. Removal returns a bool result.
 */
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal interface IEventHandler
    {
        void AddEventReceiver(IEventReceiver eventReceiver);

        bool RemoveEventReceiver(IEventReceiver eventReceiver);
    }
}
