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
    }
}
