namespace VideoOS.DataCollector.Service.Rule.Entities.State;

/// <summary>
/// State change payload marking a deletion
/// </summary>
public record DeleteStateChangeData : StateChangeData
{
    /// <summary>
    /// Same payload as a state change; the derived type alone marks the change as a deletion.
    /// </summary>
    public DeleteStateChangeData(int dataCollectorId, string counterRuleId, string counterPath, int state, double triggerValue)
        : base(dataCollectorId, counterRuleId, counterPath, state, triggerValue)
    {
    }
}
