using System;
using VideoOS.Common.State;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public static class StateInfoFactory
    {
        /// <summary>
        /// Builds the key to use for the map lookup.
        /// </summary>
        public static StateInfo GetStateInfo(IState state)
        {
            // For StateType 10 the TriggerValue, cast to int, takes the place of State. Every
            // other type uses State unchanged.
            if (state.StateType.Equals(10)) {
                //This is a camera status state, need to use the trigger value as the state
                return new StateInfo(state.StateType, ((int)state.TriggerValue));
            }
            else
            {
                return new StateInfo(state);
            }
        }
    }
}
