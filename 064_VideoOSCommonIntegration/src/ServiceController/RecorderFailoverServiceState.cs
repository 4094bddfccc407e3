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
