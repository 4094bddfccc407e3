using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Performs the forecast for the retention time calculation.
    /// </summary>
    internal interface IRetentionTimeRuleForecaster
    {
        /// <summary>
        /// Performs the forecast of future limit hit for the storage counters.
        /// </summary>
        /// <param name="storagesGroupedByDataCollector">The storages to calculate forecast for grouped by number of the datacollector that is managing them.</param>
        /// <param name="ruleOverrides">List of <see cref="RuleSource"/>s containing the rule overrides.</param>
        /// <param name="config">The <see cref="ForecastConfigData"/> containging the configuration for how to calculate the forecast.</param>
        /// <param name="token">The CancellationToken to use to cancel the task.</param>
        /// <param name="dataProvider">The <see cref="IRetentionTimeRuleProvider"/> that will provide the base data for the calculation.</param>
        /// <param name="logger">The <see cref="IScheduleLogger"/> to use for logging.</param>
        /// <returns></returns>
        Task DoForeCastOnStorageFromDataCollector(IGrouping<int, RetentionTimeRuleConfig> storagesGroupedByDataCollector, IList<RuleSource> ruleOverrides, ForecastConfigData config, CancellationToken token, IRetentionTimeRuleProvider dataProvider, IScheduleLogger logger);
    }
}
