/*
 * Wraps one alarm line session on an event server behind the shared fetch-session interface. Init
 * opens the session with the filter from the session data and keeps the id the server returns.
 * GetUpdates pulls at most a given number of changes for that id and wraps the inserted and
 * updated lines as ObservableAlarm objects, and Close ends the session. Each call looks up the
 * alarm client again by the stored item's server id, so Init must succeed before the other calls
 * have a session id to use.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class AlarmFetchSession : FetchSession<ObservableAlarm, AlarmFilter>
    {
        /// <summary>
        /// Stays Guid.Empty until Init gets an id from the server, and also if that call throws.
        /// </summary>
        private Guid _serverSessionId = Guid.Empty;
        private EventTypeManager _eventTypeManager;

        public AlarmFetchSession(AlarmFetchSessionData data, AlarmCommandClientManager alarmCommandClientManager, Item serverItem, EventTypeManager eventTypeManager, int serverVersion)
            : base(data, alarmCommandClientManager, serverItem, serverVersion)
        {
            _eventTypeManager = eventTypeManager;
        }

        public override bool Init()
        {
            IAlarmClient alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
            try
            {
                _serverSessionId = alarmClient.StartAlarmLineSession(Data.Filter);
            }
            catch
            {
                // Any failure, such as an unreachable server, is reported only as false; the
                // exception is not logged.
                return false;
            }
            return true;
        }

        public override FetchUpdateData<ObservableAlarm> GetUpdates(int maxCount)
        {
            IAlarmClient alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);

            AlarmUpdateData alarmUpdateData = alarmClient.GetSessionAlarmLines(maxCount, _serverSessionId);

            List<ObservableAlarm> inserted = new List<ObservableAlarm>();
            List<ObservableAlarm> updated = new List<ObservableAlarm>();

            foreach (AlarmLine alarmLine in alarmUpdateData.Inserted)
            {
                inserted.Add(new ObservableAlarm(alarmLine, _eventTypeManager, _serverItem, _serverVersion));
            }
            foreach (AlarmLine alarmLine in alarmUpdateData.Updated)
            {
                updated.Add(new ObservableAlarm(alarmLine, _eventTypeManager, _serverItem, _serverVersion));
            }

            // Deleted entries pass through unchanged and go out with the server id, so the
            // receiver knows which server the changes came from.
            return new AlarmFetchUpdateData(alarmUpdateData.Deleted, inserted, updated, _serverItem.FQID.ServerId);
        }

        public override void Close()
        {
            IAlarmClient alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
            try
            {
                // Errors while stopping are ignored, so closing a session whose server is gone
                // does not throw.
                alarmClient.StopAlarmLineSession(_serverSessionId);
            }
            catch
            {
            }
        }
    }
}
