/*
 * Holds one current state value and raises OnStateChange only when a new value differs by Equals,
 * passing that value in a StateEventArgs.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    using System;
    using Log;

    public class StateEventArgs<T> : EventArgs
    {
        public StateEventArgs(T state)
        {
            State = state;
        }
        public T State { get; private set; }
    }
    public class StateChanger<T> : IStateChange<T>, IStateChangeInternal<T> where T : IComparable
    {
        public StateChanger(T initialState = default(T))
        {
            State = initialState;
        }

        public T State { get; private set; }

        public event StateEventHandler<T> OnStateChange;

        public StateEventArgs<T> GetState()
        {
            return new StateEventArgs<T>(State);
        }

        public void ChangeState(T state)
        {
            try
            {
                if (!State.Equals(state))
                {
                    // The state is stored before the event fires, so handlers that read State see
                    // the new value.
                    State = state;
                    OnStateChange?.Invoke(this, GetState());
                }
            }
            catch (Exception e)
            {
                // Exceptions thrown by handlers are logged here and never reach the caller of
                // ChangeState.
                Logger.Instance.Log(LogContent.Error, "StateChanger.ChangeState", e.Message);
            }
        }
    }
}
