// Stand-in for Infragistics UltraWinSchedule: an appointment of an UltraCalendarInfo, or one
// occurrence of a recurring one (whose RecurringAppointmentRoot is the appointment that holds the
// recurrence).
using System;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Appointment
    {
        public Appointment(DateTime startDateTime, DateTime endDateTime)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
        }

        internal Appointment(DateTime startDateTime, DateTime endDateTime, bool allDayEvent) : this(startDateTime, endDateTime)
        {
            AllDayEvent = allDayEvent;
        }

        public bool AllDayEvent { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public string Subject { get; set; }

        public AppointmentRecurrence Recurrence { get; set; }

        public bool IsRecurringAppointmentRoot
        {
            get { return Recurrence != null; }
        }

        public Appointment RecurringAppointmentRoot { get; internal set; }

        /// <summary>Where an occurrence of a recurrence was made to start (before it was moved).</summary>
        public DateTime OriginalStartDateTime { get; internal set; }

        /// <summary>An occurrence of a recurrence that was moved from where the recurrence put it.</summary>
        public bool IsVariance
        {
            get { return RecurringAppointmentRoot != null && StartDateTime != OriginalStartDateTime; }
        }

        /// <summary>
        /// The calendar that holds the appointment (for an occurrence, the one that holds its root).
        /// </summary>
        public UltraCalendarInfo CalendarInfo
        {
            get { return RecurringAppointmentRoot != null ? RecurringAppointmentRoot.CalendarInfo : calendarInfo; }
            internal set { calendarInfo = value; }
        }

        private UltraCalendarInfo calendarInfo;
    }
}
