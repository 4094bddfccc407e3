using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that contain the recording server whom session state have changed.
    /// </summary>
    public class StatusSessionChangesArgs : System.EventArgs
    {
        /// <summary>
        /// The recording server item is taken from the session that raised the change.
        /// </summary>
        private readonly Item _recorderServer;
        private readonly ConnectStates _connectionState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="recorderServer"></param>
        /// <param name="connectionState"></param>
        public StatusSessionChangesArgs(Item recorderServer, ConnectStates connectionState)
        {
            // Both values are stored as given. Neither is checked for null or for a valid state.
            _recorderServer = recorderServer;
            _connectionState = connectionState;
        }

        /// <summary>
        /// The recording server
        /// </summary>
        public Item RecorderServer
        {
            get { return _recorderServer; }
        }

        /// <summary>
        /// The state of the connection
        /// </summary>
        public ConnectStates ConnectionState
        {
            get
            {
                return _connectionState;
            }
        }

    }
}
