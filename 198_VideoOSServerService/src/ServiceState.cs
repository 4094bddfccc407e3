/*
 * Holds the server's status parts: basic service status, communication and recorder statistics,
 * and status messages. StateProvider is given this object to serve to the tray controller.
 * ServerService and the MainForm timer lock SyncRoot before touching a part. GetStateUpdate picks
 * a part by its type and asks it for updates from a sequence number, and GetSetting relays named
 * settings back to ServerService through a callback.
 */
using System;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Server.Service
{
    /// <summary>
    /// ServiceState is the glue between the server and the TrayController process.
    /// The server can at any time update the objects that make up ServiceState.
    /// The tray controller view the methods in this class as remote calls, and
    /// use ServiceState to intelligently update its views of the server based
    /// on the different state contained objects.
    /// 
    /// Methods in ServiceState are called directly by the server in order to update
    /// it state
    /// 
    /// ServerService maintains a single instance of ServiceState, which holds
    /// all state data. The tray controller aggregates this state data to generate its views.
    /// </summary>
    public class ServiceState : IServiceState
    {
        /// <summary>
        /// Returns the instance itself, so locking SyncRoot is the same as locking this object.
        /// Every reader and writer of a part must use this lock for their access to stay ordered.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }

        private ServerServiceState _basicServiceState = new ServerServiceState();
        private CommunicationStatistics _commStatistics = new CommunicationStatistics();
        private RecorderStatistics _recorderStatistics;
        private StatusMessageState _statusMessageState;

        //
        //  Callback function used to communicate with TrayController
        internal RelaySettingToTrayControllerCallBack _callback;

        internal delegate string RelaySettingToTrayControllerCallBack(string name);

        internal ServiceState(RelaySettingToTrayControllerCallBack callback)
        {
            _recorderStatistics = new RecorderStatistics();
            // The status message part is stamped with the UTC time of construction. ServerService
            // builds a new ServiceState on each OnStart.
            _statusMessageState = new StatusMessageState(DateTime.UtcNow);
            _callback = callback;
        }

        /// <summary>
        /// Matches by exact type equality, so a derived type, or any type not listed, gets null.
        /// This method does not take SyncRoot itself.
        /// </summary>
        public StateObjectBase GetStateUpdate(Type type, int sequenceNumber)
        {
            if (type == typeof(ServerServiceState))
                return BasicServiceState.GetUpdates(sequenceNumber);

            if (type == typeof(CommunicationStatistics))
                return CommStatistics.GetUpdates(sequenceNumber);

            if (type == typeof(RecorderStatistics))
                return RecorderStatistics.GetUpdates(sequenceNumber);

            if (type == typeof(StatusMessageState))
                return StatusMessageState.GetUpdates(sequenceNumber);

            return null;
        }

        public string GetSetting(string name)
        {
            // With ServerService's callback, an unknown name gives an empty string.
            return _callback(name);
        }

        public ServerServiceState BasicServiceState
        {
            get
            {
                return _basicServiceState;
            }
        }

        public CommunicationStatistics CommStatistics
        {
            get
            {
                return _commStatistics;
            }
        }

        public RecorderStatistics RecorderStatistics
        {
            get
            {
                return _recorderStatistics;
            }
        }

        public StatusMessageState StatusMessageState
        {
            get
            {
                return _statusMessageState;
            }
        }
    }
}
