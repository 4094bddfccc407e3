using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// A state that a rule reports, with the value that brought it.
    /// </summary>
    internal class StateChange
    {
        internal StateChange(CounterState counterState, float triggerValue)
        {
            CounterState = counterState;
            TriggerValue = triggerValue;
        }

        internal CounterState CounterState { get; private set; }

        internal float TriggerValue { get; private set; }
    }
}
