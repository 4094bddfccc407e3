/*
 * Value key of state type and state number, used as the key type of StateToCudaMap. Instances are
 * equal when both numbers match, and the hash XORs them, so (10, 3) and (3, 10) share hash 9 but
 * stay unequal. Setters are private, so a stored key's hash cannot change.
 */
using System;
using VideoOS.Common.State;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class StateInfo : IEquatable<StateInfo>
    {
        public int StateType { get; private set; }

        public int State { get; private set; }

        public StateInfo(IState state)
        {
            // Copies the raw state; StateInfoFactory instead substitutes the trigger value for
            // type 10.
            StateType = state.StateType;
            State = state.State;
        }

        public StateInfo(int stateType, int state)
        {
            StateType = stateType;
            State = state;
        }

        public override bool Equals(object obj)
        {
            var other = obj as StateInfo;
            if (other != null)
            {
                return (StateType.Equals(other.StateType)) ? State.Equals(other.State) : false;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return StateType.GetHashCode() ^ State.GetHashCode();
        }

        public  bool Equals(StateInfo other)
        {
            if (other == null)
            {
                return false;
            }
            return (StateType.Equals(other.StateType)) ? State.Equals(other.State) : false;
        }
    }

}
