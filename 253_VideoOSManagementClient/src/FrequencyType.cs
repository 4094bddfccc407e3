namespace VideoOS.Management.Client
{
    /// <summary>
    /// Used together with TimeTrigger to specify the frequency of when an event should occur.
    /// </summary>
    public enum FrequencyType
    {
        /// <summary>
        /// Initial value - not recommended for use
        /// </summary>
        Unknown,
        /// <summary>
        /// Every day at a particular time, Daily occurs between the <see cref="TimeTriggerData.StartDate"/> and
        /// <see cref="TimeTriggerData.EndDate"/> inclusively.
        /// </summary>
        Daily,

        /// <summary>
        /// Occurs on every specific week day of each week between the <see cref="TimeTriggerData.StartDate"/> and
        /// <see cref="TimeTriggerData.EndDate"/> inclusively.
        /// </summary>
        /// <remarks><see cref="TimeTriggerData.WeekDays"/> are used here to specify which days of the week that should be the active days.
        /// In addition specify <see cref="TimeTriggerData.StartTime"/> to set the time of the day for the event, e.g. 08:00 Monday trough Friday.</remarks>
        Weekly,

        /// <summary>
        /// Occurs on a specific day of each month between the <see cref="TimeTriggerData.StartDate"/> and <see cref="TimeTriggerData.EndDate"/>,
        /// inclusively.
        /// </summary>
        /// <remarks>You must specify the “DayNumber” property and the “Timetrigger.StartTime” property</remarks>
        Monthly,

        /// <summary>
        /// Occurs on a specific day of each month between the <see cref="TimeTriggerData.StartDate"/> and <see cref="TimeTriggerData.EndDate"/>,
        /// inclusively.
        /// </summary>
        /// <remarks>
        /// Specify the relative week in <see cref="TimeTriggerData.RelativeInterval"/> together with the week days in <see cref="TimeTriggerData.WeekDays"/> to specify a relation, e.g
        /// 'Third Monday' or 'Last Saturday'.
        /// </remarks>
        MonthlyRelative
    }
}
