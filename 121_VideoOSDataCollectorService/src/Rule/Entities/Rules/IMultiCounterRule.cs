using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service.Rule.Entities.Rules;

/// <summary>
/// Only instances registered by path are evaluated; unregistering can itself produce a state
/// change, so its result must be handled like a sample.
/// </summary>
public interface IMultiCounterRule : IRuleBase
{
    /// <summary>
    /// Sample state and calculate if state has changed.
    /// Only instances of this rule, that are in the list, are sampled
    /// </summary>
    /// <returns>bool index 1: if state have been change, StateChange index2: the state change filled with current and last state</returns>
    Task<(bool, StateChange)> SampleStateChange(StateChangeData state);
    
    /// <summary>
    /// Register in list of rules to evaluate. Called when we detect we have performance counter instances to monitor.
    /// </summary>
    void RegisterPerformanceCounterInstance(string performanceCounterInstancePath);

    /// <summary>
    /// UnRegister from list of rules to evaluate. Called when performance counter instances is known and we are no
    /// longer collecting data. This may also happen when we are monitoring system wide counters. eg. adding a
    /// counter when the performance package started.
    /// </summary>
    Task<(bool, StateChange)> UnRegisterPerformanceCounterInstance(string performanceCounterInstancePath);
    
    // reset the state of the rule, may be used in order to reset the rule to normal when we are unregistering the instance 
    void ResetState();

}
