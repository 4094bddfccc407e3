using System;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Common
{
    /// <summary>
    /// The server's state after a change, with the stream limits that apply in it.
    /// </summary>
    public class ServerStateArgs : EventArgs
    {
        public ServerState ServerState { get; set; }
    }

    public class ServerState
    {
        public VideoStreamLimits VideoStreamLimits { get; set; }
    }
}
