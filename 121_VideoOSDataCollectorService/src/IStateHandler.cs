/*
 * Feeds counter samples or state changes into a rule's state; each call returns a flag and an
 * optional resulting state change.
 */
using VideoOS.DataCollector.Service.Rule.Entities.Sample;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service;

public interface IStateHandler
{
    (bool, StateChange?) AddCounterValue(PerformanceCounterSample counterValue);

    (bool, StateChange?) AddStateChange(StateChange stateChange);

    void Reset();

    (bool, StateChange?) SetUndefined();
}
