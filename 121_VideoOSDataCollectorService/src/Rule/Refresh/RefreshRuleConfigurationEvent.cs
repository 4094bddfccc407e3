/*
 * Wraps a CounterStateRulesConfiguration in a BaseEvent so it can travel as a notification; the
 * item is read-only once set.
 */
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Rule.Refresh;

public class RefreshRuleConfigurationEvent : BaseEvent
{
    public RefreshRuleConfigurationEvent(CounterStateRulesConfiguration item)
    {
        Item = item;
    }

    public CounterStateRulesConfiguration Item { get; }
}
