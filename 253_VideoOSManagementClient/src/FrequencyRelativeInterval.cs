namespace VideoOS.Management.Client
{
    /// <summary>
    /// Used in combination with FrequencyType MonthlyRelative to specify on what specific day of a week (Monday, Tuesday, ..., Sunday) in a month
    /// the event should be performed.
    /// </summary>
    /// <remarks>Use with <see cref="WeekDays"/> for day 'filtering'</remarks>
    public enum FrequencyRelativeInterval
    {
        /// <summary>
        /// Usually Monday, Tuesday etc..
        /// </summary>
        First,
        /// <summary>
        /// Usually Monday, Tuesday etc..
        /// </summary>
        Second,
        /// <summary>
        /// Usually Monday, Tuesday etc..
        /// </summary>
        Third,
        /// <summary>
        /// Usually Monday, Tuesday etc..
        /// </summary>
        Fourth,
        /// <summary>
        /// Really the last occurance of a day in a month - may also be fifth..
        /// </summary>
        Last
    }
}
