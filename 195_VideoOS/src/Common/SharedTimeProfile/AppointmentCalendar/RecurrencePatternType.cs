namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// How a monthly or yearly recurrence finds its day: a fixed day of the month, or a calculated
    /// occurrence of a week day such as the second Monday. The values match
    /// <see cref="VideoOS.Management.Common.PatternType"/>.
    /// </summary>
    internal enum RecurrencePatternType
    {
        Explicit = 0,
        /// <summary>The recurrence code's name for <see cref="Explicit"/>.</summary>
        Fixed = Explicit,
        Calculated = 1
    }
}
