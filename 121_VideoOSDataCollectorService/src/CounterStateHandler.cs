/*
 * Tracks one rule's state from incoming samples and reports when that state changes. Each sample
 * is queued with its time and passed, together with the queue and the current state, to the rule's
 * GetState. State changes supplied from outside and a forced Undefined go through the same change
 * check, which also updates CurrentState.
 */
using System;
using System.Collections.Concurrent;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service
{
    public class CounterStateHandler : IStateHandler
    {
        private readonly IRule _rule;
        private readonly ConcurrentQueue<CounterValue> _values;
        /// <summary>
        /// Stays false until the first result, so the first call reports a change even when the new
        /// state equals the starting Undefined; Reset does not clear it.
        /// </summary>
        private bool _firstStateIsSend;

        internal State CurrentState { get; set; }

        public CounterStateHandler(IRule rule)
        {
            _rule = rule;
            CurrentState = State.Undefined;
            
            _values = new ConcurrentQueue<CounterValue>();
        }

        public (bool HasStateChanged, StateChange StateChange) AddCounterValue(PerformanceCounterSample counterValue)
        {
            if (counterValue == null)
            {
                throw new ArgumentNullException(nameof(counterValue));
            }

            _values.Enqueue(new CounterValue(counterValue.CollectionTime, counterValue.CalculatedValue));

            // The queue itself is handed to the rule, which may dequeue old entries from it, so
            // the window of readings is shared state between this handler and the rule.
            var newState = _rule.GetState(_values, CurrentState);
            return HasStateChanged(CurrentState, newState, counterValue.CalculatedValue);
        }

        public void Reset()
        {
            CurrentState = State.Undefined;
        }

        public (bool HasStateChanged, StateChange StateChange) AddStateChange(StateChange stateChange)
        {
            if (stateChange == null)
            {
                throw new ArgumentNullException(nameof(stateChange));
            }

            return HasStateChanged(CurrentState, stateChange.CounterState, stateChange.TriggerValue);
        }

        public (bool HasStateChanged, StateChange StateChange) SetUndefined()
        {
            // int.MinValue is used as the trigger value here, converted to float.
            return HasStateChanged(CurrentState, State.Undefined, int.MinValue);
        }

        private (bool HasStateChanged, StateChange StateChange) HasStateChanged(State oldState, State newState, float newTriggerValue)
        {
            if (newState != oldState || !_firstStateIsSend)
            {
                _firstStateIsSend = true;
                CurrentState = newState;
                return (true, new StateChange(newState, newTriggerValue));
            }

            return (false, new StateChange(oldState, newTriggerValue));
        }
    }
}
