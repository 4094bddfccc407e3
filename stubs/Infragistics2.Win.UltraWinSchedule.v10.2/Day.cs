// Stand-in for Infragistics UltraWinSchedule: one day of an UltraCalendarInfo, with the
// appointments and recurrence occurrences that touch it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Day
    {
        internal Day(DateTime date, IEnumerable<Appointment> appointments)
        {
            Date = date;
            Appointments = appointments.ToList();
        }

        public DateTime Date { get; }

        public IList<Appointment> Appointments { get; }

        public bool HasActivity
        {
            get { return Appointments.Count > 0; }
        }
    }
}
