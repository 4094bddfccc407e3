using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Describes the state of the Server to the management client
    /// 
    /// Derives from StateObjectBase as the first step on the way to remoting
    /// the state information to the Management Client.
    /// </summary>
    [Serializable]
    public class ServerServiceState : StateObjectBase
    {
        private ServiceStatus _status;

        public ServiceStatus ServiceStatus
        {
            get
            {
                return _status;
            }
            set
            {
                // Each write increments the sequence number, even when the value is unchanged.
                SequenceNumber++;
                _status = value;
            }
        } // ServiceStatus

        private int _numberOfClients;
        public int NumberOfClients
        {
            get
            {
                return _numberOfClients;
            }
            set
            {
                SequenceNumber++;
                _numberOfClients = value;
            }
        } // NumberOfClients
    } // ServerServiceState
}
