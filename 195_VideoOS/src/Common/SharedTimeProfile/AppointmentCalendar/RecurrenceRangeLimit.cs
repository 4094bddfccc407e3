namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// How a recurrence ends. The values match <see cref="VideoOS.Management.Common.RangeLimit"/>.
    /// </summary>
    internal enum RecurrenceRangeLimit
    {
        NoLimit = 0,
        LimitByNumberOfOccurrences = 1,
        LimitByDate = 2
    }
}
