namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Unit of a time frequency
    /// </summary>
    public enum TimeFrequency
    {
        /// <summary>
        /// Hours
        /// </summary>
        Hours = 0,

        /// <summary>
        /// Minutes
        /// </summary>
        Minutes = 1
    }
}
