namespace VideoOS.Management.Client
{
    /// <summary>
    /// Used together with TimeTrigger to specify the frequency of when an event should occur.
    /// </summary>
    /// <remarks>V1.0 - Once and Hour is not currently supported</remarks>
    public enum FrequencySubDayType
    {
        /// <summary>
        /// Initial value - not recommended for use
        /// </summary>
        Unknown,
        /// <summary>
        /// This event only happens once on a given day
        /// </summary>
        Once,
        /// <summary>
        /// This event happen once for every X number of hours in a day
        /// </summary>
        Hour
    }
}
