/*
 * Creates an NVIDIA GPU rule for a data collector from rule configuration and a state handler
 * factory.
 */
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service
{
    public interface INvidiaGPURuleFactory
    {
        public NvidiaGPURule CreateGPURule(int dataCollectorId, CounterStateRuleConfiguration ruleConfig,
            IStateHandlerFactory stateFactory);
    }
}
