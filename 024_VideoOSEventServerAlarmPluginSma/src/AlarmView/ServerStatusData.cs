using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Live;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Represents the status of the server and whether fetching is enabled.
    /// </summary>
    public class ServerStatusData
    {
        /// <summary>
        /// Operational states of the event server connection.
        /// </summary>
        public enum ServerStatus
        {
            /// <summary>Server is running.</summary>
            RUNNING,
            /// <summary>Loading is in progress.</summary>
            LOADING,
            /// <summary>An error was encountered.</summary>
            ERROR,
            /// <summary>The user is not authorized.</summary>
            UNAUTHORIZED,
            /// <summary>The server is offline.</summary>
            OFFLINE,
            /// <summary>The operation is not supported by the server.</summary>
            NOTSUPPORTED
        }

        /// <summary>
        /// Both fields are set only in the constructor, so an instance never changes. A new state
        /// needs a new instance.
        /// </summary>
        private ServerStatus _status;
        private bool _fetchEnabled;

        /// <summary>
        /// Initializes a new instance of the ServerStatusData class.
        /// </summary>
        /// <param name="status">The operational status code.</param>
        /// <param name="fetchEnabled">Whether additional search fetches are permitted.</param>
        public ServerStatusData(ServerStatus status, bool fetchEnabled)
        {
            // fetchEnabled is stored as given and is not tied to status, so any status can be
            // paired with either fetch setting.
            _status = status;
            _fetchEnabled = fetchEnabled;
        }

        /// <summary>
        /// Gets the current operational status of the server.
        /// </summary>
        public ServerStatus Status { get { return _status; } }

        /// <summary>
        /// Gets whether fetching batches is currently allowed by the server.
        /// </summary>
        public bool FetchEnabled { get { return _fetchEnabled; } }
    }
}
