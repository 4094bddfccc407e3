/*
 * Pairs an alarm line with a flag telling whether the change removed it.
 */
namespace VideoOS.EventServer.Alarms.Domain
{
    public class UpdatedAlarmLine
    {
        public bool Deleted { get; set; }

        public AlarmLine AlarmLine { get; set; }

        public UpdatedAlarmLine(AlarmLine alarmLine, bool deleted)
        {
            Deleted = deleted;
            AlarmLine = alarmLine;
        }
    }
}
