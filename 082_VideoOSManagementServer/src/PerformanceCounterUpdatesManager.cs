/*
 * Routes each rule or rule source change to the sender that the injected factory picks for its
 * rule type, and returns the sender's task unchanged without awaiting it. Creates and updates
 * choose the sender by the new object's RuleType, and deletes by the old object's. An update that
 * changes the type is therefore handled by the sender for the new type. The manager holds no state
 * beyond the factory, which must be non-null for any call to succeed.
 */
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    internal sealed class PerformanceCounterUpdatesManager : IPerfomanceCounterUpdatesManager
    {
        private IPerformanceCounterSenderFactory _performanceCounterSenderFactory;

        public PerformanceCounterUpdatesManager(IPerformanceCounterSenderFactory performanceCounterSenderFactory)
        {
            _performanceCounterSenderFactory = performanceCounterSenderFactory;
        }

        public Task<bool> PostCreatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig)
        {
            return _performanceCounterSenderFactory.GetSender(newConfig.RuleType).PostCreatedItems(requestContext, newConfig);
        }

        public Task<bool> PostCreatedSources(IGeminiRequestContext requestContext, RuleSource newSource)
        {
            return _performanceCounterSenderFactory.GetSender(newSource.RuleType).PostCreatedSources(requestContext, newSource);
        }

        public Task<bool> PostDeletedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig oldConfig)
        {
            return _performanceCounterSenderFactory.GetSender(oldConfig.RuleType).PostDeletedItems(requestContext, oldConfig);
        }

        public Task<bool> PostDeletedSources(IGeminiRequestContext requestContext, RuleSource existingRuleSource)
        {
            return _performanceCounterSenderFactory.GetSender(existingRuleSource.RuleType).PostDeletedSources(requestContext, existingRuleSource);
        }

        public Task<bool> PostUpdatedItems(IGeminiRequestContext requestContext, PerformanceStateRuleConfig newConfig, PerformanceStateRuleConfig oldConfig)
        {
            // oldConfig is passed on to the sender but plays no part in choosing it.
            return _performanceCounterSenderFactory.GetSender(newConfig.RuleType).PostUpdatedItems(requestContext, newConfig, oldConfig);
        }

        public Task<bool> PostUpdatedSources(IGeminiRequestContext requestContext, RuleSource newSource, RuleSource oldSource)
        {
            return _performanceCounterSenderFactory.GetSender(newSource.RuleType).PostUpdatedSources(requestContext, newSource, oldSource);
        }
    }
}
