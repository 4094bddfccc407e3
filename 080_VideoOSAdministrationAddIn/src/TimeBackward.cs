namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// How far back in time to look.
    /// </summary>
    public enum TimeBackward
    {
        /// <summary>
        /// Values are explicit and contiguous from zero, so each member can serve as an index into
        /// an ordered list of choices; reordering or inserting members shifts every later value.
        /// </summary>
        TimeBackwardNoRestriction = 0,
        TimeBackward5Minutes = 1,
        TimeBackward10Minutes = 2,
        TimeBackward15Minutes = 3,
        TimeBackward30Minutes = 4,
        TimeBackwardLast1Hour = 5,
        TimeBackwardLast2Hours = 6,
        TimeBackwardLast4Hours = 7,
        TimeBackwardLast8Hours = 8,
        TimeBackwardLast1Day = 9,
        TimeBackwardLast2Days = 10,
        TimeBackwardLast1Week = 11,
        TimeBackwardLast2Weeks = 12,
        TimeBackwardLast30Days = 13,
        TimeBackwardLast60Days = 14,
        TimeBackwardLast90Days = 15,
        TimeBackwardLast120Days = 16
    }

    /// <summary>
    /// The settings that can be selected in the user interface.
    /// </summary>
    public enum TimeRangeChoice
    {
        /// <summary>
        /// With zero, the time range comes from metadata rather than from a user selection.
        /// </summary>
        TimeRangeFromMetadata = 0,
        SelectTimeRange = 1
    }
}
