/*
 * Carries one counter rule's state change and the value that triggered it.
 */
namespace VideoOS.DataCollector.Service.Entities.DataCollection;

public record CounterStateChangeData(int DataCollectorId, string CounterRuleId, string CounterPath, int State, double TriggerValue) {}
