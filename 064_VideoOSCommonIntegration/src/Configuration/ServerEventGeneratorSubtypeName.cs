namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Names of known ServerEventGenerator subtypes in Configuration API.
    /// Do not attempt load ServerEventGenerator data using GetItemAndChildren() as it will thrown an exception. Instead use GetQualifiedItems() for a particular subtype of interest.
    /// </summary>
    public static class ServerEventGeneratorSubtypeName
    {
        /// <summary>
        /// MS Failover
        /// </summary>
        public static readonly string MSFailover = "MSFailover";
    }
}
