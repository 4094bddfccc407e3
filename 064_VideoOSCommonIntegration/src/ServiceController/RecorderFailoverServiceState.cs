using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// The state of a recorder's failover service, kept like <see cref="RecorderServiceState"/>:
    /// each change raises the sequence number.
    /// </summary>
    [Serializable]
    public class RecorderFailoverServiceState : StateObjectBase
    {
        ServiceStatus _status;
        public ServiceStatus ServiceStatus
        {
            get { return _status; }
            set
            {
                SequenceNumber++;
                _status = value;
            }
        }

        ConnectStatus _connectStatus = ConnectStatus.Disconnected;
        public ConnectStatus ConnectStatus
        {
            get { return _connectStatus; }
            set
            {
                SequenceNumber++;
                _connectStatus = value;
            }
        }

        WatchingState _watchingState;
        /// <summary>
        /// What the failover server does: watching, in use for a recording server, starting, failed.
        /// </summary>
        public WatchingState WatchingState
        {
            get { return _watchingState; }
            set
            {
                SequenceNumber++;
                _watchingState = value;
            }
        }

        RecorderWatchItem[] _recorderWatchItems = new RecorderWatchItem[0];
        /// <summary>
        /// The recording servers that the failover server watches, with the errors it has with each.
        /// </summary>
        public RecorderWatchItem[] RecorderWatchItems
        {
            get { return _recorderWatchItems; }
            set
            {
                SequenceNumber++;
                _recorderWatchItems = value ?? new RecorderWatchItem[0];
            }
        }

        bool _hasAuthorizationErrorWithLocalRecorder;
        public bool HasAuthorizationErrorWithLocalRecorder
        {
            get { return _hasAuthorizationErrorWithLocalRecorder; }
            set
            {
                SequenceNumber++;
                _hasAuthorizationErrorWithLocalRecorder = value;
            }
        }

        bool _hasSslErrorWithLocalRecorder;
        public bool HasSslErrorWithLocalRecorder
        {
            get { return _hasSslErrorWithLocalRecorder; }
            set
            {
                SequenceNumber++;
                _hasSslErrorWithLocalRecorder = value;
            }
        }

        bool _localRecorderStartupError;
        /// <summary>
        /// The failover server's own recording server could not be started.
        /// </summary>
        public bool LocalRecorderStartupError
        {
            get { return _localRecorderStartupError; }
            set
            {
                SequenceNumber++;
                _localRecorderStartupError = value;
            }
        }

        Guid _failingRecorderId;
        /// <summary>
        /// The recorder that the failover server stands in for; Guid.Empty while it stands in for none.
        /// </summary>
        public Guid FailingRecorderId
        {
            get { return _failingRecorderId; }
            set
            {
                SequenceNumber++;
                _failingRecorderId = value;
            }
        }
    }
}
