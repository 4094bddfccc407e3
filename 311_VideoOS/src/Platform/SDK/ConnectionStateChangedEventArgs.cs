using System;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// The new state of a connection (to a management server, or a status session to a recording server).
    /// </summary>
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(ConnectStates connectionState)
        {
            ConnectionState = connectionState;
        }

        public ConnectStates ConnectionState { get; private set; }
    }

    /// <summary>
    /// Handles a change of a connection's state.
    /// </summary>
    public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionStateChangedEventArgs e);
}
