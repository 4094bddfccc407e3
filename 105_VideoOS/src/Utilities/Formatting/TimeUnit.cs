namespace VideoOS.Utilities.Formatting
{
    /// <summary>
    /// The time units.
    /// </summary>
    public enum TimeUnit
    {
        /// <summary>
        /// The minutes.
        /// </summary>
        Minutes
    }
}
