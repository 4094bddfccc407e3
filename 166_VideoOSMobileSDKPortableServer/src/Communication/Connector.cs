using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using System;
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Communication
{
    /// <summary>
    /// Connection State Enum
    /// </summary>
    public enum ConnectorStates
    {
        /// <summary>
        /// Disconnected State
        /// </summary>
        Disconnected = 0,
        /// <summary>
        /// Connecting State
        /// </summary>
        Connecting = 1,
        /// <summary>
        /// Connected State
        /// </summary>
        Connected = 2,
        /// <summary>
        /// LoggingIn State
        /// </summary>
        LoggingIn = 3,
        /// <summary>
        /// LoggedIn State
        /// </summary>
        LoggedIn = 4
    }

    /// <summary>
    /// Interface for State Change
    /// </summary>
    public interface IStateChange {
        /// <summary>
        /// Raised on each connection state change; GetState returns the current state as EventArgs.
        /// </summary>
        event System.EventHandler OnStateChange;

        /// <summary>
        /// Returns the state on demand, so a subscriber joining late can read it without waiting
        /// for the next event.
        /// </summary>
        System.EventArgs GetState();
    }

}
