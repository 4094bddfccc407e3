using System;
using System.ComponentModel;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// The state of a recorder's failover service, kept like <see cref="RecorderServiceState"/>:
    /// each change raises the sequence number and tells the failover service's listeners.
    /// </summary>
    [Serializable]
    public class RecorderFailoverServiceState : StateObjectBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Not serialized: the listeners stay in the failover service when the state goes out over remoting.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        ServiceStatus _status;
        public ServiceStatus ServiceStatus
        {
            get { return _status; }
            set
            {
                SequenceNumber++;
                _status = value;
                OnPropertyChanged(nameof(ServiceStatus));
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
                OnPropertyChanged(nameof(ConnectStatus));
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
                OnPropertyChanged(nameof(WatchingState));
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
                OnPropertyChanged(nameof(RecorderWatchItems));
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
                OnPropertyChanged(nameof(HasAuthorizationErrorWithLocalRecorder));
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
                OnPropertyChanged(nameof(HasSslErrorWithLocalRecorder));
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
                OnPropertyChanged(nameof(LocalRecorderStartupError));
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
                OnPropertyChanged(nameof(FailingRecorderId));
            }
        }

        string _failingRecorderHostName;
        /// <summary>
        /// The host name of the recorder that the failover server stands in for; empty while it stands in for none.
        /// </summary>
        public string FailingRecorderHostName
        {
            get { return _failingRecorderHostName; }
            set
            {
                SequenceNumber++;
                _failingRecorderHostName = value;
                OnPropertyChanged(nameof(FailingRecorderHostName));
            }
        }

        int _failingRecorderHostPort;
        /// <summary>
        /// The failover port of the recorder that the failover server stands in for; 0 while it stands in for none.
        /// </summary>
        public int FailingRecorderHostPort
        {
            get { return _failingRecorderHostPort; }
            set
            {
                SequenceNumber++;
                _failingRecorderHostPort = value;
                OnPropertyChanged(nameof(FailingRecorderHostPort));
            }
        }

        /// <summary>
        /// The state as the failover status that the management server polls: the states by name, the local
        /// recorder's SSL and authorization errors as communication errors.
        /// </summary>
        public FailoverStatusDto ToDto()
        {
            var localErrors = (HasSslErrorWithLocalRecorder ? RecorderWatchItemErrors.SslCommunication : RecorderWatchItemErrors.None)
                | (HasAuthorizationErrorWithLocalRecorder ? RecorderWatchItemErrors.Authorization : RecorderWatchItemErrors.None);
            return new FailoverStatusDto
            {
                Status = ServiceStatus.ToString(),
                ConnectStatus = ConnectStatus.ToString(),
                WatchingState = WatchingState.ToString(),
                RecorderWatchItems = Array.ConvertAll(RecorderWatchItems, item => item.ToDto()),
                LocalRecorderCommunicationErrors = (CommunicationErrors)localErrors,
                FailingRecorderHostName = FailingRecorderHostName,
                FailingRecorderHostPort = FailingRecorderHostPort,
                FailingRecorderId = FailingRecorderId
            };
        }
    }
}
