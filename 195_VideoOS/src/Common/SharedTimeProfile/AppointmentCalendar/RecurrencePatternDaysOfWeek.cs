using System;

namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// The week days of a recurrence. Bit n stands for <see cref="DayOfWeek"/> n, so Sunday is 1
    /// and Saturday is 64.
    /// </summary>
    [Flags]
    internal enum RecurrencePatternDaysOfWeek
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        AllWeekdays = Monday | Tuesday | Wednesday | Thursday | Friday,
        All = Sunday | AllWeekdays | Saturday
    }
}
