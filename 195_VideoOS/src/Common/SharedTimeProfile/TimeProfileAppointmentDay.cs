using System;
using System.Diagnostics;

namespace VideoOS.Common.SharedTimeProfile
{
    /// <summary>
    /// Holds information about appointments on specified day. Appointments are calculated by TimeProfileAppointemtnEvaluator
    /// </summary>
    [DebuggerDisplay("Date {ActiveDate}, Appointments {Appointments.Length}")]
    public class TimeProfileAppointmentDay
    {
        /// <summary>
        /// Creates new instance of TimeProfileAppointmentDay
        /// </summary>
        /// <param name="appointments">array of appointments existing on specified day</param>
        /// <param name="day">day when appointments are active</param>
        public TimeProfileAppointmentDay(TimeProfileAppointment[] appointments, DateTime day)
        {
            // The array is stored as given, not copied.
            Appointments = appointments;
            // Truncated to midnight so cache lookups match on date alone.
            ActiveDate = day.Date;
        }

        /// <summary>
        /// Gets an array of appointments existing on active date
        /// </summary>
        public TimeProfileAppointment[] Appointments { get; private set; }

        /// <summary>
        /// Gets active date
        /// </summary>
        public DateTime ActiveDate { get; private set; }
    }
}
