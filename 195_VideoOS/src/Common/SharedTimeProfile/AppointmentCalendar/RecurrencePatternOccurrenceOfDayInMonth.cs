namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// Which occurrence of the selected week days in a month a calculated pattern picks. The
    /// values are the counts that the recurrence walks to, and match
    /// <see cref="VideoOS.Management.Common.PatternOccurrenceOfDayInMonthType"/>.
    /// </summary>
    internal enum RecurrencePatternOccurrenceOfDayInMonth
    {
        None = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }
}
