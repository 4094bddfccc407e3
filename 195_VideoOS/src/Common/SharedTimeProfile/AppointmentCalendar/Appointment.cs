using System;

namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// Appointment class part of calendar part of Shared Time Profile framework.
    /// </summary>
    /// This is an internal data structure.
    internal class Appointment
    {
        internal bool AllDayEvent { get; set; }

        internal string Subject { get; set; }
        internal DateTime StartDateTime { get; set; }
        internal DateTime EndDateTime { get; set; }
        internal AppointmentRecurrence Recurrence { get; set; }

        /// <summary>
        /// Guid.Empty means this appointment is not a variance.
        /// </summary>
        internal Guid RecurrenceId { get; set; }// empty guid
        /// <summary>
        /// Locates the occurrence that a variance replaces within its recurrence.
        /// </summary>
        internal DateTime OriginalStartDateTime { get; set; }// field used to identify the variance

        internal bool IsVariance
        {
            // Any non-empty RecurrenceId marks this appointment as a variance, even when
            // Recurrence is also set.
            get { return !RecurrenceId.Equals(Guid.Empty); }
        }

        internal bool IsRecurringAppointmentRoot
        {
            get { return Recurrence != null; }
        }

        internal Appointment(DateTime startDateTime, DateTime endDateTime)
        {
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
        }

        internal Appointment(Guid recurrenceId, DateTime startDateTime, DateTime endDateTime)
        {
            RecurrenceId = recurrenceId;
            StartDateTime = startDateTime;
            EndDateTime = endDateTime;
        }
    }
}
