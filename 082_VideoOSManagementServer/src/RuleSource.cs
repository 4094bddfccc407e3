using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The source of a performance counter rule: a counter of a data collector (and of a device,
    /// its parent) with the thresholds that the rule checks it against.
    /// </summary>
    public class RuleSource
    {
        public string SourceId { get; set; }

        public string CounterRuleId { get; set; }

        public int RuleType { get; set; }

        public int DataCollectorId { get; set; }

        public int CounterId { get; set; }

        public string CounterPath { get; set; }

        public string CategoryName { get; set; }

        public string CounterName { get; set; }

        public string Name { get; set; }

        public string ParentId { get; set; }

        public double CriticalThreshold { get; set; }

        public double WarningThreshold { get; set; }

        public int TimeWindow { get; set; }

        public long Unit { get; set; }

        public bool Configurable { get; set; }

        internal static List<RuleSource> QueryRuleSourceByCounterRuleId(IGeminiRequestContext requestContext, string counterRuleId)
        {
            using (IRuleSourceComponent component = requestContext.CreateRuleSourceComponent())
            {
                return component.QueryRuleSourcesByCounterId(counterRuleId);
            }
        }
    }
}
