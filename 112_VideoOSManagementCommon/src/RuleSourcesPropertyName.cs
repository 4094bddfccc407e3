/*
 * Property keys for rule sources; each value is the same as its constant name.
 */
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RuleSourcesConfiguration"/>.
    /// </summary>
    public static class RuleSourcesPropertyName
    {
        public const string CounterId = "CounterId";
        public const string DataCollectorId = "DataCollectorId";
        public const string CounterPath = "CounterPath";
        public const string ParentId = "ParentId";
        public const string Configurable = "Configurable";
        /// <summary>
        /// RuleType, CriticalThreshold, WarningThreshold and TimeWindow hold the same strings as
        /// the keys in PerformanceStateRuleConfigurationPropertyName, so changing one set alone
        /// makes the two sets stop matching.
        /// </summary>
        public const string RuleType = "RuleType";
        public const string CounterRuleId = "CounterRuleId";
        public const string CriticalThreshold = "CriticalThreshold";
        public const string WarningThreshold = "WarningThreshold";
        public const string TimeWindow = "TimeWindow";
    }
}
