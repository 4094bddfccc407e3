namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// The day a <see cref="CalendarInfo"/> starts its weeks on.
    /// </summary>
    internal enum FirstDayOfWeek
    {
        Default
    }
}
