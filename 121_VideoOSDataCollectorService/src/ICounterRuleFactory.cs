/*
 * Builds counter rules for a data collector from rule configuration, with flags for default rules,
 * per-value triggering and counter direction, and checks a counter path against a rule
 * configuration.
 */
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service;
public interface ICounterRuleFactory
{
    CounterRule CreateCounterRule(int datacollectoId,
                                  CounterStateRuleConfiguration ruleConfiguration,
                                  bool isDefault,
                                  bool triggerPerValue,
                                  bool counterDirection,
                                  IStateHandlerFactory stateHandlerFactory);

    bool ValidateCounter(CounterStateRuleConfiguration ruleConfiguration, string counterPath);
}
