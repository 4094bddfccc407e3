/*
 * Carries a fetched set of disabled alarms: the DisableAlarmItem array received for one server,
 * that server's ServerId, and an object reference that is stored as given and handed back through
 * CallerRef. The server id and array match the parameters of DisableAlarmItemCache.UpdateCache.
 * All three values are set once in the constructor and are read-only afterwards.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class DisabledAlarmsReceivedArgs : EventArgs
    {
        private object _callerRef;
        private EventServer.Communication.Configuration.DisableAlarmItem[] _disabledAlarms;
        private VideoOS.Platform.ServerId _serverId;

        public DisabledAlarmsReceivedArgs(object callerRef, EventServer.Communication.Configuration.DisableAlarmItem[] disabledAlarms, ServerId serverId)
        {
            _callerRef = callerRef;
            _disabledAlarms = disabledAlarms;
            _serverId = serverId;
        }

        public object CallerRef
        {
            get { return _callerRef; }
        }

        public EventServer.Communication.Configuration.DisableAlarmItem[] DisabledAlarms
        {
            get { return _disabledAlarms; }
        }

        public ServerId ServerId
        { 
            get { return _serverId; }
        }
    }
}
