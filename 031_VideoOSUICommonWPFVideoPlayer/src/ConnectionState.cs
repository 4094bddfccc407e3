using System;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    /// <summary>
    /// States of the connection to the video source.
    /// </summary>
    public enum ConnectionStateState
    {
        Disconnected,
        Connecting,
        Connected,
        ConnectionFailed,
        ConnectionLost,
        Reconnecting
    }

    /// <summary>
    /// Conditions reported beside the connection state.
    /// </summary>
    [Flags]
    public enum ConnectionStateFlags
    {
        None = 0,
        NotAuthorized = 1,
        LicenseInvalid = 2,
        MaxNumberOfConnectionsReached = 4,
        PanoramicDewarpFailed = 8
    }

    /// <summary>
    /// The connection state of the video source with its flags. Disconnected is the one instance
    /// that a player holds while it is not connected.
    /// </summary>
    public sealed class ConnectionState
    {
        public static readonly ConnectionState Disconnected = new ConnectionState(ConnectionStateState.Disconnected, ConnectionStateFlags.None);

        public ConnectionState(ConnectionStateState state, ConnectionStateFlags flags)
        {
            State = state;
            Flags = flags;
        }

        public ConnectionStateState State { get; }

        public ConnectionStateFlags Flags { get; }

        public override string ToString()
        {
            return Flags == ConnectionStateFlags.None ? State.ToString() : State + " (" + Flags + ")";
        }
    }

    public class ConnectionStateEventArgs : EventArgs
    {
        public ConnectionState ConnectionState { get; set; }
    }

    /// <summary>
    /// What the player shows.
    /// </summary>
    public enum Mode
    {
        Stopped,
        Live,
        Playback
    }

    public class ModeEventArgs : EventArgs
    {
        public Mode Mode { get; set; }
    }
}
