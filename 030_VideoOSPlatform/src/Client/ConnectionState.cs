using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Connection State from AudioPlayer.
    /// </summary>
    public class ConnectionState
    {
        /// <summary>
        /// Determines if connection state is connected or not.
        /// </summary>
        public bool Connected { get; set; }

        /// <summary>
        /// An integer representing the connection state.
        /// </summary>
        public int NotConnectedState { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionState" /> class.
        /// </summary>
        /// <param name="connected">States whether the connection was succesful or not.</param>
        /// <param name="notConnectedState">A value detailing if a connection was made or not. If connected is true, notConnectedState will be 0.</param>
        public ConnectionState(Boolean connected, int notConnectedState)
        {
            // When connected is true, notConnectedState is expected to be 0, so NotConnectedState
            // carries meaning only when Connected is false.
            Connected = connected;
            NotConnectedState = notConnectedState;
        }
    }

}
