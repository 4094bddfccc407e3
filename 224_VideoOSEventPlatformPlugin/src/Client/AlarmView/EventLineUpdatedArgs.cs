/*
 * Carries one event-list update, together with its fetch session, in the generic line-update
 * arguments.
 */
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class EventLineUpdatedArgs : LineUpdateArgs<ObservableEvent, EventFilter>
    {
        public EventLineUpdatedArgs(EventFetchUpdateData updateData, EventFetchSessionData session)
            : base(updateData, session)
        {

        }
    }
}
