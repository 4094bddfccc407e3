using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for a class the provides data for doing the retention time calculations.
    /// </summary>
    internal interface IRetentionTimeRuleProvider
    {
        /// <summary>
        /// Retrieves the rule configurations
        /// </summary>
        /// <returns></returns>
        PerformanceStateRuleConfig QueryRuleConfiguration();

        /// <summary>
        /// Get the storage counters for the storages;
        /// </summary>
        /// <param name="logger"><see cref="IScheduleLogger"/> to use for logging</param>
        /// <returns>Array of <see cref="RetentionTimeRuleConfig"/>.</returns>
        RetentionTimeRuleConfig[] GetStorageCounters(IScheduleLogger logger);

        /// <summary>
        /// Get the rule override sources if the state rules has any
        /// </summary>
        /// <param name="logger"><see cref="IScheduleLogger"/> to use for logging</param>
        /// <returns></returns>
        IList<RuleSource> GetRuleSources(IScheduleLogger logger);

        /// <summary>
        /// Get the <see cref="RetentionTimeHistoricalData"/> associated with the given ForecastConfigData, RetentionTimeRuleConfigs and IScheduleLogger.
        /// </summary>
        /// <param name="storageConfig">The <see cref="ForecastConfigData">config</see> containing the configuration for how to run the forecasts.</param>
        /// <param name="ruleConfig">The storage counters.</param>
        /// <param name="logger"><see cref="IScheduleLogger"/> to use for logging</param>
        /// <returns>Array of <see cref="RetentionTimeHistoricalData"/>  containing the historical data for the storage.</returns>
        RetentionTimeHistoricalData[] GetRetentionTimeHistoricalData(ForecastConfigData storageConfig, RetentionTimeRuleConfig ruleConfig, IScheduleLogger logger);

    }
}
