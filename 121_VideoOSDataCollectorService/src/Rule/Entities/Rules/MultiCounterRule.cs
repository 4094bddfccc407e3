/*
 * Folds the states of several performance counter instances under one rule into a single reported
 * state. Instances are registered by path, and each incoming sample updates its instance's entry.
 * Only once every registered instance has reported does the rule compute the highest state among
 * them, and it emits that state only when it differs from the last one emitted. Registering an
 * instance clears the all-reported flag, so a newly added instance holds reports back until it has
 * sampled. The flags are stored in longs accessed through Interlocked, so calls from several
 * threads read whole values.
 */
using System.Collections.Concurrent;

using VideoOS.DataCollector.Service.Rule.Entities.State;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;

namespace VideoOS.DataCollector.Service.Rule.Entities.Rules;

public class MultiCounterRule : IMultiCounterRule
{
    /// <summary>
    /// Keyed by instance path; the public constructor makes lookups case-insensitive, so paths
    /// differing only in case share one entry.
    /// </summary>
    private readonly ConcurrentDictionary<string, CounterStateHelper> _registeredCounters;
    /// <summary>
    /// Holds the enum value as a long so it can be read and written with Interlocked.
    /// </summary>
    private long _lastReportedState;
    /// <summary>
    /// 1 once every registered instance has reported since the last registration or reset,
    /// otherwise 0.
    /// </summary>
    private long _allRegistered;

    private State.State? LastReportedState
    {
        get => (State.State?)Interlocked.Read(ref _lastReportedState);
        set => Interlocked.Exchange(ref _lastReportedState, Convert.ToInt64(value));
    }

    private bool AllRegistered
    {
        get => Interlocked.Read(ref _allRegistered) == 1;
        set => Interlocked.Exchange(ref _allRegistered, Convert.ToInt64(value));
    }

    /// <summary>
    /// Returns a new dictionary on each call, so callers can enumerate it while the rule changes;
    /// the helper objects in it are still the live ones.
    /// </summary>
    internal IReadOnlyDictionary<string, CounterStateHelper> RegisteredCounters => _registeredCounters.ToDictionary(c => c.Key, c => c.Value);

    public MultiCounterRule(string counterPath, string ruleId)
        : this(counterPath, ruleId, new ConcurrentDictionary<string, CounterStateHelper>(StringComparer.OrdinalIgnoreCase))
    {
    }

    internal MultiCounterRule(string counterPath, string ruleId, ConcurrentDictionary<string, CounterStateHelper> registeredCounters)
    {
        CounterPath = counterPath ?? throw new ArgumentNullException(nameof(counterPath));
        RuleId = ruleId ?? throw new ArgumentNullException(nameof(ruleId));
        _registeredCounters = registeredCounters;
    }

    #region IMultiCounterRule implementation

    /// <inheritdoc />
    public string CounterPath { get; set; }

    /// <inheritdoc />
    public string RuleId { get; set; }

    /// <inheritdoc />
    public Task<(bool hasStateChange, StateChange? stateChange)> SampleStateChange(StateChangeData state)
    {
        if (state == null)
        {
            throw new ArgumentNullException(nameof(state));
        }

        // Samples for paths never registered, or already unregistered, are ignored and report no
        // change.
        if (!_registeredCounters.TryGetValue(state.CounterPath, out var counter))
        {
            return Task.FromResult<(bool, StateChange?)>((false, null));
        }

        counter.State = (State.State)state.State;
        counter.TriggerValue = (float)state.TriggerValue;
        counter.IsReported = true;

        // Once true, the scan is skipped; only RegisterPerformanceCounterInstance and ResetState
        // set it back to false.
        if (AllRegistered == false)
        {
            if (_registeredCounters.All(c => c.Value.IsReported))
            {
                AllRegistered = true;
            }
        }

        // Example: with A and B registered, A reporting state 1 returns no change because B has
        // not reported. B then reporting 2 completes the set, so the max is B's 2; it differs from
        // the last reported and is returned with B's trigger value. B reporting 2 again returns no
        // change.
        return HasStateChange();
    }

    /// <summary>
    /// Register a new performance counter instance path
    /// Used when rule is first created
    /// </summary>
    public void RegisterPerformanceCounterInstance(string performanceCounterInstancePath)
    {
        if (performanceCounterInstancePath == null)
        {
            throw new ArgumentNullException(nameof(performanceCounterInstancePath));
        }

        // Overwrites any existing entry for the path, so re-registering resets that instance to
        // Undefined and not reported.
        _registeredCounters[performanceCounterInstancePath] = new CounterStateHelper(performanceCounterInstancePath, Rule.Entities.State.State.Undefined, false);
        AllRegistered = false;
    }

    /// <summary>
    /// UnRegister a performance counter instance path
    /// Used when a rule deleted or a process is stopped
    /// </summary>
    public Task<(bool hasStateChange, StateChange? stateChange)> UnRegisterPerformanceCounterInstance(string performanceCounterInstancePath)
    {
        if (performanceCounterInstancePath == null)
        {
            throw new ArgumentNullException(nameof(performanceCounterInstancePath));
        }

        // Removing an instance can lower the maximum, so the aggregate is re-evaluated;
        // AllRegistered is not recomputed here.
        if (_registeredCounters.TryRemove(performanceCounterInstancePath, out _))
        {
            return HasStateChange();
        }

        return Task.FromResult<(bool, StateChange?)>((false, null));
    }

    /// <summary>
    /// Reset internal state of rule
    /// Used when data collector disconnects from management server and all state data is unknown
    /// </summary>
    public void ResetState()
    {
        AllRegistered = false;
        LastReportedState = null;
        _registeredCounters.Clear();
    }
    #endregion IMultiCounterRule implementation

    /// <summary>
    /// Reports only after every instance has reported, and only when the highest state differs from
    /// the last one reported; the last reported state is stored before returning so repeated
    /// samples stay silent.
    /// </summary>
    private Task<(bool hasStateChange, StateChange? stateChange)> HasStateChange()
    {
        if (AllRegistered)
        {
            var maxState = GetMaxState();
            if (maxState != null && maxState.CounterState != LastReportedState)
            {
                LastReportedState = maxState.CounterState;
                return Task.FromResult<(bool hasStateChange, StateChange? stateChange)>((true, new StateChange(maxState.CounterState, maxState.TriggerValue)));
            }
        }

        return Task.FromResult<(bool, StateChange?)>((false, null));
    }

    private StateChange? GetMaxState()
    {
        if (_registeredCounters.Any() == false)
        {
            return null;
        }

        CounterStateHelper? maxCounterState = null;

        foreach (var counter in _registeredCounters)
        {
            // Strictly greater, so among instances tied at the highest state the first one
            // enumerated supplies the trigger value.
            if (maxCounterState == null || counter.Value.State > maxCounterState.State)
            {
                maxCounterState = counter.Value;
            }
        }

        return new StateChange(maxCounterState!.State, maxCounterState.TriggerValue);
    }

    /// <summary>
    /// Per-instance record of the latest state and trigger value, with IsReported marking whether a
    /// sample has arrived since registration.
    /// </summary>
    internal class CounterStateHelper
    {
        internal bool IsReported { get; set; }

        internal string CounterPath { get; private set; }

        internal State.State State { get; set; }

        internal float TriggerValue { get; set; }

        public CounterStateHelper(string counterPath, State.State state, bool isReported)
        {
            IsReported = isReported;
            CounterPath = counterPath;
            State = state;
            TriggerValue = 0;
        }
    }
}
