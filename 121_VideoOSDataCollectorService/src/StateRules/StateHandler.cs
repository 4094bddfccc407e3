/*
 * Tracks one rule's current threshold state and turns new values, or whole states, into state
 * changes. AddCounterValue keeps the values in a queue, emptied first when each value triggers on
 * its own. It then asks the rule to judge the queue against the current state. AddStateChange
 * takes a state that was already decided. Both go through ChangeState, which stores the new state
 * and returns a change or null.
 */
using System;
using System.Collections.Concurrent;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Asks the rule for the state of the values within its time window, or, when the state is
    /// triggered per value, of the newest value alone. The first state is always reported, later
    /// ones only when they differ.
    /// </summary>
    internal class StateHandler : IStateHandler
    {
        private readonly IRule _rule;
        private readonly bool _triggerPerValue;
        /// <summary>
        /// Handed to the rule as is; nothing here removes values except when triggering per value.
        /// </summary>
        private readonly ConcurrentQueue<CounterValue> _values = new ConcurrentQueue<CounterValue>();
        private CounterState _currentState = CounterState.Undefined;
        /// <summary>
        /// Lets the first state be reported even when it equals the starting Undefined.
        /// </summary>
        private bool _firstStateIsSent;

        internal StateHandler(IRule rule, bool triggerPerValue)
        {
            _rule = rule;
            _triggerPerValue = triggerPerValue;
        }

        public StateChange AddCounterValue(CounterValue counterValue)
        {
            if (counterValue == null)
            {
                throw new ArgumentNullException(nameof(counterValue));
            }

            if (_triggerPerValue)
            {
                // Empties the queue so the rule sees only the value added next.
                while (_values.TryDequeue(out _))
                {
                }
            }
            _values.Enqueue(counterValue);
            return ChangeState(_rule.GetState(_values, _currentState), counterValue.Value);
        }

        public StateChange AddStateChange(StateChange stateChange)
        {
            if (stateChange == null)
            {
                throw new ArgumentNullException(nameof(stateChange));
            }

            return ChangeState(stateChange.CounterState, stateChange.TriggerValue);
        }

        public void Reset()
        {
            // _firstStateIsSent stays true, so after Reset the next state is reported unless it is
            // Undefined itself.
            _currentState = CounterState.Undefined;
        }

        private StateChange ChangeState(CounterState newState, float triggerValue)
        {
            // Example: starting from Undefined, Normal is returned as a change, Normal again gives
            // null, and Critical then gives a change.
            if (newState == _currentState && _firstStateIsSent)
            {
                return null;
            }

            _firstStateIsSent = true;
            _currentState = newState;
            return new StateChange(newState, triggerValue);
        }
    }

    internal class StateHandlerFactory : IStateHandlerFactory
    {
        public IStateHandler CreateStateHandler(bool triggerPerValue, IRule rule)
        {
            return new StateHandler(rule, triggerPerValue);
        }
    }
}
