using System;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// Presents a state as an event so it can reach event receivers.
    /// </summary>
    internal class StateAsEventWrapper : Event
    {
        public StateAsEventWrapper(State state)
            : base(default(Guid), state.Type, state.Source, state.StateGroupId, state.Time, null)
        {
        }

        /// <summary>
        /// States carry no data, so this always returns the default of T.
        /// </summary>
        public override T GetData<T>()
        {
            return default;
        }
    }
}
