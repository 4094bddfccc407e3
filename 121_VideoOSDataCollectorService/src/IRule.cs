/*
 * Counter rule contract: the rule refreshes from configuration, derives a state from queued
 * counter values, samples itself when due and reacts to the recording server going down or up.
 */
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service;

public interface IRule : IRuleBase, IEntity
{
    bool IsActive { get; }
    bool IsDefault { get; }

    bool Refresh(CounterStateRuleConfiguration ruleConfiguration);

    State GetState(ConcurrentQueue<CounterValue> values, State currentState);

    // If the sample interval has elapsed, sample this rule.
    Task SampleIfDue(ISamplerFactory samplerFactory, CancellationToken cancellationToken);

    void OnRecordingServerDown();
    void OnRecordingServerUp();

}
