namespace VideoOS.DataCollector.Service.Rule.Entities.State;

/// <summary>
/// Payload for a rule state change
/// </summary>
/// <param name="DataCollectorId">DataCollector id at site</param>
/// <param name="CounterRuleId">Id of the counter rule</param>
/// <param name="CounterPath">The windows performance counter path</param>
/// <param name="State">The new state</param>
/// <param name="TriggerValue">The value that triggered the state</param>
public record StateChangeData(int DataCollectorId, string CounterRuleId, string CounterPath, int State, double TriggerValue);
