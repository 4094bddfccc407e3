/*
 * Event arguments carrying one boolean, EventSubscription, set at construction and read-only
 * afterwards.
 */
using System;

namespace VideoOS.Recorder
{
    internal sealed class EventSubscriptionChangedEventArgs : EventArgs
    {
        public EventSubscriptionChangedEventArgs(bool eventSubscription)
        {
            EventSubscription = eventSubscription;
        }

        public bool EventSubscription { get; }
    }
}
