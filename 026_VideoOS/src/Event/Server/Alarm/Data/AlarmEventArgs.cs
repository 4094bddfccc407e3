/*
 * Event data carrying an alarm's numeric id together with the alarm object; both are fixed by the
 * constructor and exposed only through read-only properties.
 */
using System;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Alarm.Data
{
    public class AlarmEventArgs : EventArgs
    {
        long _alarmId;
        VideoOS.Platform.Data.Alarm _alarm;

        public AlarmEventArgs(long alarmId, VideoOS.Platform.Data.Alarm alarm)
        {
            _alarmId = alarmId;
            _alarm = alarm;
        }

        public long AlarmId
        {
            get { return _alarmId; }
        }

        public VideoOS.Platform.Data.Alarm Alarm
        {
            get { return _alarm; }
        }
    }
}
