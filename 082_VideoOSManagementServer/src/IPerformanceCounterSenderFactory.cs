namespace VideoOS.Management.Server
{
    /// <summary>
    /// A factory class used for supplying a performance sender implementation
    /// </summary>
    internal interface IPerformanceCounterSenderFactory
    {
        /// <summary>
        /// Returns a performance sender implementing class instance based upon a typetype
        /// </summary>
        /// <param name="ruleType">The rule type</param>
        /// <returns></returns>
        IPerformanceCounterUpdateSender GetSender(int ruleType);
    }
}
