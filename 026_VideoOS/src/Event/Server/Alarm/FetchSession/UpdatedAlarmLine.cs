/*
 * Pairs an alarm line with a deleted flag; both are set by the constructor and stay writable, so
 * one object can describe either a changed line or a removed one.
 */
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Alarm.FetchSession
{
    public class UpdatedAlarmLine
    {
        private bool _deleted;
        private AlarmLine _alarmLine;

        public UpdatedAlarmLine(AlarmLine alarmLine, bool deleted)
        {
            _deleted = deleted;
            _alarmLine = alarmLine;
        }

        public bool Deleted
        {
            get { return _deleted; }
            set { _deleted = value; }
        }

        public AlarmLine AlarmLine
        {
            get { return _alarmLine; }
            set { _alarmLine = value; }
        }
    }
}
