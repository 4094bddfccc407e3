/*
 * Exposes a single TriggerEventReceived event that carries TriggerEventEventArgs to subscribers.
 */
using System;

namespace VideoOS.Common.Integration.Rule
{
    public interface IEventReceiver
    {
        event EventHandler<TriggerEventEventArgs> TriggerEventReceived;
    }
}
