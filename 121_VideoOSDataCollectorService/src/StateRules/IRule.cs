using System.Collections.Concurrent;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// A state rule on one counter path: it samples itself when due and reports its state changes.
    /// </summary>
    internal interface IRule : IRuleBase, IRecordingServerStateChangeHandler
    {
        bool IsDefault { get; set; }

        IStateHandler StateHandler { get; }

        /// <summary>
        /// Takes the new thresholds and time window; false when nothing changed.
        /// </summary>
        bool Refresh(CounterStateRuleConfiguration ruleConfiguration);

        CounterState GetState(ConcurrentQueue<CounterValue> values, CounterState currentState);

        void SampleIfDue();
    }
}
