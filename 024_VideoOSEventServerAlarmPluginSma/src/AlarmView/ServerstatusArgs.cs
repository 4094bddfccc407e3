using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The arguemnts of a server status event
    /// </summary>
    public class ServerStatusArgs
    {
        /// <summary>
        /// Does not derive from EventArgs, unlike the other argument types. It holds the status and
        /// the id of the server it came from.
        /// </summary>
        private ServerId _serverId;

        private ServerStatusData _status;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="status">The status for the server</param>
        /// <param name="serverId">the server id</param>
        public ServerStatusArgs(ServerStatusData status, ServerId serverId)
        {
            _status = status;
            _serverId = serverId;
        }

        /// <summary>
        /// the server id
        /// </summary>
        public ServerId ServerId
        {
            get => _serverId;
        }

        /// <summary>
        /// the status
        /// </summary>
        public ServerStatusData Status
        {
            get => _status;
        }
    }
}
