namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// How often a recurrence repeats. The values match <see cref="VideoOS.Management.Common.RecurrencePatternFrequencyType"/>.
    /// </summary>
    internal enum RecurrencePatternFrequency
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2,
        Yearly = 3
    }
}
