/*
 * Wraps an array of counter-state rule configuration updates;
 * PostUpdatedCounterStateRuleConfigurationsCommandHandler raises it with the array it received,
 * unchanged.
 */
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Rule.Events;

public class RuleConfigurationChangedEvent : BaseEvent
{
   public RuleConfigurationChangedEvent(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates)
   {
      RuleConfigUpdates = ruleConfigUpdates;
   }

   public CounterStateRulesConfigurationUpdate[] RuleConfigUpdates { get; }
}
