/*
 * Holds a connection state and raises OnStateChange only when the new state differs from the
 * current one. Exceptions thrown by handlers are logged and not rethrown.
 */
using System;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    internal class StateChanger : IStateChange, IStateChangeInternal
    {
        public ConnectionStates State { get; private set; }

        public StateChanger(ConnectionStates initialState = ConnectionStates.Disconnected)
        {
            State = initialState;
        }

        public event EventHandler OnStateChange;

        /// <summary>
        /// Returns a fresh snapshot of the current state, typed as plain EventArgs.
        /// </summary>
        public EventArgs GetState()
        {
            return this.GetConnectionEventArgs();
        }

        public ConnectionEventArgs GetConnectionEventArgs()
        {
            return new ConnectionEventArgs(State);
        }

        public void ChangeState(ConnectionStates state)
        {
            try
            {
                if (State != state)
                {
                    State = state;
                    // State is assigned before the event, so handlers already read the new value.
                    OnStateChange?.Invoke(this, GetConnectionEventArgs());
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "Connection.ChangeState", e.Message);
            }
        }
    }
}
