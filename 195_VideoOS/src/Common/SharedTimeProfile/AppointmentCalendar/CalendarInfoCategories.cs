namespace VideoOS.Common.SharedTimeProfile.AppointmentCalendar
{
    /// <summary>
    /// The parts of a <see cref="CalendarInfo"/> that are loaded or saved.
    /// </summary>
    internal enum CalendarInfoCategories
    {
        All
    }
}
