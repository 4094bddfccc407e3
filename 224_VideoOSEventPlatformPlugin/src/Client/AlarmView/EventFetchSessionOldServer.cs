/*
 * Fetches events by full replacement: each GetUpdates call reads the first maxCount lines again,
 * reports every line returned by the previous call as deleted and every current line as inserted.
 * For example, a first call returning A,B gives inserted A,B and no deletions; a next call
 * returning B,C gives deleted A,B and inserted B,C.
 */
using System.Collections.Generic;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class EventFetchSessionOldServer : FetchSession<ObservableEvent, EventFilter>
    {
        private EventTypeManager _eventTypeManager;
        System.Guid _serverSessionId = System.Guid.Empty;
        EventLine[] _oldLines = null;
        private EventFilter _useFilter = null;

        public EventFetchSessionOldServer(EventFetchSessionData data, AlarmCommandClientManager alarmCommandClientManager, Item serverItem, EventTypeManager eventTypeManager, int serverVersion)
            : base(data, alarmCommandClientManager, serverItem, serverVersion)
        {
            _eventTypeManager = eventTypeManager;
            // The session works on its own copy of the filter, so changes to the caller's data do
            // not alter later polls.
            _useFilter = data.Copy(data.Filter);
        }

        public override bool Init()
        {
            return true;
        }

        public override FetchUpdateData<ObservableEvent> GetUpdates(int maxCount)
        {
            IAlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
            EventLine[] updateLines = alarmCommandClient.GetEventLines(0, maxCount, _useFilter); // Always check from item 0
            List<ObservableEvent> insertedEvents = new List<ObservableEvent>();
            List<System.Guid> removedEvents = new List<System.Guid>();
            foreach (EventLine line in updateLines)
            {
                insertedEvents.Add(new ObservableEvent(line, _eventTypeManager, _serverItem, _serverVersion));
            }
            // On the first call no earlier lines exist, so nothing is reported as removed.
            if (_oldLines != null)
            {
                foreach (EventLine line in _oldLines)
                {
                    removedEvents.Add(line.Id);
                }
            }

            _oldLines = updateLines;
            return new EventFetchUpdateData(removedEvents.ToArray(), insertedEvents, _serverItem.FQID.ServerId);
        }

        public override void Close()
        {            
        }
    }
}
