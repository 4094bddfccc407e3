// Stand-in for Infragistics UltraWinSchedule: an appointment of an UltraCalendarInfo, or one
// occurrence of a recurring one.
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Appointment
    {
        internal Appointment(DateTime startDateTime, DateTime endDateTime, bool allDayEvent)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
            AllDayEvent = allDayEvent;
        }

        public bool AllDayEvent { get; }
        public DateTime StartDateTime { get; }
        public DateTime EndDateTime { get; }

        internal AppointmentRecurrence Recurrence { get; set; }
    }
}
