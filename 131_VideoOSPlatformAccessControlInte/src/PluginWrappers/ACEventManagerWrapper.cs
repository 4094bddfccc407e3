/*
 * Forwards a plugin event manager's EventsOccurred notifications to this wrapper's own
 * subscribers, with this wrapper as sender. The forwarding runs inside
 * ACPluginWrapper.TryHandleEvent, so a subscriber's exception is logged instead of reaching the
 * plugin. The class exposes no methods and never unsubscribes.
 */
using System;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACEventManagerWrapper
    {
        private ACEventManager _acEventManager;

        public event EventHandler<ACEventsOccurredEventArgs> EventsOccurred = delegate { };


        public ACEventManagerWrapper(ACEventManager acEventManager)
        {
            _acEventManager = acEventManager;
            _acEventManager.EventsOccurred += _acEventManager_EventsOccurred;
        }

        private void _acEventManager_EventsOccurred(object sender, ACEventsOccurredEventArgs e)
        {
            ACPluginWrapper.TryHandleEvent(() => { EventsOccurred(this, e); },
                _acEventManager.GetType(), "EventsOccurred");
        }
    }
}
