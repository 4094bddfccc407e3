using System;
using System.Linq;
using VideoOS.Management.Common;
using CounterState = VideoOS.WebService.Common.DataCollectorService.CounterState;
using CounterStateChangeData = VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The storage retention time rule (rule type 7), which the management server triggers itself: for
    /// each storage counter, a least-squares line over the counter's history over the rule's time window
    /// forecasts when the storage is full, and the days left set the storage's state against the rule's
    /// (or the storage's rule source's) warning and critical thresholds.
    /// ASSUMPTIONS: thresholds and time window are in days (the unit types 128's rule helper shows for this
    /// rule, lower is worse); the counter's values are the bytes used in the storage, compared with
    /// StorageSizeMb in bytes; SampleCount 0 asks for every sample of the period.
    /// </summary>
    internal sealed class RetentionTimeRule
    {
        private readonly IScheduleLogger _logger = new ScheduleLogger();

        /// <summary>
        /// Recalculates the states in the background (after a change of the rule or of its sources).
        /// </summary>
        public void Update()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    using (GeminiRequestContext requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                    {
                        Calculate(requestContext);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogException("Retention time rule calculation failed", ex);
                }
            });
        }

        private static void Calculate(IGeminiRequestContext requestContext)
        {
            RetentionTimeRuleConfig[] storages;
            string[] ruleIds;
            using (var component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                storages = component.QueryStorageCounters();
                ruleIds = component.QueryCountersStateRuleIds();
            }

            foreach (var storagesOfDataCollector in storages.GroupBy(s => s.DatacollectorId))
            {
                PerformanceStateRuleConfig rule;
                using (var component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
                {
                    rule = component.QueryCountersStateRulesDataByIds(storagesOfDataCollector.Key, ruleIds)
                        .FirstOrDefault(c => c.RuleType == PerformanceStateRuleConfigType.StorageRetentionTime);
                }
                if (rule == null || rule.Disabled)
                    continue;

                var ruleSources = RuleSource.QueryRuleSourceByCounterRuleId(requestContext, rule.CounterRuleId);
                foreach (RetentionTimeRuleConfig storage in storagesOfDataCollector)
                {
                    RuleSource source = ruleSources.FirstOrDefault(s => s.CounterId == storage.CounterId && s.DataCollectorId == storage.DatacollectorId);
                    double warning = source?.WarningThreshold ?? rule.WarningThreshold;
                    double critical = source?.CriticalThreshold ?? rule.CriticalThreshold;
                    int timeWindow = source?.TimeWindow ?? rule.TimeWindow;

                    DateTime now = DateTime.UtcNow;
                    RetentionTimeHistoricalData[] history;
                    using (var component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
                    {
                        history = component.QueryHistoricalStorageData(new RetentionTimeQueryData
                            { CounterInstanceId = storage.CounterId, StartDate = now.AddDays(-timeWindow), Days = timeWindow, SampleCount = 0 });
                    }

                    double? daysLeft = ForecastDaysUntilFull(history, storage.StorageSizeMb * 1024L * 1024L, now);
                    if (daysLeft == null)
                        continue;

                    PerformanceStateRuleConfig.RegisterStateChange(requestContext, new CounterStateChangeData
                    {
                        DataCollectorId = storage.DatacollectorId,
                        CounterRuleId = rule.CounterRuleId,
                        CounterPath = storage.Path,
                        State = (int)GetState(daysLeft.Value, warning, critical),
                        TriggerValue = daysLeft.Value
                    });
                }
            }
        }

        /// <summary>
        /// Days from now until the least-squares line over the history reaches the storage size: 0 when
        /// it is already there, TimeSpan.MaxValue's days when the line does not rise; null with fewer than
        /// two sample times (no line).
        /// </summary>
        internal static double? ForecastDaysUntilFull(RetentionTimeHistoricalData[] history, long storageSizeBytes, DateTime now)
        {
            if (history == null || history.Select(h => h.Time).Distinct().Count() < 2)
                return null;

            double meanX = history.Average(h => (h.Time - now).TotalDays);
            double meanY = history.Average(h => h.Value);
            double sxy = history.Sum(h => ((h.Time - now).TotalDays - meanX) * (h.Value - meanY));
            double sxx = history.Sum(h => Math.Pow((h.Time - now).TotalDays - meanX, 2));
            double slope = sxy / sxx;
            double valueNow = meanY - slope * meanX;

            if (valueNow >= storageSizeBytes)
                return 0;
            if (slope <= 0)
                return TimeSpan.MaxValue.TotalDays;
            return (storageSizeBytes - valueNow) / slope;
        }

        /// <summary>
        /// Fewer days left than a threshold is worse (the rule's direction): critical, then warning, else normal.
        /// </summary>
        internal static CounterState GetState(double daysLeft, double warningThreshold, double criticalThreshold)
        {
            if (daysLeft <= criticalThreshold)
                return CounterState.Critical;
            if (daysLeft <= warningThreshold)
                return CounterState.Warning;
            return CounterState.Normal;
        }
    }
}
