namespace VideoOS.Administration.WpfControls
{
    using VideoOS.Management.VmoClient;

    /// <summary>
    /// How a system monitor rule (performance state rule configuration) is presented: its units,
    /// names, source type, calculation buffer and threshold direction, by rule type.
    /// </summary>
    public interface IPerformanceStateRuleConfigurationHelper
    {
        int RetentionTimeMaxCalculationTime { get; }

        int DefaultMaxCalculationTime { get; }

        UnitType LookupUnitType(PerformanceStateRuleConfiguration vmoRuleConfiguration);

        string LookupRuleTypeName(PerformanceStateRuleConfiguration vmoRuleConfiguration);

        string LookupRuleTypeName(int ruleType);

        SourceType LookupSourceType(PerformanceStateRuleConfiguration vmoRuleConfiguration);

        string LookupSourceTypeName(PerformanceStateRuleConfiguration vmoRuleConfiguration);

        string LookupThresholdName(int ruleType);

        UnitType LookupCalculationBufferUnitType(int ruleType);

        int LookupCalculationBufferMax(int ruleType);

        int LookupCalculationBufferMin(int ruleType);

        bool LookupThresholdDirection(int ruleType);

        bool LookupAdvancedConfigurationEnabled(int ruleType);
    }
}
