/*
 * Immutable pair of a server's id and its reported status data, set once in the constructor and
 * exposed read-only.
 */
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class ServerStatusArgs
    {
        ServerId _serverId;
        ServerStatusData _status;

        public ServerStatusArgs(ServerStatusData status, ServerId serverId)
        {
            _status = status;
            _serverId = serverId;
        }

        public ServerId ServerId { get { return _serverId; } }
        public ServerStatusData Status { get { return _status; } }
    }
}
