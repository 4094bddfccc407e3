using System;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// EventArgs class describing the result of the Asynchronous call
    /// </summary>
    public class AsyncResultEventArgs : EventArgs
    {

        /// <summary>
        /// Result of the call (return code, not result from the service call)
        /// </summary>
        public object Result;
        /// <summary>
        /// AysncState passed to the Async call.
        /// </summary>
        public object AsyncState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="result">Microsoft predefined Result</param>
        /// <param name="asyncState">AysncState setting at the Event(result)</param>
        public AsyncResultEventArgs(object result, object asyncState)
        {
            // Holds the return code of the asynchronous call, not the payload returned by the
            // service call.
            Result = result;
            // The caller's state object is handed back untouched so the handler can match the
            // result to its request.
            AsyncState = asyncState;
        }

    }

    /// <summary>
    /// EventArgs class that provides an estimated number of milliseconds before the Server is restarted.  Also see WarningMessageEventArgs for keeping the user informed.
    /// </summary>
    public class RestartEventArgs : EventArgs
    {
        /// <summary>
        /// Zero is the default, and zero means no estimate is available.
        /// </summary>
        private int _milleSecondsToRestart = 0;
        /// <summary>
        /// Estimated number of milliseconds to restart, 0 means no estimate (client must find the best number for status).
        /// </summary>
        public int MilliSecondsToRestart { get { return _milleSecondsToRestart; } }

        /// <summary>
        /// No range check is made; zero means the client must choose its own status timing.
        /// </summary>
        public RestartEventArgs(int millisecondsToRestart)
        {
            // The value is stored as given; for example 30000 means roughly thirty seconds until
            // the restart.
            _milleSecondsToRestart = millisecondsToRestart;
        }
    }

    /// <summary>
    /// Provides a <see cref="System.Guid">Guid</see> for a ServerId in connection with an Event.
    /// </summary>
    public class ServerIdEventArgs : EventArgs
    {
        /// <summary>
        /// Starts as Guid.Empty, so an empty id means no server was supplied.
        /// </summary>
        private Guid _serverId = Guid.Empty;

        /// <summary>
        /// Gets the <see cref="System.Guid">ServerID</see> for the Recording Server that sent the Event.
        /// </summary>
        public Guid ServerId { get { return _serverId; } }

        /// <summary>
        /// Guid.Empty is accepted here, and handlers should treat it as an unknown server.
        /// </summary>
        public ServerIdEventArgs(Guid serverId)
        {
            // The value is set once; the property exposes only a getter, so it cannot change after
            // construction.
            _serverId = serverId;
        }
    }

    /// <summary>
    /// Provides a <see cref="VideoOS.Shared.ServerAPI.IServerInfo">IServerInfo</see> for a ServerId in connection with an Event.
    /// </summary>
    public class ServerInfoEventArgs : EventArgs
    {
        /// <summary>
        /// A get-only auto-property, so it can be assigned only in the constructor.
        /// </summary>
        public IServerInfo ServerInfo { get; }

        /// <summary>
        /// No null check is made, so handlers must allow for a null server info.
        /// </summary>
        public ServerInfoEventArgs(IServerInfo serverInfo)
        {
            // The reference is stored as passed in; the object it points to is shared with the
            // caller.
            ServerInfo = serverInfo;
        }
    }
}
