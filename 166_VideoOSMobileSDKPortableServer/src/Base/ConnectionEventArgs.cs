using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// The state that a StateChanger reports with OnStateChange and GetState.
    /// </summary>
    public class ConnectionEventArgs : StateEventArgs<ConnectionStates>
    {
        public ConnectionEventArgs(ConnectionStates state) : base(state)
        {
        }
    }
}
