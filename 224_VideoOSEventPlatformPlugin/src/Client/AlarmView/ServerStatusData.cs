/*
 * Holds one server's status, one of six states from RUNNING to NOTSUPPORTED, together with a
 * fetch-enabled flag; both are set only by the constructor and exposed through read-only
 * properties.
 */
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Platform;


namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class ServerStatusData
    {
        public enum ServerStatus
        {
            RUNNING,
            LOADING,
            ERROR,
            UNAUTHORIZED,
            OFFLINE,
            NOTSUPPORTED
        }

        public ServerStatusData(ServerStatus status, bool fetchEnabled)
        {
            _status = status;
            _fetchEnabled = fetchEnabled;
        }

        public ServerStatus Status
        {
            get { return _status; }
        }

        public bool FetchEnabled
        {
            get { return _fetchEnabled; }
        }

        private ServerStatus _status;
        private bool _fetchEnabled;

    }    
}
