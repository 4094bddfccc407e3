namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="PerformanceStateRuleConfiguration"/>.
    /// </summary>
    public static class PerformanceStateRuleConfigurationPropertyName
    {
        /// <summary>
        /// The "CriticalThreshold" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string CriticalThreshold = "CriticalThreshold";
        
        /// <summary>
        /// The "WarningThreshold" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string WarningThreshold = "WarningThreshold";
        
        /// <summary>
        /// The "TimeWindow" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string TimeWindow = "TimeWindow";
        
        /// <summary>
        /// The "RuleType" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string RuleType = "RuleType";
        
        /// <summary>
        /// The "Disabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string Disabled = "Disabled";
        
        /// <summary>
        /// The "Direction" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Direction = "Direction";
        
        /// <summary>
        /// The "Unit" property.
        /// </summary>
        /// <remarks>A <see cref="System.String"/>.</remarks>
        public const string Unit = "Unit";
    }
}
