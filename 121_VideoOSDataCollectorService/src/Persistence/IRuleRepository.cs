using System.Collections.Concurrent;

using VideoOS.DataCollector.Service.Rule.Entities.Rules;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Refresh.EventHandlers.RefreshRules;

namespace VideoOS.DataCollector.Service.Persistence;

/// <summary>
/// Single-counter, non-counter and multi-counter rules are kept apart, so a rule must be added to
/// the dictionary that matches its kind.
/// </summary>
public interface IRuleRepository
{
    // rules that operates on counter based on performance counter
    ConcurrentDictionary<string, IRule> CounterRules { get; }

    // non - counter based rules
    ConcurrentDictionary<string, IRule> NonCounterRules { get; }
    
    // rule where a number of counters are involved
    ConcurrentDictionary<string, IMultiCounterRule> MultiRules { get; }

    /// <summary>
    /// Null until a configuration has been loaded; readers must handle null as well as empty.
    /// </summary>
    IEnumerable<RefreshRuleConfigurationEventHandler.RuleConfiguration>? RuleConfigurations { get; set; }
}
