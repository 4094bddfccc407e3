/*
 * Records which session reserved an alarm and when, stamping the reservation at construction in
 * local-clock ticks.
 */
using System;

namespace VideoOS.Central.Shared.Alarm
{
    [Serializable]
    public class AlarmReservation
    {
        public Guid reservedBy;
        public long alarmId;
        public long reservedAt;

        public AlarmReservation(Guid SessionId, long id)
        {
            reservedBy = SessionId;
            alarmId = id;
            reservedAt = DateTime.Now.Ticks;
        }
    }
}
