namespace VideoOS.Management.Server
{

    /// <summary>
    /// Indicates how expensive it is in terms of cpu and memory usage to run this method.
    /// </summary>
    public enum EstimatedMethodCost
    {
        /// <summary>
        /// free
        /// </summary>
        Free = 0,
        /// <summary>
        /// Very Low
        /// </summary>
        VeryLow,
        /// <summary>
        /// Low
        /// </summary>
        Low,
        /// <summary>
        /// Moderate
        /// </summary>
        Moderate,
        /// <summary>
        /// High
        /// </summary>
        High,
        /// <summary>
        /// Very High
        /// </summary>
        VeryHigh,
        /// <summary>
        /// Extreme
        /// </summary>
        Extreme,
    }
}
