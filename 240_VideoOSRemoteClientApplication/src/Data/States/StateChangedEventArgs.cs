/*
 * Event data naming the StateTypes value that changed. The constructor sets it, and its public
 * setter allows it to be reassigned afterwards.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class StateChangedEventArgs : EventArgs
    {
        private StateTypes _stateType;

        public StateTypes StateType
        {
            get
            {
                return _stateType;
            }
            set
            {
                _stateType = value;
            }
        }

        public StateChangedEventArgs(StateTypes stateType)
        {
            _stateType = stateType;
        }
    }
}
